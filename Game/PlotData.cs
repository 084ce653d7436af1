using UnityEngine;

/// <summary>
/// Story stage; the monster, drops and unlock rules come from the plot table.
/// </summary>
public class PlotData : SimpleBattleData
{
    public int plotId;
    //剧情所属章节
    public int chapterId;
    /// <summary>
    /// Separate from plotType, which holds the byte form of the minion or boss kind.
    /// </summary>
    public bool isLoopPlot;
    public bool isBosssPlot;
   
    /// <summary>
    /// PlotType 剧情类型 小怪0/BOSS1
    /// </summary>
    public byte plotType;

    public string PlotName;
    /// <summary>
    /// 消耗体力
    /// </summary>
    public int energyCost;
    /// <summary>
    /// Entry cost, read separately from energyCost.
    /// </summary>
    public int joinEnergyCost;
    /// <summary>
    /// 剧情点Icon资源ID
    /// </summary>
    public int iconResId;

    /// <summary>
    /// 怪物ID
    /// </summary>
    public int monsterId;

    public int[] dropItemIds;

    /// <summary>
    /// 前置剧情点
    /// </summary>
    public int prePlotId;

    /// <summary>
    /// 后置剧情点
    /// </summary>
    public int nextPlotId;
    /// <summary>
    /// 解锁等级
    /// </summary>
    public int joinLevel;

    /// <summary>
    /// 需要通过的关卡
    /// </summary>
    public int needPassPlotId;

    public string plotDesc;
    /// <summary>
    /// 通过剧情点获取的诺纳值
    /// </summary>
    public int blessValue;

    /// <summary>
    /// 可挑战的次数
    /// </summary>
    public int maxJoinTimes;
    /// <summary>
    /// 战胜后获得的经验
    /// </summary>
    public int heroExp;
    /// <summary>
    /// 体力消耗
    /// </summary>
    public int consumePower;
    /// <summary>
    /// 体力消耗
    /// </summary>
    public int joinConsumePower;

    /// <summary>
    /// 战中场景背景音乐
    /// </summary>
    public int bgmResId;
}
