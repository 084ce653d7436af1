/// <summary>
/// True while the module manager reports no opening UI for the configured module and index; the
/// event data is ignored.
/// </summary>
public class UIIsCloseingChecker : AGuideEventChecker
{
	public SteinModuleId _targetModule;

	public int _targetId;

	public UIIsCloseingChecker(GuideEventType type, SteinModuleId module, int uiIndex) : base(type)
	{
		this._targetModule = module;
		this._targetId = uiIndex;
	}

	public override bool CheckEvent(AGuideEventData param)
	{
		return SteinModuleManager.GetInstance().GetOpeningUI(this._targetModule, this._targetId) == null;
	}
}
