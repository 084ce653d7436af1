/*
 * Names the integer language ids that feature code passes to GetString, grouped under feature
 * comments in mostly ascending blocks with gaps between them. Every member except GetString is a
 * const, so the compiler copies each value into the code that references it, and a changed value
 * reaches only code that is rebuilt afterward. GetString keeps no state of its own. It forwards
 * the id to the object returned by GameUILangDataForm.GetInstance(), cast to GameLangDataForm.
 */
using UnityEngine;

public class ManualLangCommon
{
	/// <summary>
	/// GENERAL_ERROR and GENERAL_ERROR_1 are separate ids, 0 and 100. Because 0 is also the default
	/// value of an int, an id field that was never assigned resolves the same way as GENERAL_ERROR.
	/// </summary>
	public const int GENERAL_ERROR = 0;
	public const int GENERAL_ERROR_1 = 100;
	/// <summary>
	/// At 12 this sits right after the hero block below, which runs from 2 to 11, even though it is
	/// declared before that block. A new hero id therefore cannot take 12.
	/// </summary>
	public const int SERVER_MAINTAINING_ALERT = 12;

	//hero info langId
	public const int HERO_NOT_EXIST = 2;
	/// <summary>
	/// With HERO_NOT_EXIST above, the hero block fills 2 through 11 with no gap. The value 1 is not
	/// assigned anywhere in this class.
	/// </summary>
	public const int HERO_LEVEL_NOT_ENOUGH = 3;
	public const int HERO_POSITION_EXIST = 4;
	public const int HERO_POSITION_ERROR = 5;
	public const int HERO_OUTFIT_EQUIP_FAIL = 6;
	public const int HERO_OUTFIT_POSITION_ERROR = 7;
	public const int HERO_OUTFIT_NOT_EXIST = 8;
	public const int HERO_OUTFIT_ENCHANT_POINT_OVERFLOW = 9;
	public const int HERO_MODEL_NOT_EXIST = 10;
	public const int HERO_STAR_ERROR = 11;

	// resource
	public const int LACK_USE_COUNT = 51;
	/// <summary>
	/// The resource block runs 51 through 63 without a break, then continues at 70, 71 and 73 to
	/// 75. The values 64 to 69 and 72 are left unassigned here.
	/// </summary>
	public const int NO_USE_COUNT = 52;
	public const int BUY_ENERGY_COUNT_NOT_ENOUGH_VIP = 53;
	public const int BUY_ENERGY_COUNT_NOT_ENOUGH = 54;
	public const int BUY_SKILL_COUNT_NOT_ENOUGH_VIP = 55;
	public const int BUY_SKILL_COUNT_NOT_ENOUGH = 56;
	public const int NO_NEED_BUY_SKILL = 57;
	public const int GOLD_FINGER_NOT_ENOUGH_VIP = 58;
	public const int GOLD_FINGER_NOT_ENOUGH = 59;
	public const int ACTIVITY_CLOSED = 60;
	public const int REACH_MAX_ACTIVITY_JOIN_LIMIT = 61;
	public const int CAN_NOT_GET_REWARD = 62;
	public const int NOT_ENOUGH_ENERGY = 63;
	public const int TOO_MUCH_STAMINA = 70;
	public const int TOO_MUCH_GOLD = 71;
	public const int RESET_BUYTIMES_ELITE = 73;
	public const int CAN_NOT_SWEEP = 74;
	public const int INSUFFICIENT_SWEEP_TICKET = 75;
	
	// item
	public const int ITEM_MODEL_NOT_EXIST = 101;
	/// <summary>
	/// The item block fills 101 to 105, directly above GENERAL_ERROR_1 at 100.
	/// </summary>
	public const int ITEM_NOT_EXIST = 102;
	public const int ITEM_NOT_ENOUGH = 103;
	public const int ITEM_NOT_ASSEMBLE = 104;
	public const int ITEM_NOT_COMSUMABLE = 105;
	
	//Role 
	public const int ROLE_NAME_ILLEGAL = 201;
	/// <summary>
	/// The role block runs 201 through 215 in sequence, then resumes at 223 to 228. The values 216
	/// to 222 are unassigned here.
	/// </summary>
	public const int ROLE_NAME_EXSIT = 202;
	public const int ROLE_GOLD_NOT_ENOUGHT = 203;
	public const int ROLE_COINS_NOT_ENOUGHT = 204;
	public const int ROLE_VIP_LEVEL_NOT_ENOUGHT = 205;
	/// <summary>
	/// Button label ids 206 to 210 are numbered inside the role block. ALREADY_GET_BTN_NAME, a
	/// label of the same kind, sits far away at 1155.
	/// </summary>
	public const int RECHARGE_BTN_NAME = 206;
	public const int SHOW_VIP_INFO_BTN_NAME = 207;
	public const int CONFIRM_BTN_NAME = 208;
	public const int CANCEL_BTN_NAME = 209;
	public const int GET_BTN_NAME = 210;
	public const int INSUFFICIENT_DIAMOND = 211;
	public const int INSUFFICIENT_GOLD = 212;
	public const int INSUFFICIENT_TOKEN = 213;
	/// <summary>
	/// ROLE_VIP_LEVEL_NOT_ENOUGHT (205), VIP_LEVEL_NOT_ENOUGH_ALERT (214) and VIP_LEVEL_NOT_ENOUGH
	/// (223) are three distinct ids, and so are the team-level pair 215 and 224. Each can resolve
	/// to different text, so pick by value, not by the similar names.
	/// </summary>
	public const int VIP_LEVEL_NOT_ENOUGH_ALERT = 214; 
	public const int TEAM_LEVEL_NOT_ENOUGH_ALERT = 215;
	public const int VIP_LEVEL_NOT_ENOUGH = 223;
	public const int TEAM_LEVEL_NOT_ENOUGH = 224;
	public const int FAMALE_ONLY = 225;
	public const int COMPLETE_NORMAL_PLOT_FIRST = 226;
	public const int NO_ROUNDS_LEFT = 227;
	public const int COMPLETE_CHARPTER_2_FIRST = 228;

	//mail
	public const int MAIL_NOT_EXISTANCE = 300;
	/// <summary>
	/// Mail uses 300 to 302. Unlike the blocks around it, this block starts exactly on its hundred.
	/// </summary>
	public const int MAIL_TOO_MANY_ATTACHMENTS = 301;
	public const int MAIL_INVALID = 302;
	
	//activity
	public const int ACTIVITY_OVERDUE = 401;
	/// <summary>
	/// ACTIVITY_OVERDUE (401) and ACTIVITY_REACH_MAX_JOIN_LIMITS (402) are separate from
	/// ACTIVITY_CLOSED (60) and REACH_MAX_ACTIVITY_JOIN_LIMIT (61) in the resource block. Swapping
	/// one for the other changes which text appears.
	/// </summary>
	public const int ACTIVITY_REACH_MAX_JOIN_LIMITS = 402;

	//shop
	public const int SHOP_BEEN_DISAPPEAR = 500;
	/// <summary>
	/// Shop ids fill 500 to 502. A second shop block further down uses 32000 to 32002.
	/// </summary>
	public const int SHOP_GOODS_SOLD_OUT = 501;
	public const int SHOP_GOODS_INVALID = 502;

	//serial notify
	public const int SERVER_NOTIFY_LOGIN_ON_OTHER_DEVICE = 600;
	/// <summary>
	/// The notify ids run 600 to 605, and PACKAGE_NEED_UPDATE continues the sequence at 606.
	/// SERVER_NOTIFY_ACCOUNT_FROZEN (601) and SERVER_NOTIFY_ACCOUNT_FREEZE (605) are different ids.
	/// </summary>
	public const int SERVER_NOTIFY_ACCOUNT_FROZEN = 601;
	public const int SERVER_NOTIFY_KICK_OFFLINE = 602;
	public const int SERVER_NOTIFY_SILENCE = 603;
	public const int SERVER_NOTIFY_UNSILENCE = 604;
	public const int SERVER_NOTIFY_ACCOUNT_FREEZE = 605;

	public const int PACKAGE_NEED_UPDATE = 606;


	//team
	public const int FUNCTION_DO_NOT_OPEN = 1000;
	/// <summary>
	/// The team block runs 1000 to 1008 in sequence. The sweep-related ids here (1001, 1002) are
	/// distinct from NOT_ENOUGH_ENERGY (63) and INSUFFICIENT_SWEEP_TICKET (75).
	/// </summary>
	public const int NOT_ENOUGH_ENERGY_FOR_SWEEP = 1001;
	public const int NOT_ENOUGH_TICKET_FOR_SWEEP = 1002;
	public const int NOT_ENOUGH_SOUL_STONE = 1003;
	public const int NOT_ENOUGHT_SKILL_POINT = 1004;
	public const int HERO_EQUIP_NOT_ENOUGH_FOR_UPGRADE = 1005;
	public const int NOT_ENOUGTH_RES_FOR_COMPOSE = 1006;
	public const int BOUGHT_PLOT_TIMES = 1007;
	public const int PLOT_TIMES_NOT_ENOUGH = 1008;


	/// <summary>
	/// The chapter type names occupy 1050 to 1053, one id per chapter type.
	/// </summary>
	public const int CHAPTER_TYPE_NAME_COMMON = 1050;
	public const int CHAPTER_TYPE_NAME_ELITE = 1051;
	public const int CHAPTER_TYPE_NAME_TIME_LIMITE = 1052;
	public const int CHAPTER_TYPE_NAME_CHANLLENGE = 1053;

	/// <summary>
	/// The change-name ids are 1099, 1100 and 1101, so this block starts one below the round
	/// hundred.
	/// </summary>
	public const int CHANGE_NAME_FREE_TIPS = 1099;
	public const int CHANGE_NAME_TIPS = 1100;
	public const int CHANGE_NAME_EMPTY = 1101;

	//团队

	public const int ALREADY_GET_BTN_NAME = 1155;
	//扫荡
	public const int SWEEP_BY_GOLD_NOT_OPEN_TIPS = 1200;
	/// <summary>
	/// The sweep block under its heading uses 1200 to 1202 in sequence.
	/// </summary>
	public const int SWEEP_BY_MANY_TIMES_NOT_OPEN = 1201;
	public const int LEVEL_UP_VIP_TO_INCREASE_BOUGHT_TIMES = 1202;


	//levelup
	public const int LEVELUP_TEAM_LEVEL = 1300;
	/// <summary>
	/// The levelup block fills 1300 to 1304.
	/// </summary>
	public const int LEVELUP_STAMINA = 1301;
	public const int LEVELUP_MAX_STAMINA = 1302;
	public const int LEVELUP_MAX_HERO_LEVEL = 1303;
	public const int LEVELUP_UNLOCK = 1304;
	
	//plot
	public const int LOADING_RESOURCE = 1400;
	/// <summary>
	/// Under the plot heading, 1400 to 1402 follow in sequence.
	/// </summary>
	public const int RESOURCE_UPDATE_COMPLETE = 1401;
	public const int GUSET_USER_WARNNING = 1402;
	//shops
	public const int NORMALSHOP_OPEN_SENTENCE_0                 = 2500;
	/// <summary>
	/// Each of the six shops gets twelve consecutive ids: four OPEN, then four CLICK, then four
	/// BOUGHT sentences. The shops run in this order from 2500: normal, pvp, expedition, guild,
	/// goblin, black market. So shop k (from 0), phase p (open 0, click 1, bought 2) and sentence i
	/// give 2500 + 12k + 4p + i. For example, GUILDSHOP_CLICK_SENTENCE_2 is 2500 + 36 + 4 + 2 =
	/// 2542. The last id, 2571, ends the block.
	/// </summary>
	public const int NORMALSHOP_OPEN_SENTENCE_1                = 2501;
	public const int NORMALSHOP_OPEN_SENTENCE_2                = 2502;
	public const int NORMALSHOP_OPEN_SENTENCE_3                = 2503;
	public const int NORMALSHOP_CLICK_SENTENCE_0               = 2504;
	public const int NORMALSHOP_CLICK_SENTENCE_1              = 2505;
	public const int NORMALSHOP_CLICK_SENTENCE_2              = 2506;
	public const int NORMALSHOP_CLICK_SENTENCE_3              = 2507;
	public const int NORMALSHOP_BOUGHT_SENTENCE_0             = 2508;
	public const int NORMALSHOP_BOUGHT_SENTENCE_1            = 2509;
	public const int NORMALSHOP_BOUGHT_SENTENCE_2            = 2510;
	public const int NORMALSHOP_BOUGHT_SENTENCE_3            = 2511;
	public const int PVPSHOP_OPEN_SENTENCE_0                 = 2512;
	public const int PVPSHOP_OPEN_SENTENCE_1                = 2513;
	public const int PVPSHOP_OPEN_SENTENCE_2                = 2514;
	public const int PVPSHOP_OPEN_SENTENCE_3                = 2515;
	public const int PVPSHOP_CLICK_SENTENCE_0               = 2516;
	public const int PVPSHOP_CLICK_SENTENCE_1              = 2517;
	public const int PVPSHOP_CLICK_SENTENCE_2              = 2518;
	public const int PVPSHOP_CLICK_SENTENCE_3              = 2519;
	public const int PVPSHOP_BOUGHT_SENTENCE_0             = 2520;
	public const int PVPSHOP_BOUGHT_SENTENCE_1            = 2521;
	public const int PVPSHOP_BOUGHT_SENTENCE_2            = 2522;
	public const int PVPSHOP_BOUGHT_SENTENCE_3            = 2523;
	public const int EXPEDITIONSHOP_OPEN_SENTENCE_0               = 2524;
	public const int EXPEDITIONSHOP_OPEN_SENTENCE_1              = 2525;
	public const int EXPEDITIONSHOP_OPEN_SENTENCE_2              = 2526;
	public const int EXPEDITIONSHOP_OPEN_SENTENCE_3              = 2527;
	public const int EXPEDITIONSHOP_CLICK_SENTENCE_0             = 2528;
	public const int EXPEDITIONSHOP_CLICK_SENTENCE_1            = 2529;
	public const int EXPEDITIONSHOP_CLICK_SENTENCE_2            = 2530;
	public const int EXPEDITIONSHOP_CLICK_SENTENCE_3            = 2531;
	public const int EXPEDITIONSHOP_BOUGHT_SENTENCE_0           = 2532;
	public const int EXPEDITIONSHOP_BOUGHT_SENTENCE_1          = 2533;
	public const int EXPEDITIONSHOP_BOUGHT_SENTENCE_2          = 2534;
	public const int EXPEDITIONSHOP_BOUGHT_SENTENCE_3          = 2535;
	public const int GUILDSHOP_OPEN_SENTENCE_0                 = 2536;
	public const int GUILDSHOP_OPEN_SENTENCE_1                = 2537;
	public const int GUILDSHOP_OPEN_SENTENCE_2                = 2538;
	public const int GUILDSHOP_OPEN_SENTENCE_3                = 2539;
	public const int GUILDSHOP_CLICK_SENTENCE_0               = 2540;
	public const int GUILDSHOP_CLICK_SENTENCE_1              = 2541;
	public const int GUILDSHOP_CLICK_SENTENCE_2              = 2542;
	public const int GUILDSHOP_CLICK_SENTENCE_3              = 2543;
	public const int GUILDSHOP_BOUGHT_SENTENCE_0             = 2544;
	public const int GUILDSHOP_BOUGHT_SENTENCE_1            = 2545;
	public const int GUILDSHOP_BOUGHT_SENTENCE_2            = 2546;
	public const int GUILDSHOP_BOUGHT_SENTENCE_3            = 2547;
	public const int GOBLINSHOP_OPEN_SENTENCE_0                 = 2548;
	public const int GOBLINSHOP_OPEN_SENTENCE_1                = 2549;
	public const int GOBLINSHOP_OPEN_SENTENCE_2                = 2550;
	public const int GOBLINSHOP_OPEN_SENTENCE_3                = 2551;
	public const int GOBLINSHOP_CLICK_SENTENCE_0               = 2552;
	public const int GOBLINSHOP_CLICK_SENTENCE_1              = 2553;
	public const int GOBLINSHOP_CLICK_SENTENCE_2             = 2554;
	public const int GOBLINSHOP_CLICK_SENTENCE_3            = 2555;
	public const int GOBLINSHOP_BOUGHT_SENTENCE_0          = 2556;
	public const int GOBLINSHOP_BOUGHT_SENTENCE_1          = 2557;
	public const int GOBLINSHOP_BOUGHT_SENTENCE_2          = 2558;
	public const int GOBLINSHOP_BOUGHT_SENTENCE_3          = 2559;
	public const int BLACKMARKETSHOP_OPEN_SENTENCE_0                 = 2560;
	public const int BLACKMARKETSHOP_OPEN_SENTENCE_1                = 2561;
	public const int BLACKMARKETSHOP_OPEN_SENTENCE_2                = 2562;
	public const int BLACKMARKETSHOP_OPEN_SENTENCE_3                = 2563;
	public const int BLACKMARKETSHOP_CLICK_SENTENCE_0               = 2564;
	public const int BLACKMARKETSHOP_CLICK_SENTENCE_1              = 2565;
	public const int BLACKMARKETSHOP_CLICK_SENTENCE_2              = 2566;
	public const int BLACKMARKETSHOP_CLICK_SENTENCE_3              = 2567;
	public const int BLACKMARKETSHOP_BOUGHT_SENTENCE_0             = 2568;
	public const int BLACKMARKETSHOP_BOUGHT_SENTENCE_1            = 2569;
	public const int BLACKMARKETSHOP_BOUGHT_SENTENCE_2            = 2570;
	public const int BLACKMARKETSHOP_BOUGHT_SENTENCE_3            = 2571;
	/// <summary>
	/// These tip and notice ids run 2900 to 2910 without a gap. They include the daily sign-in pair
	/// 2905 and 2906, which are separate from the dailysignin block at 3500.
	/// </summary>
	public const int REFRESH_DIMOND_TIPS                          = 2900;
	public const int REFRESH_EXPEDTION_MONEY_TIPS                 = 2901;
	public const int REFRESH_ARENA_MONEY_TIPS                     = 2902;
	public const int ROLE_ARENA_MONEY_NOT_ENOUGH                  = 2903;
	public const int ROLE_EXPEDITION_MONEY_NOT_ENOUGH             = 2904;
	public const int DAILYSIGNIN_NOT_DOWN                         = 2905;
	public const int DAILYSIGNIN_ALREADY_DOWN                     = 2906;
	public const int UNLOCK_GOBLINSHOP_FOREVER                    = 2907;
	public const int UNLOCK_BLACK_MARKET_FOREVER                  = 2908;
	public const int MEDICINE_IS_NOT_ENOUGH                       = 2909;
	public const int GAME_HERO_EXP_IS_FULL                        = 2910;

	//functionState
	public const int FUNCTIONSTATE_UNLOCK                         = 3000;

	/// <summary>
	/// The goals and cave trial ids are 3100 to 3106, then 3108, 3110 and 3120. The values 3107,
	/// 3109 and 3111 to 3119 have no constant here. FUNCTIONSTATE_UNLOCK at 3000 sits alone just
	/// before this block.
	/// </summary>
	public const int GOALS_CANT_GETREWARD						  = 3100;
	public const int GOALS_ACTIVITYNAME_CAVE					  = 3101;
	public const int GOALS_ACTIVITYNAME_TRIAL					  = 3102;
	public const int GOALS_LEVELLIMT							  = 3103;
	public const int CAVETRIAL_LASTTIMES						  = 3104;
	public const int CAVETRIAL_NONETIMES						  = 3105;
	public const int CAVETRIAL_CDING							  = 3106;
	public const int CAVETRIAL_NOT_OPEN							  = 3108;
	public const int GOALS_BTNNAME_GOTO							  = 3110;
	public const int ACTIVITY_TIMEISNOT							  = 3120;
	
	/// <summary>
	/// The difficulty ids follow 3200 + n for n from 0 to 5, so DIFFICULT_LEVEL_0 + 4 equals
	/// DIFFICULT_LEVEL_4 (3204). Adding 6 gives 3206, which no constant here names.
	/// </summary>
	public const int DIFFICULT_LEVEL_0                            = 3200;
	public const int DIFFICULT_LEVEL_1                            = 3201;
	public const int DIFFICULT_LEVEL_2                            = 3202;
	public const int DIFFICULT_LEVEL_3                            = 3203;
	public const int DIFFICULT_LEVEL_4                            = 3204;
	public const int DIFFICULT_LEVEL_5                            = 3205;

	//teamui
	public const int TEAMUI_FILTER_TRIAL_MO_MIAN = 3300;		//魔灭塔
	/// <summary>
	/// The team UI filter ids run 3300 to 3303.
	/// </summary>
	public const int TEAMUI_FILTER_TRIAL_WULI_MIAN = 3301;		//勿疏矣
	public const int TEAMUI_FILTER_TRIAL_FEMAL = 3302;			//女主角
	public const int TEAM_UI_FILTER_EXPEDITION = 3303;			//远征

	//enchant
	public const int ENCHANT_HERO_SELECTED                        = 3400;
	/// <summary>
	/// The enchant block fills 3400 through 3416 with no gap, seventeen ids in total.
	/// </summary>
	public const int ENCHANT_HERO_CHANGE                          = 3401;
	public const int ENCHANT_PROCESS_FULL                         = 3402;
	public const int ENCHANT_ALERT_INITBAG                        = 3403;
	public const int ENCHANT_ALERT_NONEMAT                        = 3404;
	public const int ENCHANT_ALERT_NOTADDMAT                      = 3405;
	public const int ENCHANT_SELECTEDHERO_PLEASE                  = 3406;
	public const int ENCHANT_SELECTEDEQUIP_PLEASE                 = 3407;
	public const int ENCHANT_NPCALERT_SELECTEDMAT                 = 3408;
	public const int ENCHANT_NPCALERT_ENCHANTOK                   = 3409;
	public const int ENCHANT_EQUIP_ALLOK                          = 3410;
	public const int ENCHANT_EQUIP_NOEQUIP                        = 3411;
	public const int ENCHANT_EQUIP_NOQUALITY                      = 3412;
	public const int ENCHANT_ENCHANTPOINT_FULL                    = 3413;
	public const int ENCHANT_ONEKEYENCHANT_NOTOPENALERT           = 3414;
	public const int ENCHANT_ONEKEYENCHANT_LOOKVIP                = 3415;
	public const int ENCHANT_ONEKEYENCHANT_ALERT                  = 3416;
	
	//dailysignin
	public const int DAILYSIGNIN_DOUBLE_ALERT                     = 3500;
	/// <summary>
	/// The dailysignin block uses 3500 to 3502. SELL_GOODS_ALERT follows alone at 5000.
	/// </summary>
	public const int DAILYSIGNIN_MONTH_TIP						  = 3501;
	public const int DAILYSIGNIN_DIAMOND_TIP					  = 3502;
	
	//sell_confirm
	public const int SELL_GOODS_ALERT                             = 5000;

	//extra 
	public const int Guide_Start = 6000;
	/// <summary>
	/// Guide_Start and Guide_End are 1000 apart and mark a span, not a single message. No other
	/// constant in this class falls between them: the nearest are 5000 below and 8667 above.
	/// </summary>
	public const int Guide_End = 7000;

	public const int HERO_INFO_LANG_ALL = 8667;
	/// <summary>
	/// The hero info ids run 8667 to 8699, except that 8678 is skipped, which gives 32 constants.
	/// An id computed by offset from HERO_INFO_LANG_ALL therefore has no named constant at offset
	/// 11.
	/// </summary>
	public const int HERO_INFO_LANG_FRONT = 8668;
	public const int HERO_INFO_LANG_MIDDLE = 8669;
	public const int HERO_INFO_LANG_BEHIND = 8670;
	public const int HERO_INFO_LANG_SKILL = 8671;
	public const int HERO_INFO_LANG_DETAIL = 8672;
	public const int HERO_INFO_LANG_UPGRADE = 8673;
	public const int HERO_INFO_LANG_ADVANCE = 8674;
	public const int HERO_INFO_LANG_CAN_EQUIP = 8675;
	public const int HERO_INFO_LANG_ASSEMBLE = 8676;
	public const int HERO_INFO_LANG_GET_ADDRESS = 8677;
	public const int HERO_INFO_LANG_CANEQUIP_LEVEL_LIMITE = 8679;
	public const int HERO_INFO_LANG_FIGHT_POWER = 8680;
	public const int HERO_INFO_LANG_SUMMONHERO_ALERT = 8681;
	public const int HERO_INFO_LANG_SUMMONHERO_FAILED = 8682;
	public const int HERO_INFO_LANG_SOUL_STONE_NOT_ENOUGH = 8683;
	public const int HERO_INFO_LANG_SUMMONHERO_SUCESSED = 8684;
	public const int HERO_INFO_LANG_UPGRADE_HERO_MONEY = 8685;
	public const int HERO_INFO_LANG_HERO_FULL_QULITY = 8686;
	public const int HERO_INFO_LANG_HERO_EUQIPMENT_NOT_FULL = 8687;
	public const int HERO_INFO_LANG_HERO_START_IS_FULL = 8688;
	public const int HERO_INFO_LANG_UNLOCK_LEVEL = 8689;
	public const int HERO_INFO_LANG_MAX_SKILL_LEVEL = 8690;
	public const int HERO_INFO_LANG_SKILL_UPGRADE_SUCESSED = 8691;
	public const int HERO_INFO_LANG_SKILL_UPGRADE_NOT_OPEN = 8692;
	public const int HERO_INFO_LANG_SKILL_POINT_NOT_ENOUGH = 8693;
	public const int HERO_INFO_LANG_SKILL_UPGRADE_IS_FULL = 8694;
	public const int HERO_INFO_LANG_CAN_EQUIP_ELSE = 8695;
	public const int HERO_INFO_LANG_CAN_NOT_EQUIP = 8696;
	public const int HERO_INFO_LANG_CAN_ASSEMBLE = 8697;
	public const int HERO_INFO_LANG_ASSEMBLE_SUCESSED = 8698;
	public const int HERO_INFO_LANG_PLOT_NOT_OPEN = 8699;

	public const int DIAMOND_NAME  = 8800;
	/// <summary>
	/// The shop and diamond ids run 8800 to 8809. The four colour ids are consecutive, so
	/// WHITE_COLOR + k gives GREEN, BLUE and PURPLE for k = 1, 2 and 3.
	/// </summary>
	public const int NEXT_REFRESH_SHOP_TIME = 8801;
	public const int SHOP_DISPEAR_TIME = 8802;
	public const int GET_EXTRA_GOODS_IN_VIP_LEVEL = 8803;
	public const int GET_DIAMOND_COUNT = 8804;
	public const int WHITE_COLOR = 8805;
	public const int GREEN_COLOR = 8806;
	public const int BLUE_COLOR = 8807;
	public const int PURPLE_COLOR = 8808;

	public const int SOLD_OUT = 8809;

	/// <summary>
	/// These ids stand alone: 9100, then 10000 and 10001 as a pair.
	/// </summary>
	public const int SYNTHESIS_GOODS = 9100;
	public const int EXTRA_PRESENT_DIAMOND = 10000;
	public const int BUY_DIAMOND_LIMIT_COUNT = 10001;

	public const int FAILURE_SKILL_TITLE = 12000;
	/// <summary>
	/// The titles are 12000 (skill) and 12001 (hero), and the contents are 12002 and 12003. So in
	/// both cases the content id is the title id + 2, although the declarations are not in numeric
	/// order.
	/// </summary>
	public const int FAILURE_SKILL_CONTENT = 12002;
	public const int FAILURE_HERO_TITLE = 12001;
	public const int FAILURE_HERO_CONTENT = 12003;

	public const int BUY = 12203;
	/// <summary>
	/// BUY and the two golden-hand ids are consecutive from 12203 to 12205.
	/// </summary>
	public const int USE_GOLDEN_HAND = 12204;
	public const int USE_GOLDEN_HAND_CRIT = 12205;


	//hero data and info
	public const int LEVEL = 21000;
	/// <summary>
	/// The hero data ids run 21000 to 21005. They are declared before the property block at 20000,
	/// so declaration order does not follow value order in this region.
	/// </summary>
	public const int LEVEL_SHORT = 21001;
	public const int EXP = 21002;
	public const int STR_GROWTH = 21003;
	public const int AGI_GROWTH = 21004;
	public const int INT_GROWTH = 21005;

	public const int HERO_EQUIP_CAN_EQUIP = 22000;
	/// <summary>
	/// The equip state ids fill 22000 to 22002.
	/// </summary>
	public const int HERO_EQUIP_CAN_COMPOSE = 22001;
	public const int HERO_EQUIP_NOT_EQUIP = 22002;

	public const int PROPERTY_BEGIN = 20000;
	/// <summary>
	/// PROPERTY_BEGIN and PROPERTY_STR share the value 20000. The properties then run without a gap
	/// to PROPERTY_HIT, so PROPERTY_BEGIN + k covers k from 0 to 24, that is 25 ids, and
	/// PROPERTY_BEGIN + 24 == PROPERTY_HIT.
	/// </summary>
	public const int PROPERTY_STR = 20000;
	public const int PROPERTY_AGILITY = 20001;
	public const int PROPERTY_INT = 20002;
	public const int PROPERTY_MAX_HP = 20003;
	public const int PROPERTY_PHI_ATK = 20004; 
	public const int PROPERTY_MAG_ATK = 20005; 
	public const int PROPERTY_PHI_DEF = 20006;
	public const int PROPERTY_MAG_DEF = 20007; 
	public const int PROPERTY_HP_RECOVER = 20008;
	public const int PROPERTY_MP_RECOVER = 20009; 
	public const int PROPERTY_EVADE = 20010;
	public const int PROPERTY_PHI_CRIT = 20011;
	public const int PROPERTY_MAG_CRIT = 20012;
	public const int PROPERTY_VAMPIRE = 20013;
	public const int PROPERTY_IGNORE_PHI_DEF = 20014 ;
	public const int PROPERTY_IGNORE_MAG_DEF = 20015 ;
	public const int PROPERTY_HEAL = 20016;
	public const int PROPERTY_MP_DEC = 20017;
	public const int PROPERTY_SPEED = 20018;
	public const int PROPERTY_ATK_TIME = 20019; 	
	public const int PROPERTY_PHI_DMG_REDUCE = 20020;
	public const int PROPERTY_MAG_DMG_REDUCE = 20021;
	public const int PROPERTY_PHI_DMG_REDUCE_RATE = 20022;
	public const int PROPERTY_MAG_DMG_REDUCE_RATE = 20023;
	public const int PROPERTY_HIT = 20024;

	// plot
	public const int MISS = 20100;
	/// <summary>
	/// These ids run 20100 to 20112, thirteen in total, starting just above the property range.
	/// </summary>
	public const int SILENCE = 20101;
	public const int IMMUNE = 20102;
	public const int MAGICIMMUNE = 20103;
	public const int PHYSICALIMMUNE = 20104;
	public const int SLOWDOWN = 20105;
	public const int SPEEDUP = 20106;
	public const int ARMORUPGRADE = 20107;
	public const int ARMORREDUCED = 20108;
	public const int ATTACKUPGRADE = 20109;
	public const int ATTACKREDUCED = 20110;
	public const int MULTIPLECASTING = 20111;
	public const int KILLREWARD = 20112;


	/// <summary>
	/// This id stands alone at 25000, with no neighbours in this class.
	/// </summary>
	public const int HERO_RECOVER_ENERGY_GAP = 25000;

	public const int LABLE_USE = 30000;
	/// <summary>
	/// The label and icon title ids run 30000 to 30004.
	/// </summary>
	public const int LABLE_DETAIL = 30001;
	public const int TEAM_BASIC_ICON_TITLE = 30002;
	public const int TEAM_HERO_ICON_TITLE = 30003;
	public const int TEAM_EXTEND_ICON_TITLE = 30004;

	public const int TEAM_LESS_THAN_FIVE_ALERT = 31002;
	/// <summary>
	/// The alert ids run 31002 to 31009. The values 31000 and 31001 are not assigned here.
	/// </summary>
	public const int TEAM_EMPTY_ALERT = 31003;
	public const int NETWORK_RECONNECT_ALERT = 31004;
	public const int NETWORK_RECONNECT_BTN = 31005;
	public const int ONLY_AUTO_FIGHT_ENABLE_IN_AREA = 31006;
	public const int NO_NETWORK_ALERT = 31007;
	public const int USE_CARRIER_DATA_NETWORK_UPDATE_ALERT = 31008;
	public const int TEAM_CAN_SELECT_HERO_ALERT = 31009;

	//shop
	public const int SHOP_REFRESH_FORMAT = 32000;
	/// <summary>
	/// These share the shop heading with 500 to 502 but use a separate range, 32000 to 32002.
	/// </summary>
	public const int SHOP_REFRESH_TODAY = 32001;
	public const int SHOP_REFRESH_TOMMOROW = 32002;

	//arena
	public const int ARENA_RULES_DESC = 33000;
	/// <summary>
	/// The arena ids fill 33000 to 33014. The first three rank ids are consecutive, so
	/// ARENA_RANK_FIRST + (r - 1) gives the id for r from 1 to 3. ARENA_RANK_OTHER follows at
	/// 33014.
	/// </summary>
	public const int ARENA_RULES_MY_REWARD_DESC = 33001;
	public const int ARENA_RULES_RANK = 33002;
	public const int ARENA_BUY_CHALLENGE_TIMES_ALERT = 33003;
	public const int ARENA_RESET_TIME = 33004;
	public const int ARENA_RESET_TIME_WITH_NO_CD = 33005;
	public const int ARENA_BUY_CHALLENGE_TIMES_WITH_ENOUGH_TIMES = 33006;
	public const int ARENA_BUY_CHALLENGE_TIMES_WITH_INADEQUATE_TIMES = 33007;
	public const int ARENA_NO_DEFENSIVE_TEAM_ALERT = 33008;
	public const int ARENA_CD_NOT_COMPLETE = 33009;
	public const int ARENA_CHALLENGE_TIMES_NOT_ENOUGH = 33010;
	public const int ARENA_RANK_FIRST = 33011;
	public const int ARENA_RANK_SECOND = 33012;
	public const int ARENA_RANK_THIRD = 33013;
	public const int ARENA_RANK_OTHER = 33014;

	//chest
	public const int CHEST_FREE = 34000;
	/// <summary>
	/// The chest ids run 34000 to 34009 without a gap.
	/// </summary>
	public const int CHEST_FREE_COUNT_FORMAT = 34001;
	public const int CHEST_FREE_TIME_FORMAT = 34002;
	public const int CHEST_HERO_TO_SOULSTONE_FORMAT = 34003;
	public const int CHEST_BRONZE_ADS = 34004;
	public const int CHEST_GOLD_ADS = 34005;
	public const int CHEST_SOUL_ADS = 34006;
	public const int CHEST_BRONZE_FIRST_ADS = 34007;
	public const int CHEST_GOLD_FIRST_ADS = 34008;
	public const int CHEST_NO_MORE_FREE_COUNT = 34009;

	//expedition
	public const int EXPEDITION_RULES = 35000;
	/// <summary>
	/// The expedition ids run 35000 to 35004. UPGRADE_QUALITY_BACKSTONE_TIP continues the same
	/// sequence at 35005, even though it sits under a different heading.
	/// </summary>
	public const int HAVE_NO_EXPEDITION_TIMES = 35001;
	public const int RESET_EXPEDITION = 35002;
	public const int GET_REWARD_TITLE = 35003;
	public const int CANNOT_SELECT_HERO_DEAD_ALREADY = 35004;
	
	//magicmine
	public const int UPGRADE_QUALITY_BACKSTONE_TIP = 35005;

	//43000 mall
	public const int BUY_FIVE_TIMES_GOLDHAND = 43026;
	/// <summary>
	/// The mall ids are 43026 to 43029. The heading names 43000, but 43000 to 43025 have no
	/// constant here.
	/// </summary>
	public const int OVER_COIN_LIMITE = 43027;
	public const int TODAY_BOUGHT_TIMES = 43028;
	public const int BUY_SKILL_POINT_GOLD = 43029;

	//45000 vip
	public const int VIP_LEVEL_INFO = 45000;
	//50000 loading tip
	public const int LOADINGTIPS_NUM_1 = 50001;
	/// <summary>
	/// Each tip id is 50000 + n for n from 1 to 25; for example, n = 7 gives 50007, which is
	/// LOADINGTIPS_NUM_7. No constant names 50000 itself or anything above 50025.
	/// </summary>
	public const int LOADINGTIPS_NUM_2 = 50002;
	public const int LOADINGTIPS_NUM_3 = 50003;
	public const int LOADINGTIPS_NUM_4 = 50004;
	public const int LOADINGTIPS_NUM_5 = 50005;
	public const int LOADINGTIPS_NUM_6 = 50006;
	public const int LOADINGTIPS_NUM_7 = 50007;
	public const int LOADINGTIPS_NUM_8 = 50008;
	public const int LOADINGTIPS_NUM_9 = 50009;
	public const int LOADINGTIPS_NUM_10 = 50010;
	public const int LOADINGTIPS_NUM_11 = 50011;
	public const int LOADINGTIPS_NUM_12 = 50012;
	public const int LOADINGTIPS_NUM_13 = 50013;
	public const int LOADINGTIPS_NUM_14 = 50014;
	public const int LOADINGTIPS_NUM_15 = 50015;
	public const int LOADINGTIPS_NUM_16 = 50016;
	public const int LOADINGTIPS_NUM_17 = 50017;
	public const int LOADINGTIPS_NUM_18 = 50018;
	public const int LOADINGTIPS_NUM_19 = 50019;
	public const int LOADINGTIPS_NUM_20 = 50020;
	public const int LOADINGTIPS_NUM_21 = 50021;
	public const int LOADINGTIPS_NUM_22 = 50022;
	public const int LOADINGTIPS_NUM_23 = 50023;
	public const int LOADINGTIPS_NUM_24 = 50024;
	public const int LOADINGTIPS_NUM_25 = 50025;

	// obb
	public const int OBB_DOWNLOAD_FAILED = 51000;
	/// <summary>
	/// The download ids run 51000 to 51008, and UNITY_MESSAGE_OBB_NEED_GOOGLE_ACCOUNT follows at
	/// 51010. No constant names 51009.
	/// </summary>
	public const int OBB_DOWNLOAD_FAILED_UNLICENSED = 51001;
	public const int OBB_DOWNLOAD_FAILED_FETCHING_URL = 51002;
	public const int OBB_DOWNLOAD_FAILED_SDCARD_FULL = 51003;
	public const int OBB_DOWNLOAD_FAILED_CANCELED = 51004;
	public const int OBB_DOWNLOAD_PAUSED_NEED_CELLULAR_PERMISSION = 51005;
	public const int OBB_DOWNLOAD_PAUSED_WIFI_DISABLED_NEED_CELLULAR_PERMISSION = 51006;
	public const int OBB_DOWNLOAD_PAUSED_ROAMING = 51007;
	public const int OBB_DOWNLOAD_PAUSED_SDCARD_UNAVAILABLE = 51008;

	public const int UNITY_MESSAGE_OBB_NEED_GOOGLE_ACCOUNT = 51010;

	public static string GetString(int langId)
	{
		// The id is passed through unchanged, so any int is accepted, including values with no
		// constant above. The explicit cast throws InvalidCastException if the instance is not a
		// GameLangDataForm, and a null instance leads to a NullReferenceException on the call.
		return ((GameLangDataForm)GameUILangDataForm.GetInstance()).GetString(langId);
	}
}
