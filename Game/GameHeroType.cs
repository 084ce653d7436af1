/// <summary>
/// HeroData.heroType values compared as numbers.
/// </summary>
public class GameHeroType
{
    /// <summary>
    /// Left out of the battle log.
    /// </summary>
    public const int Destroy = 5;
}
