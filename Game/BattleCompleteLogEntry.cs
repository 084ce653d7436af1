/*
 * Marks the end of a battle in the log; it carries no data, so only the type byte is written.
 */
using UnityEngine;

public class BattleCompleteLogEntry : ALogEntryBase
{
    override public LogEntryType entryType { get { return LogEntryType.BattleComplete; } }

    override public void Setup(object[] logData)
    {
    }

    override public void Release()
    {
    }

    override public void WriteToMessage(MessageBase message)
    {
        message.writeByte((byte)entryType);
    }
}
