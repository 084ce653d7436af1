/*
 * Defines battle log entries that Setup fills from an object array and WriteToMessage serializes.
 */
using UnityEngine;

abstract public class ALogEntryBase
{
    protected float timeStamp;

    abstract public LogEntryType entryType { get; }

    abstract public void Setup(object[] logData);
    abstract public void WriteToMessage(MessageBase message);

    abstract public void Release();
}
