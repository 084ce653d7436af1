/// <summary>
/// Damage entry for one hero: Setup takes the target at index 1 and a boxed int damage at index 2;
/// serialization writes the type byte, role id, scene position and damage.
/// </summary>
public class SkillDamageLogEntry : ALogEntryBase
{
	private GameHero target;
	public int damage;

	public override LogEntryType entryType
	{
		get { return LogEntryType.Damage; }
	}

	public override void Setup(object[] logData)
	{
		target = logData[1] as GameHero;
		damage = (int)logData[2];
	}

	public override void WriteToMessage(MessageBase message)
	{
		message.writeByte((byte)entryType);
		message.writeInt(target.owner.RoleId);
		message.writeByte(target.scenePos);
		message.writeInt(damage);
	}

	public override void Release()
	{
	}
}
