/// <summary>
/// Damage entry for a randomized hit: Setup reads source, target, skill, damage, random number and
/// effect data from array indexes 1 to 6. Serialization writes the type byte, each hero's role id
/// and scene position, the skill id, effect id, damage and random number, in that order.
/// </summary>
public class RandomDamageLogEntry : ALogEntryBase
{
	private GameHero source;
	private GameHero target;
	private CharacterSkill skill;
	private ASkillEffectDataBase effectData;
	private int damage;

	private int randomNumber;

	public override LogEntryType entryType
	{
		get { return LogEntryType.RandomDamage; }
	}

	public override void Setup(object[] logData)
	{
		source = logData[1] as GameHero;
		target = logData[2] as GameHero;
		skill = logData[3] as CharacterSkill;
		damage = (int)logData[4];
		randomNumber = (int)logData[5];
		effectData = logData[6] as ASkillEffectDataBase;
	}

	public override void WriteToMessage(MessageBase message)
	{
		message.writeByte((byte)entryType);
		message.writeInt(source.owner.RoleId);
		message.writeByte(source.scenePos);
		message.writeInt(target.owner.RoleId);
		message.writeByte(target.scenePos);
		message.writeInt(skill.id);
		message.writeInt(effectData.effectId);
		message.writeInt(damage);
		message.writeInt(randomNumber);
	}

	public override void Release()
	{
	}
}
