/// <summary>
/// Skill-cast entry holding the casting hero and the skill from indexes 1 and 2. Serialization
/// writes the type byte, role id, scene position, skill id, level cast to a short, target type as a
/// byte, cast constraint as an int and the effect id string.
/// </summary>
public class SkillLogEntry : ALogEntryBase
{
	private GameHero source;
	private CharacterSkill skill;

	public override LogEntryType entryType
	{
		get { return LogEntryType.Skill; }
	}

	public override void Setup(object[] logData)
	{
		source = logData[1] as GameHero;
		skill = logData[2] as CharacterSkill;
	}

	public override void WriteToMessage(MessageBase message)
	{
		message.writeByte((byte)entryType);
		message.writeInt(source.owner.RoleId);
		message.writeByte(source.scenePos);
		message.writeInt(skill.id);
		message.writeShort((short)skill.Level);
		message.writeByte((byte)skill.targetParam.targetType);
		message.writeInt((int)skill.SkillData.castConstrain);
		message.writeUTF(skill.SkillData.effectIdStr);
	}

	public override void Release()
	{
	}
}
