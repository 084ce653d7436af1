/// <summary>
/// Handlers receive what changed on a hero, with its old and new values.
/// </summary>
public delegate void HeroBasePropertyUpdateDele(HeroBasePropertyUpdateType type, int oldValue, int newValue);
