/// <summary>
/// One row per team level, keyed by level.
/// </summary>
public class CombatTeamLevelData : IClientData
{
    public int key { get; set; }

    /// <summary>
    /// 战队等级
    /// </summary>
    public int level;
    /// <summary>
    /// 等级所需经验
    /// </summary>
    public int maxExp;
    /// <summary>
    /// 体力上限
    /// </summary>
    public int maxEnergy;
    /// <summary>
    /// 体力恢复速度
    /// </summary>
    public int recoverEnergy;

    public int heroMaxLevel;
    public int heroMaxExp;

    /// <summary>
    /// 竞技场血量提升
    /// </summary>
    public float hpAddition;
    /// <summary>
    /// 竞技场打断成功率提升
    /// </summary>
    public float interruptPercent;
    /// <summary>
    /// 回复幅度增加
    /// </summary>
    public float healAddition;

}
