/// <summary>
/// Placeholder entry of type None: Setup, WriteToMessage and Release do nothing, so it writes no
/// bytes, not even its type.
/// </summary>
public class NoneLogEntry : ALogEntryBase
{
	public override LogEntryType entryType
	{
		get { return LogEntryType.None; }
	}

	public override void Setup(object[] logData)
	{
	}

	public override void WriteToMessage(MessageBase message)
	{
	}

	public override void Release()
	{
	}

	public NoneLogEntry()
	{
	}
}
