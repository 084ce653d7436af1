/// <summary>
/// Sweep kind sent with a sweep request: one run, or several at once.
/// </summary>
public enum SweepType : byte
{
    NormalSweep = 0,
    CombinedSweep = 1,
}
