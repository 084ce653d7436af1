/// <summary>
/// Energy entry: Setup takes a hero at index 1 and a boxed int energy at index 2; serialization
/// writes the type byte, role id, scene position and energy.
/// </summary>
public class SkillEnergyLogEntry : ALogEntryBase
{
	private GameHero target;
	private int energy;

	public override LogEntryType entryType
	{
		get { return LogEntryType.EnergyUpdate; }
	}

	public override void Setup(object[] logData)
	{
		target = logData[1] as GameHero;
		energy = (int)logData[2];
	}

	public override void WriteToMessage(MessageBase message)
	{
		message.writeByte((byte)entryType);
		message.writeInt(target.owner.RoleId);
		message.writeByte(target.scenePos);
		message.writeInt(energy);
	}

	public override void Release()
	{
	}
}
