/// <summary>
/// Signals sent when guide data changes.
/// </summary>
public enum GuideEvt: sbyte
{
    /// <summary>
    /// 状态更新
    /// </summary>
    UpdateState = 0,
    /// <summary>
    /// 数量改变
    /// </summary>
    UpdateCount = 1,
}
