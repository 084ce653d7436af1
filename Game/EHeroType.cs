/// <summary>
/// HeroData.heroType values.
/// </summary>
public enum EHeroType : byte
{
    Boss = 4,
    /// <summary>
    /// Left out of the battle log.
    /// </summary>
    Ninjia = 5,
}
