/// <summary>
/// Steps of a shift (a forced move of a character), in the order they happen.
/// </summary>
public enum ShiftSkillEventType
{
    PrePlayShift = 0,
    PlayShift = 1,
    ShiftComplete = 2,
}
