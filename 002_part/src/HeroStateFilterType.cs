/// <summary>
/// Hero state flags; a filter is a mask and a hero passes when its flag lies inside it.
/// </summary>
public enum HeroStateFilterType
{
    Summoned = 1,
    CanSummon = 2,
    CanNotSummon = 4,
    /// <summary>
    /// Heroes the player owns and can put in a team.
    /// </summary>
    OnlyFree = Summoned,
    /// <summary>
    /// Heroes the player owns.
    /// </summary>
    Normal = Summoned,
}
