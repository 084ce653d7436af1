/// <summary>
/// Kind of a shift; read from the skill effect's third parameter. ShiftManager picks the executor
/// by it.
/// </summary>
public enum ShiftType : byte
{
    FlakCannon = 0,
    FOREWARD = 1,
    BACKWARD = 2,
    Flash = 3,
    Jump = 4,
    Transfer = 5,
    UP = 6,
    PARABOLA = 7,
    ScreamOfPain = 8,
    RoundTrip = 9,
    Replace = 10,
}
