/// <summary>
/// A condition whose CheckEvent returns false for every event and every configured value.
/// </summary>
public class GuideCountChecker : AGuideEventChecker
{
	protected int _guideId;

	protected bool _isOk;

	public GuideCountChecker(GuideEventType type, int id, int param) : base(type)
	{
		this._guideId = id;
		// Any nonzero param sets the expected flag to true.
		this._isOk = (param != 0);
	}

	public override bool DoCheck(GuideEventType eventType, AGuideEventData param)
	{
		return this.CheckEvent(param);
	}

	public override bool CheckEvent(AGuideEventData param)
	{
		return false;
	}
}
