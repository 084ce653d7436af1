using UnityEngine;

/// <summary>
/// 战斗行为类型
/// </summary>
public enum CharacterAIType : int
{
    /// <summary>
    /// 出生时，待机
    /// </summary>
    Idle,
    /// <summary>
    /// 逃离寻找目标
    /// </summary>
    Move,
    /// <summary>
    /// 不移动可以直接攻击
    /// </summary>
    AttackTo,
    /// <summary>
    /// 朝向目标
    /// </summary>
    AttackTarget,
    /// <summary>
    /// 死亡
    /// </summary>
    Dead,
}
