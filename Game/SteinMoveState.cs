/// <summary>
/// State of a move controller: idle, turning to the target, then moving.
/// </summary>
public enum SteinMoveState
{
    Idle = 0,
    FacingDir = 1,
    Moving = 2,
}
