/// <summary>
/// Passes on a game-function state change event that names the configured function and state,
/// provided the manager still reports that state for the function.
/// </summary>
public class GameFunctionStateChangeChecker : AGuideEventChecker
{
	protected GameFunctionType _functionType;

	protected GameFunctionState _functionState;

	public GameFunctionStateChangeChecker(GuideEventType type, GameFunctionType functionType, GameFunctionState funcState) : base(type)
	{
		this._functionType = functionType;
		this._functionState = funcState;
	}

	public override bool DoCheck(GuideEventType eventType, AGuideEventData param)
	{
		// The event type test short-circuits, so CheckEvent runs only for state-change events and
		// can cast their data to the state-change type.
		return eventType == GuideEventType.GameFunctionStateChange && this.CheckEvent(param);
	}

	public override bool CheckEvent(AGuideEventData param)
	{
		GameFunctionStateChangeGuideEventData gameFunctionStateChangeGuideEventData = param as GameFunctionStateChangeGuideEventData;
		// All three must hold: the event's function, the event's state, and the manager's current
		// state.
		return this._functionType == gameFunctionStateChangeGuideEventData.functionType && this._functionState == gameFunctionStateChangeGuideEventData.functionState && GameFunctionManager.GetInstance().GetFunction(this._functionType).State == this._functionState;
	}
}
