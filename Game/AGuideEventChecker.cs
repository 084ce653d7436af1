/// <summary>
/// Base class for guide conditions: subclasses implement CheckEvent, and DoCheck forwards to it
/// unless a subclass overrides it.
/// </summary>
public abstract class AGuideEventChecker
{
	public GuideEventType checkerType;

	public AGuideEventChecker(GuideEventType type)
	{
		this.checkerType = type;
	}

	public virtual bool DoCheck(GuideEventType eventType, AGuideEventData param)
	{
		return this.CheckEvent(param);
	}

	public abstract bool CheckEvent(AGuideEventData param);
}
