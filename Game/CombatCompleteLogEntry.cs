/// <summary>
/// Combat-end log entry that carries no data: Setup and Release do nothing, and serialization
/// writes only its type byte.
/// </summary>
public class CombatCompleteLogEntry : ALogEntryBase
{
	public override LogEntryType entryType
	{
		get { return LogEntryType.CombatComplete; }
	}

	public override void Setup(object[] logData)
	{
	}

	public override void Release()
	{
	}

	public override void WriteToMessage(MessageBase message)
	{
		message.writeByte((byte)entryType);
	}

	public CombatCompleteLogEntry()
	{
	}
}
