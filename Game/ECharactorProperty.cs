/// <summary>
/// Slots of GameHeroProperty.
/// </summary>
public enum ECharactorProperty
{
    MaxHP = 3,
}
