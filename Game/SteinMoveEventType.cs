/// <summary>
/// What a move controller tells its character, in the order a move happens.
/// </summary>
public enum SteinMoveEventType
{
    BeginFacing = 0,
    BeginMove = 1,
    ReachDest = 2,
    Stop = 3,
}
