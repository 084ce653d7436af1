/// <summary>
/// The addType of GameHeroProperty.UpdateProperty: 0 adds a value, 1 adds a share of the current
/// value, 2 takes a value away.
/// </summary>
public class RolePropertyUpdateType
{
    public const int RealSet = HeroPropertyCommon.PROP_ADD_TYPE_VALUE;
    public const int RatioSet = HeroPropertyCommon.PROP_ADD_TYPE_RATE;
    public const int RealReduce = HeroPropertyCommon.PROP_REDUCE_TYPE_VALUE;
}
