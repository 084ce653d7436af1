/// <summary>
/// What a battle character tells its combat and the fight screens.
/// </summary>
public enum SteinCharacterEventType
{
    CharacterDeath = 0,
    FeignDeath = 1,
    ResurrectionSuccess = 2,
}
