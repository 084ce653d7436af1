using UnityEngine;

/// <summary>
/// 任务自身功能类型
/// </summary>
public enum GoalsLogicType :sbyte
{
    None = -1,
    CAVE_TIME_EXP = 0,
    CAVE_TIME_COIN = 1,
    TRIAL_MO_MIAN = 2,
    TRIAL_WULI_MIAN = 3,
    TRIAL_FEMAL = 4,
    BODY_PWOER = 5,
    DROPRATE = 6,
    RECEIVE_QUEST = 7,
}
/// <summary>
/// 任务事件
/// </summary>
public enum GoalsEvt : int
{
    Init = 0,
    Add = 1,
    Remove = 2,
    Update = 3,
    HaveCanRewardStateChange = 4,
    Clear = 5,
}
/// <summary>
/// 任务状态
/// </summary>
public enum GoalsState : sbyte
{
    /// <summary>
    /// 未解锁
    /// </summary>
    Lock = -1,
    /// <summary>
    /// 已解锁处于活动状态 只有此状态才可以完成接受奖励
    /// </summary>
    Accept = 0,
    /// <summary>
    /// 已经解锁但是还不会轮播
    /// </summary>
    Finished = 1,
    /// <summary>
    /// 任务结束
    /// </summary>
    Submit = 2,
}
/// <summary>
/// 目标类型
/// </summary>
public enum GoalsType : sbyte
{
    /// <summary>
    /// 活动
    /// </summary>
    Activity = 0,
    /// <summary>
    /// 每日任务
    /// </summary>
    DailyQuest = 1,
    /// <summary>
    /// 任务
    /// </summary>
    Quest = 2,
}
/// <summary>
/// 条件类型
/// </summary>
public enum ConditionType : int
{
    COMPLETE_PLOT = 0,
    QUALITY_UP_NUM = 1,
    REACH_LEVEL = 2,
    STAR_UP_NUM = 3,
    SUMMON_HERO_NUM = 4,
}
