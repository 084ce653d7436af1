/// <summary>
/// Checks whether the guide system's team-init flag matches an expected boolean.
/// </summary>
public class SelectTeamerChecker : AGuideEventChecker
{
	public const int SubCheckType_IsTeamInitOk = 0;

	protected int _subCheckType;

	protected bool _isOk;

	public SelectTeamerChecker(GuideEventType type, int subType, int param) : base(type)
	{
		this._subCheckType = subType;
		// Any nonzero param expects the flag to be true.
		this._isOk = (param != 0);
	}

	public override bool DoCheck(GuideEventType eventType, AGuideEventData param)
	{
		return this.CheckEvent(param);
	}

	public override bool CheckEvent(AGuideEventData param)
	{
		bool result = false;
		// Only sub type 0 is handled; any other sub type returns false.
		if (this._subCheckType == 0)
		{
			result = (GuideSystem.GetInstance().IsTeamInitOk == this._isOk);
		}
		return result;
	}
}
