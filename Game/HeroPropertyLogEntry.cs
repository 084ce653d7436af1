/// <summary>
/// Snapshot of one hero's properties: Setup copies 25 values at that moment, and serialization
/// writes the type, owner role id, scene position, the count 25 and each value as a float.
/// </summary>
public class HeroPropertyLogEntry : ALogEntryBase
{
	public GameHero hero;
	private float[] propertyArr;

	public override LogEntryType entryType
	{
		get { return LogEntryType.Property; }
	}

	public override void Setup(object[] logData)
	{
		hero = logData[1] as GameHero;
		// Values are copied into a new array, so later property changes do not alter this entry.
		propertyArr = new float[25];

		for (int i = 0; i < 25; ++i)
		{
			propertyArr[i] = hero.heroProperty.GetPropertyValue(i);
		}
	}

	public override void WriteToMessage(MessageBase message)
	{
		message.writeByte((byte)entryType);
		message.writeInt(hero.owner.RoleId);
		message.writeByte(hero.scenePos);

		message.writeByte(25);

		foreach (float value in propertyArr)
		{
			message.writeFloat(value);
		}
	}

	public override void Release()
	{
	}
}
