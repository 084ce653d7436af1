/*
 * Shared serialization for skill result log entries: subclasses supply caster, target, skill and
 * buff identifiers as properties, and WriteToMessage writes them in a fixed order after the
 * entry-type byte.
 */
using UnityEngine;

abstract public class ASkillResultLogEntry : ALogEntryBase
{
    abstract public SkillResultLogType skillResultType { get; }


    //Caster
    abstract public int playerId { get; }
    abstract public byte playerHeroPos { get; }
    //Target
    abstract public int targetPlayerId { get; }
    abstract public byte targetPlayerPos { get; }

    //Skill
    abstract public int skillId { get; }
    abstract public int skillEffectId { get; }

    //Buff
    abstract public int buffId { get; }
    abstract public int buffEffectId { get; }

    public override void WriteToMessage(MessageBase message)
    {
        // A reader must take the fields in exactly this order: type byte, caster int and byte,
        // target int and byte, then four ints for skill, skill effect, buff and buff effect.
        message.writeByte((byte)entryType);

        message.writeInt(playerId);
        message.writeByte(playerHeroPos);

        message.writeInt(targetPlayerId);
        message.writeByte(targetPlayerPos);

        message.writeInt(skillId);
        message.writeInt(skillEffectId);

        message.writeInt(buffId);
        message.writeInt(buffEffectId);
    }
}
