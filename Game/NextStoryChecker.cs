/// <summary>
/// True when the current guide's step index equals the configured index.
/// </summary>
public class NextStoryChecker : AGuideEventChecker
{
	private int _storyIndex;

	public NextStoryChecker(GuideEventType type, int index, int plotId) : base(type)
	{
		this._storyIndex = index;
	}

	public override bool CheckEvent(AGuideEventData param)
	{
		// Reads CurGuide directly, so a current guide is expected to exist when this runs.
		return GuideSystem.GetInstance().CurGuide.CurStepIndex == this._storyIndex;
	}

	public override bool DoCheck(GuideEventType eventType, AGuideEventData param)
	{
		return this.CheckEvent(param);
	}
}
