/// <summary>
/// Hero state flags; a filter is a mask and a hero passes when its flag lies inside it.
/// </summary>
public enum HeroStateFilterType
{
    Summoned = 1,
    CanSummon = 2,
    /// <summary>
    /// Heroes not owned: the hero list's second grid holds those that can be summoned and those that cannot yet
    /// (HeroBaseInfoUI.HandleOnItemEvent starts a summon for a CanSummon hero there).
    /// </summary>
    CanNotSummon = CanSummon | 4,
    /// <summary>
    /// Heroes the player owns and can put in a team.
    /// </summary>
    OnlyFree = Summoned,
    /// <summary>
    /// Heroes the player owns.
    /// </summary>
    Normal = Summoned,
}
