/// <summary>
/// Polls the game function manager: true when the configured function exists and is in the
/// configured state right now. Unlike the state-change checker, it does not look at the event.
/// </summary>
public class GameFunctionStateChecker : AGuideEventChecker
{
	protected GameFunctionType _functionType;

	protected GameFunctionState _functionState;

	public GameFunctionStateChecker(GuideEventType type, GameFunctionType functionType, GameFunctionState funcState) : base(type)
	{
		this._functionType = functionType;
		this._functionState = funcState;
	}

	public override bool DoCheck(GuideEventType eventType, AGuideEventData param)
	{
		return this.CheckEvent(param);
	}

	public override bool CheckEvent(AGuideEventData param)
	{
		GameFunction function = GameFunctionManager.GetInstance().GetFunction(this._functionType);
		return function != null && function.State == this._functionState;
	}
}
