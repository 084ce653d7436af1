/// <summary>
/// Position flags; a filter is a mask and a hero passes when its flag lies inside it.
/// </summary>
public enum HeroPostionFilterType
{
    Front = 1,
    Middle = 2,
    Behind = 4,
    All = Front | Middle | Behind,
    /// <summary>
    /// Every position a team can hold.
    /// </summary>
    Team = Front | Middle | Behind,
}
