/// <summary>
/// Matches a UI guide event from the configured module and UI index; any other kind of event data
/// fails. It keeps the base DoCheck, which forwards to CheckEvent.
/// </summary>
public class UIEventChecker : AGuideEventChecker
{
	public SteinModuleId _targetModule;

	public int _targetId;

	public UIEventChecker(GuideEventType type, SteinModuleId module, int uiIndex) : base(type)
	{
		this._targetModule = module;
		this._targetId = uiIndex;
	}

	public override bool CheckEvent(AGuideEventData param)
	{
		UIGuideEventData uIGuideEventData = param as UIGuideEventData;
		return uIGuideEventData != null && uIGuideEventData.uiModule == this._targetModule && uIGuideEventData.targetId == this._targetId;
	}
}
