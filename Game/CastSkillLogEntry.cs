/// <summary>
/// Records that a hero cast a skill: Setup keeps the caster from logData[1] and the skill from
/// logData[2], and WriteToMessage writes the type byte, the RoleId of the caster's owner, the
/// caster's scene position byte and the skill id. The properties read the kept objects at write
/// time, so the message reflects their values then, not at Setup.
/// </summary>
public class CastSkillLogEntry : ALogEntryBase
{
    GameHero caster;
    CharacterSkill castSkill;

    public override void Setup(object[] logData)
    {
        caster = logData[1] as GameHero;
        castSkill = logData[2] as CharacterSkill;
    }

    public override void WriteToMessage(MessageBase message)
    {
        message.writeByte((byte)entryType);

        message.writeInt(playerId);
        message.writeByte(heroPos);

        message.writeInt(skillId);
    }

    public override LogEntryType entryType
    {
        get { return LogEntryType.CastSkill; }
    }

    public override void Release()
    {
    }

    public int playerId
    {
        get
        {
            return caster.owner.RoleId;
        }
    }

    public byte heroPos
    {
        get
        {
            return caster.scenePos;
        }
    }

    public int skillId
    {
        get
        {
            return castSkill.id;
        }
    }
}
