/*
 * Checks the popup stack and the function-menu open state against configured values, ignoring the
 * event data.
 */
using System;

public class EnterFunctionMenuGuideEventChecker : AGuideEventChecker
{
	private int _isOpenMenu;

	private int _popupStatckCheckType;

	public EnterFunctionMenuGuideEventChecker(GuideEventType type, int subCheckType, int isOpenMenu) : base(type)
	{
		this._popupStatckCheckType = subCheckType;
		this._isOpenMenu = isOpenMenu;
	}

	public override bool DoCheck(GuideEventType eventType, AGuideEventData param)
	{
		return this.CheckEvent(param);
	}

	public override bool CheckEvent(AGuideEventData param)
	{
		// Starts true and ANDs in each configured test: sub type 0 needs at least one popup open,
		// 1 needs none, and any other value skips the popup test.
		bool flag = true;
		int popupStatckCheckType = this._popupStatckCheckType;
		if (popupStatckCheckType != 0)
		{
			if (popupStatckCheckType == 1)
			{
				flag &= (PopupUIStack.GetInstance().Count <= 0);
			}
		}
		else
		{
			flag &= (PopupUIStack.GetInstance().Count > 0);
		}
		// Only 0 or 1 is compared with the menu-open flag; any other value leaves the menu state
		// unchecked.
		if (this._isOpenMenu == 0 || this._isOpenMenu == 1)
		{
			flag &= (this._isOpenMenu == ((!GuideSystem.IsOpened_Menu) ? 0 : 1));
		}
		return flag;
	}
}
