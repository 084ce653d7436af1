/// <summary>
/// 作用位置过滤
/// </summary>
public class EffectCastAreaTypeFilter:EffectCastFilterBase
{
}
