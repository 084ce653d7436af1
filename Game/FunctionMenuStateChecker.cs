/// <summary>
/// True when no main-layer UI is open and, if configured, the function menu's open state matches.
/// </summary>
public class FunctionMenuStateChecker : AGuideEventChecker
{
	private int _isOpenMenu;

	private bool _isActivityRightBtn;

	public FunctionMenuStateChecker(GuideEventType type, int isActivityRightBtn, int isOpenMenu) : base(type)
	{
		this._isActivityRightBtn = (isActivityRightBtn != 0);
		this._isOpenMenu = isOpenMenu;
	}

	public override bool DoCheck(GuideEventType eventType, AGuideEventData param)
	{
		return this.CheckEvent(param);
	}

	public override bool CheckEvent(AGuideEventData param)
	{
		// Starts from the main-layer test, so an open main-layer UI fails the check whatever the
		// menu setting.
		bool flag = !SteinGUIManager.GetInstance().IsHaveUI_HeightMain(SteinUILayer.Main);
		// Values other than 0 or 1 skip the menu test, leaving only the main-UI check.
		if (this._isOpenMenu == 0 || this._isOpenMenu == 1)
		{
			flag &= (this._isOpenMenu == ((!GuideSystem.IsOpened_Menu) ? 0 : 1));
		}
		return flag;
	}
}
