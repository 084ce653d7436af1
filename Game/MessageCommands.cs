/*
 * Numeric message codes for client–server traffic, grouped by feature: login, items, shop, heroes,
 * mail, quests, arena, activities, draws, expedition, recharge and reporting. Each is a short
 * const, so its value is copied into every place that uses it at compile time.
 */
using System;

[SerializableAttribute]
public class MessageCommands
{
	/// <summary>
	/// The four HTTP_ codes reuse values that other constants here also hold (3, 4, 17 and 19), so
	/// a raw number alone can't tell, say, HTTP_LOGIN_GAME_MESSAGE from CHANGE_ROLENAME_MESSAGE.
	/// </summary>
	public const short HTTP_LOGIN_GAME_MESSAGE = 4;
    public const short HTTP_CREATE_ACCOUNT_MESSAGE = 3;
    public const short HTTP_SERVER_LIST_MESSAGE = 17;
    public const short HTTP_VERSION_LIST_MESSAGE = 19;

	/// <summary>
	/// Apart from the HTTP_ codes, the constants in this class take each value from 1 to 81 exactly
	/// once, spread out of numeric order across the groups; the lowest free value is 82.
	/// </summary>
	public const short LOGIN_GAME_MESSAGE = 1;
	public const short ROLE_DATA_MESSAGE = 3;
	public const short HERO_PROPERTY_MESSAGE = 5;
    public const short BATTLE_START_MESSAGE = 14;
    public const short PVE_BATTLE_RESULT_MESSAGE = 23;
    public const short GM_COMMAND_MESSAGE = 24;
    
	
	public const short NOTIFY_TIME_MESSAGE = 59;
	
    public const short JOIN_GAME_MESSAGE = 71;
    public const short SERVER_NOTIFICATION_MESSAGE = 76;

	
	public const short CHANGE_ROLENAME_MESSAGE = 4;
	
	
	public const short ROLE_ITEM_LIST_MESSAGE = 6;
	
	public const short ITEM_LIST_UPDATE_MESSAGE = 18;
	
	public const short ITEM_ASSEMBLE_MESSAGE = 8;
	
	public const short ITEM_USE_MESSAGE = 7;
	
    public const short ICON_CHANGE_MESSAGE = 25;

    public const short ITEM_SELL_MESSAGE = 28;

    public const short SWEEP_ITEM_MESSAGE = 34;

	public const short ROLE_PROPERTY_MESSAGE = 22;
	
	public const short ROLE_BUY_MESSAGE = 29;
	
	public const short ROLE_BUY_COIN_MESSAGE = 70;

    public const short ICON_LIST_MASSAGE = 30;
    public const short ICON_UPDATE_MASSAGE = 31;
	
	public const short SHOP_UPDATE_MESSAGE = 42;
	public const short SHOP_REFRESH_MESSAGE = 41;
    public const short SHOP_BOUGHT_MESSAGE = 40;

    public const short SHOP_BOUGHT_UNLOCK_MESSAGE = 53;
	
	
	public const short HERO_ASSEMBLE_OR_UPSTAR = 9;
	
	public const short HERO_EXP_UPDATE_MESSAGE = 32;
	
	public const short HERO_UPDATE_QULITY = 10;
	
	public const short HERO_OUTFIT_EQUIP = 11;
    public const short ADD_HERO_MESSAGE = 60;
	
	
	public const short ROLE_BUY_JOIN_TIMES = 62;
	
    
    public const short HERO_UPGRADE_SKILL_MESSAGE = 33;
    
	
	public const short MAIL_READ_MESSAGE = 35;
	
	public const short MAIL_DELETE_MESSAGE = 36;
	
	public const short MAIL_RECEIVE_ATTACH = 37;
	
	public const short MAIL_LIST_MESSAGE = 38;
	
	public const short MAIL_NOTIFY_MESSAGE = 39;
	
    public const short ROLE_PLOTLIST_INIT = 13;
    
    
    public const short CHAPTER_CLEARJOINTIMES_ELITE = 61;
    
	public const short PUSH_VIP_MESSAGE = 43;
    public const short EXTER_FUNCTION_MESSAGE = 26;
    public const short EXTRA_FUNCTION_UPDATE_MESSAGE = 27;
	
	/// <summary>
	/// The arena group is not one run of numbers: 44–46 and 50–52 here, then 54, 63, 74 and 75.
	/// </summary>
	public const short ARENA_DATA_MESSAGE = 44;
	
	public const short ARENA_PLAYER_INFO_MESSAGE = 45;
	
	public const short ARENA_HERO_INFO_MESSAGE = 46;
	
	public const short ARENA_BUY_CHALLENGE_TIMES_MESSAGE = 50;
	
	public const short ARENA_RESET_TIME_MESSAGE = 51;
	
	public const short ARENA_RANK_INFO_MESSAGE = 52;
	
	public const short ARENA_BATTLE_MESSAGE = 54;
    public const short ARENA_RECORD_MESSAGE = 63;
    public const short ARENA_BATTLE_START_MESSAGE = 74;
    public const short ARENA_LOG_CERTIFICATION_MESSAGE = 75;

	
	public const short ACTIVITY_INFO_MESSAGE = 47;
	
	public const short ACTIVITY_SHUTDOWN_MESSAGE = 48;
	
	public const short ACTIVITY_RECEIVE_REWARD = 49;
	

	/// <summary>
	/// Daily-quest and sign-in codes are 15, 16, 17 and 19 here, with GET_DAILY_SIGNIN_MESSAGE
	/// further down at 81.
	/// </summary>
	public const short DAILY_QUEST_LIST = 15;
	public const short DAILY_QUEST_DELIVER = 16;
	public const short DAILY_QUEST_UPDATE = 17;
	public const short DAILY_SIGNIN_MESSAGE = 19;
	
	public const short QUEST_LIST = 2;
	public const short QUEST_DELIVE = 21;
	public const short ROLE_QUEST_RECEIVE_MESSAGE = 55;
    public const short QUEST_UPDATE = 20;

    public const short DRAW_INIT_MESSAGE = 57;
    public const short DRAW_MESSAGE = 56;
    public const short DRAW_RESET = 77;

    public const short HERO_OUTFIT_ENCHANT = 12;
	public const short HERO_OUTFIT_ENCHANT_ALL = 58;
	
	/// <summary>
	/// Expedition codes form one unbroken run from 64 to 69, one per step from data through battle
	/// result.
	/// </summary>
	public const short EXPEDITION_DATA_MESSAGE = 64;
    
	public const short EXPEDITION_PLOT_INFO_MESSAGE = 65;
	
	public const short EXPEDITION_RESET_MESSAGE = 66;
	
	public const short EXPEDITION_GET_REWARD_MESSAGE = 67;
	
	public const short EXPEDITION_BATTLE_START_MESSAGE = 68;
	
	public const short EXPEDITION_BATTLE_RESULT_MESSAGE = 69;

    public const short GET_RECHARGE_INFO_MESSAGE = 72;
    public const short UPDATE_RECHARGE_INFO = 73;

    /// <summary>
    /// These three are the codes SClientStateBackToMainMenu passes to
    /// MonoAckTcpNetwork.SetIgnoreEcheMessages after it restarts the network.
    /// </summary>
    public const short PHONE_INFO = 78;
    public const short GAME_PLAYER_PROCESS = 79;
    public const short CLIENT_EXCEPTION_MESSAGE = 80;

	public const short GET_DAILY_SIGNIN_MESSAGE = 81;
}
