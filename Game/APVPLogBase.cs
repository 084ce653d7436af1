
/// <summary>
/// Abstract PVP log entry: a subclass fills its fields from a message, then executes.
/// </summary>
public abstract class APVPLogBase
{
    public PVPLogType logType;
    public float timeNode;
    public int index;
    public abstract void SetData(MessageBase message);

    public abstract void OnExcute();
}
