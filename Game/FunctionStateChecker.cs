/// <summary>
/// True once the function with the configured id has reached at least the configured state.
/// </summary>
public class FunctionStateChecker : AGuideEventChecker
{
	protected int _functionId;

	protected sbyte _functionState;

	public FunctionStateChecker(GuideEventType type, int funId, sbyte funcState) : base(type)
	{
		this._functionId = funId;
		this._functionState = funcState;
	}

	public override bool DoCheck(GuideEventType eventType, AGuideEventData param)
	{
		return this.CheckEvent(param);
	}

	public override bool CheckEvent(AGuideEventData param)
	{
		FunctionState functionState = FunctionStateManager.GetInstance().Find(this._functionId);
		// A missing function record fails the check; the comparison is >=, so a current state of 2
		// satisfies a configured 1.
		return functionState != null && functionState.State >= this._functionState;
	}
}
