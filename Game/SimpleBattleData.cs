/// <summary>
/// 战场数据
/// </summary>
public class SimpleBattleData : IClientData
{
    /// <summary>
    /// Holds the battle layout shared by story plots and arena fights.
    /// </summary>
    public int key { get; set; }

    /// <summary>
    /// 对应场景ID
    /// </summary>
    public int sceneId;

    /// <summary>
    /// 战斗区域 【编号】 编号对应battleData.txt----战斗区域ID
    /// </summary>
    public int[] combatZoneArray;

    /// <summary>
    /// 竞技场写死怪物阵容
    /// </summary>
    public int[] monsterIdArray;
}
