/// <summary>
/// Kind of a recorded arena battle event (APVPLogBase.logType).
/// </summary>
public enum PVPLogType
{
}
