using UnityEngine;
/// <summary>
/// 战斗引导的状态
/// </summary>
public enum GuideState : sbyte
{
    /// <summary>
    /// 未触发(默认)
    /// </summary>
    Ready = -1,
    /// <summary>
    /// 触发
    /// </summary>
    Triger = 0,
    /// <summary>
    /// 完成（前端已经触发了引导）
    /// </summary>
    Finished = 1,
   
}
