/*
 * Records a property change on a hero: Setup reads the target, property id, change amount and
 * resulting value from logData[1] to logData[4], and WriteToMessage writes the owner's RoleId and
 * the target's scene position before them.
 */
using UnityEngine;

public class ChangePropertyLogEntry : ALogEntryBase
{
    GameHero target;
    byte propertyId;
    float changeValue;
    float value;

    override public LogEntryType entryType { get { return LogEntryType.PropertyChange; } }



    public int targetPlayerId
    {
        get
        {
            return target.owner.RoleId;
        }
    }

    public byte targetPlayerPos
    {
        get
        {
            return target.scenePos;
        }
    }

    override public void Setup(object[] logData)
    {
        target = logData[1] as GameHero;
        // Each unboxing needs the exact boxed type: logData[2] must be a byte and logData[3] and
        // logData[4] floats, or the cast throws InvalidCastException.
        propertyId = (byte)logData[2];
        changeValue = (float)logData[3];
        value = (float)logData[4];
    }

    override public void WriteToMessage(MessageBase message)
    {
        message.writeByte((byte)entryType);

        message.writeInt(targetPlayerId);
        message.writeByte(targetPlayerPos);

        message.writeByte(propertyId);
        message.writeFloat(changeValue);
        message.writeFloat(value);
    }

    override public void Release()
    {
    }
}
