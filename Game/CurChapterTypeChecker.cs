/// <summary>
/// True when the current chapter type equals the configured value, whatever the event data.
/// </summary>
public class CurChapterTypeChecker : AGuideEventChecker
{
	protected sbyte chapterType;

	public CurChapterTypeChecker(GuideEventType type, int cType) : base(type)
	{
		// The int is narrowed to sbyte, so only values from -128 to 127 keep their meaning; 200
		// would become -56.
		this.chapterType = (sbyte)cType;
	}

	public override bool CheckEvent(AGuideEventData param)
	{
		return (int)this.chapterType == (int)GameChapterManager.GetInstance().CurChapterType;
	}

	public override bool DoCheck(GuideEventType eventType, AGuideEventData param)
	{
		return this.CheckEvent(param);
	}
}
