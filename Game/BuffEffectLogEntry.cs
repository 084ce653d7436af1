/*
 * Logs a buff effect: Setup keeps the ABuffEffectData from logData[1], and WriteToMessage writes
 * the type byte, then lets that object append its own fields.
 */
using UnityEngine;

public class BuffEffectLogEntry : ALogEntryBase
{
    ABuffEffectData buffEffectData;

    override public LogEntryType entryType { get { return LogEntryType.BuffEffect; } }

    override public void Setup(object[] logData)
    {
        buffEffectData = logData[1] as ABuffEffectData;
    }

    override public void WriteToMessage(MessageBase message)
    {
        message.writeByte((byte)entryType);

        buffEffectData.SetBuffEffectDataLog(message);       
    }

    override public void Release()
    {
    }
}
