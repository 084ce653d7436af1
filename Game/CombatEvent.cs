using UnityEngine;

/// <summary>
/// 战斗事件委托
/// </summary>
public delegate void BattleStateChangeDele(BattleState state);
/// <summary>
/// num and count report load progress for one resource node type.
/// </summary>
public delegate void BattleResUpdateDelegate(BattleResNode type, int num, int count);
public delegate void EffectEventDelegate(EffectViewEventType eventType, GameEffectBase effect);

/// <summary>
/// 战斗状态
/// </summary>
public enum BattleState : int
{
    ChallengerWin = 0,
    DefenderWin = 1,
    BattleWin = 2,
    BattleLost = 3,
    Processing = 4,
}

public enum BattleGuideEvtType : int
{
    /// <summary>
    /// 设置外部时间 不刷新技能cd
    /// </summary>
    TimeUpdate = 0,
    /// <summary>
    /// 施放奥义
    /// </summary>
    CastUltra = 1,
    /// <summary>
    /// 修改英雄数量
    /// </summary>
    HeroNumber = 2,
    /// <summary>
    /// 修改对面数量
    /// </summary>
    DefenderNumber = 3,
    /// <summary>
    /// 击杀怪
    /// </summary>
    HeroDeath = 4,
}
/// <summary>
/// param carries data depending on type.
/// </summary>
public delegate void BattleGuideDelegate(BattleGuideEvtType type, PlotData plotData, int combatIndex, object param);

/// <summary>
/// 能量恢复事件
/// </summary>
public enum EnergyRecoveryEvent : int
{
    Attack = 0,
    Kill = 1,
    HitByNormal = 2,
    HitBySkill = 3,
    HitByUltra = 4,
    ReceiveDamage = 5,
    CombatEndRecovery = 6,
    EnergyIncrease = 7,
    EnergyDecrease = 8,
}
