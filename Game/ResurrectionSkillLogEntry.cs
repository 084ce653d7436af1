/// <summary>
/// Resurrection entry naming one hero taken from array index 1; serialization writes the type byte
/// and then that hero's owner role id and scene position, which the target properties expose.
/// </summary>
public class ResurrectionSkillLogEntry : ALogEntryBase
{
	private GameHero source;

	public override LogEntryType entryType
	{
		get { return LogEntryType.Resurrection; }
	}

	public int targetPlayerId
	{
		get { return source.owner.RoleId; }
	}

	public byte targetPlayerPos
	{
		get { return source.scenePos; }
	}

	public override void Setup(object[] logData)
	{
		source = logData[1] as GameHero;
	}

	public override void WriteToMessage(MessageBase message)
	{
		message.writeByte((byte)entryType);
		message.writeInt(targetPlayerId);
		message.writeByte(targetPlayerPos);
	}

	public override void Release()
	{
	}
}
