/// <summary>
/// Wraps one skill effect taken from array index 1; serialization writes the type byte and then
/// lets that effect append its own fields through SetSkillEffectLog.
/// </summary>
public class SkillEffectLogEntry : ALogEntryBase
{
	private ASkillEffectDataBase skillEffectData;

	public override LogEntryType entryType
	{
		get { return LogEntryType.SkillEffect; }
	}

	public override void Setup(object[] logData)
	{
		skillEffectData = logData[1] as ASkillEffectDataBase;
	}

	public override void WriteToMessage(MessageBase message)
	{
		message.writeByte((byte)entryType);
		skillEffectData.SetSkillEffectLog(message);
	}

	public override void Release()
	{
	}
}
