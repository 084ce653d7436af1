/// <summary>
/// What changed on a hero in GameHero.basePropertyUpdateEvt.
/// </summary>
public enum HeroBasePropertyUpdateType
{
    Level,
    FightPower,
    PropertyChange,
}
