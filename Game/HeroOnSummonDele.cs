/// <summary>
/// Handlers receive the role hero that the summon event is about.
/// </summary>
public delegate void HeroOnSummonDele(RoleHero hero);
