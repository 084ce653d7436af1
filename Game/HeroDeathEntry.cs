/// <summary>
/// Death log entry holding two heroes taken from Setup's array at indexes 1 and 2. Serialization
/// writes the type byte, then the target's role id and scene position, and then the source's.
/// </summary>
public class HeroDeathEntry : ALogEntryBase
{
	private GameHero source;
	private GameHero target;

	public override LogEntryType entryType
	{
		get { return LogEntryType.Deadth; }
	}

	public int playerId
	{
		get { return source.owner.RoleId; }
	}

	public byte playerHeroPos
	{
		get { return source.scenePos; }
	}

	public int targetPlayerId
	{
		get { return target.owner.RoleId; }
	}

	public byte targetPlayerPos
	{
		get { return target.scenePos; }
	}

	/// <summary>
	/// Index 0 is not read here; an item that is not a GameHero becomes null through the as cast.
	/// </summary>
	public override void Setup(object[] logData)
	{
		source = logData[1] as GameHero;
		target = logData[2] as GameHero;
	}

	public override void WriteToMessage(MessageBase message)
	{
		message.writeByte((byte)entryType);
		message.writeInt(targetPlayerId);
		message.writeByte(targetPlayerPos);
		message.writeInt(playerId);
		message.writeByte(playerHeroPos);
	}

	public override void Release()
	{
	}

	public HeroDeathEntry()
	{
	}
}
