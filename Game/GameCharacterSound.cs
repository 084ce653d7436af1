/// <summary>
/// Index into a hero's heroSoundList.
/// </summary>
public enum GameCharacterSound
{
    Die,
}
