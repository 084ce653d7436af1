// 英雄相关
public class GuideTriggerType
{
	/// <summary>
	/// GuideSystem passes these codes into SwitchGuideData as the kind of trigger, each paired with
	/// a value or an int array.
	/// </summary>
	public const int None = 0;						// 无引导内容
	public const int SummonedHeroNum = 1;		    // 碎片满召唤英雄 - 1
    public const int JoinGame = 2;                  // 首次进入游戏
    public const int GameFunctionChange = 3;        // 游戏功能解锁
    public const int FunctionStateChange = 4;       // 功能开启状态改变
    public const int QuestFinished = 5;             // 功课状态改变
    public const int CanCastUltra = 6;              // 战斗中是否可以施放大绝技
    public const int CanNextFightInPlot = 7;        // 剧情战斗中是否可以挑战战斗
    public const int CanAutoFightInPlot = 8;        // 剧情战斗中是否可以自动挑战战斗
    /// <summary>
    /// OnPassPlot sends PassPlot when the plot was passed before and FirstPassPlot otherwise, with
    /// the plot id as value.
    /// </summary>
    public const int PassPlot = 9;                  // 剧情是否通关
    public const int FirstPassPlot = 10;            // 剧情是否首次通关
    public const int CanSummonHeroNum = 11;         // 有英雄可召唤
    public const int HaveCanUpQualityHero = 12;     // 有可提升品质武将
    public const int HaveCanEquipHero = 13;         // 有装备可以穿戴
    public const int HaveCanUpLvSkillHero = 14;     // 有可提升等阶的英雄
    /// <summary>
    /// Sent for a CastUltra battle event with camp (0 friendly, 1 other), plot id, combat index and
    /// scene position.
    /// </summary>
    public const int FullEnemyEnergy = 15;          // 普通剧情关战斗中，电脑武将大绝技能量充满
    public const int FightTime = 16;                // 战斗领取时间；
    /// <summary>
    /// Used for both sides: the first array value is 0 for the hero count and 1 for the defender
    /// count.
    /// </summary>
    public const int FightLastHeroNum = 17;         // 战斗中电脑英雄数量=1且玩家>1;
    public const int FightEnemyDead = 18;           // 战斗中电脑英雄死亡;
    public const int HaveWayToGet = 19;             // 有本进阶方法
}
