/// <summary>
/// Numeric function ids shared by FunctionStateManager and its callers. The blocks line up with the
/// manager's id ranges: 1 to 999 become VIP states, 1000 to 1999 level-gated states and 2000 to
/// 2999 shop-type states. The block an id sits in therefore decides which FunctionState subclass
/// the manager builds for it.
/// </summary>
public class FunctionID
{
    public const int SkillPoint_Buy = 1;
    public const int ArenaCD_Reset = 2;
    public const int SweepTimes_Ten = 3;
    public const int Enchant_AKey = 4;
    public const int SummonMerchant_DiJing = 5;
    public const int Worshipt_UnLock = 6;
    public const int SummonMerchant_HeiShiLaoDa = 7;
    public const int SoulBox_UnLock = 8;
    public const int SeepTicket_InsteadWithDiamond = 9;

    /// <summary>
    /// Ids from 500 still fall in the VIP range, so they are handled like 1 to 9, and
    /// VipFunctionState reads a max count for each from the current VIP data.
    /// </summary>
    public const int Count_SeepTicket = 500;
    public const int Times_BuyStrength = 501;
    public const int Times_BuyMoney = 502;
    public const int Times_ResteEliteChapter = 503;
    public const int Times_BuyArena = 504;
    public const int Ceiling_SkillPoint = 505;
    public const int Ceiling_MineralCount = 506;
    public const int Times_Worshipt = 509;
    public const int Times_BurnningCrusade = 510;
    public const int Count_Mercenaries = 511;
    public const int Percent_spoils = 512;
    public const int Percent_TaskRewardAdd = 513;
    public const int Count_TeamInstance = 514;

    public const int SKILL_UPGRADE = 1000;
    public const int PVP = 1001;
    public const int BOSS_PLOT = 1002;
    public const int PAY_COINS = 1003;
    public const int TIME_CAVE = 1004;
    public const int OUTIT_ENCHANT = 1005;
    public const int WORLD_CHAT = 1006;
    public const int HERO_TRIAL = 1007;
    public const int BURNING_CRUSADE = 1008;
    public const int GUILD = 1009;

    /// <summary>
    /// Still inside the 1000 to 1999 range, so these get LevelFunctionState objects with type
    /// Level.
    /// </summary>
    public const int CHAPTER_2 = 1500;
    public const int CHAPTER_3 = 1501;
    public const int CHAPTER_5 = 1502;
    public const int CHAPTER_6 = 1503;
    public const int CHAPTER_7 = 1504;
    public const int CHAPTER_8 = 1505;
    public const int CHAPTER_9 = 1506;
    public const int CHAPTER_10 = 1507;
    public const int CHAPTER_11 = 1508;
    public const int CHAPTER_12 = 1509;


    /// <summary>
    /// From 2000 the manager assigns type Shop but still builds a LevelFunctionState.
    /// </summary>
    public const int SHOP = 2000;
    public const int GOBLIN_SHOP = 2500;
    public const int BLACK_MARKET = 2501;
}
