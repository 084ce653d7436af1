/// <summary>
/// 角色状态改变
/// </summary>
public delegate void CharacterActionChangeDele(int action);
/// <summary>
/// 状态触发类型
/// </summary>
public enum CharacterActionTriggerType : int
{
    /// <summary>
    /// 起效期
    /// </summary>
    StartEffect,
    /// <summary>
    /// 发出弹道
    /// </summary>
    CastPoint,
    /// <summary>
    /// 动画结束
    /// </summary>
    ActionComplete,
}
