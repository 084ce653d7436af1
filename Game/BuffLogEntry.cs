/*
 * Logs a buff applied in battle from the SkillBuffData in logData[1], reading its id, duration and
 * interval only when the message is written.
 */
using UnityEngine;

public class BuffLogEntry : ALogEntryBase
{
    SkillBuffData buffData;

    override public LogEntryType entryType { get { return LogEntryType.Buff; } }

    override public void Setup(object[] logData)
    {
        buffData = logData[1] as SkillBuffData;
    }

    override public void WriteToMessage(MessageBase message)
    {
        message.writeByte((byte)entryType);

        message.writeInt(id);
        // Seconds become whole milliseconds, truncated: a duration of 1.5 writes 1500, and 0.0015
        // writes 1.
        message.writeInt((int)(lastTime * 1000));
        message.writeInt((int)(intervalTime * 1000));
    }

    override public void Release()
    {
    }

    public int id
    {
        get
        {
            return buffData.id;
        }
    }

    public float lastTime
    {
        get
        {
            return buffData.duration;
        }
    }

    public float intervalTime
    {
        get
        {
            return buffData.interval;
        }
    }
}
