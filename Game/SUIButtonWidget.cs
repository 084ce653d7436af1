/*
 * Wraps the UIButton on a widget's GameObject. The base constructor calls Init, which logs an
 * error and stops if there is no UIButton. Otherwise it registers data.OnBtnClick, with the owner
 * as target, only when no click handler exists yet, and warns otherwise. Release clears every
 * click handler on the button.
 */
using System;
using UnityEngine;

public class SUIButtonWidget : ASteinUIWidgetBase
{
	public UIButton button;

	public SUIButtonWidget(DynamicUIControlData data, WidgetOwner owner):base(data, owner)
	{

	}

	protected override void Init(DynamicUIControlData data, WidgetOwner owner)
	{
		button = data.widget.GetComponent<UIButton>();
		if (button == null)
		{
			Debug.LogError("SUIButton Init Failed !! owner[" +owner.name+ "] widget["+data.widget.name+"]");
			return;
		}
		if (button.onClick.Count <= 0)
		{
			button.onClick.Add(new EventDelegate(owner,data.OnBtnClick));
		}
		else
		{
			Debug.LogWarning("SUIButtonWidget try add second event ["+owner.name+"]["+data.OnBtnClick+"]");
		}
	}

	public override void Release()
	{
		button.onClick.Clear();
	}


}
