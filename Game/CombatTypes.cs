using UnityEngine;

/// <summary>
/// Raised once the battle is over.
/// </summary>
public delegate void BattleCompleteDele();
/// <summary>
/// 对战阵营类型 基本对战为红蓝两个阵营 PVP PVE均是如此
/// </summary>
public enum CharacterCampType
{
    /// <summary>
    /// 友方阵营
    /// </summary>
    Friendly = 0,
    /// <summary>
    /// 敌对阵营
    /// </summary>
    Enemy = 1,
    /// <summary>
    /// 中立阵营 移除对战计算体系
    /// </summary>
    Neutral = 2,
}
/// <summary>
/// 战斗类型
/// </summary>
public enum BattleType : int
{
    NormalPVE = 0,
    NormalPVP = 1,
    Expedition = 2,
    Guide = 3,
}
/// <summary>
/// 远征关卡奖励状态
/// </summary>
public enum ExpeditionPlotRewardState : byte
{
    CanGetReward = 0,
    GetRewardAlready = 1,
    CannotGetReward = 2,
}
