/*
 * List item that drives a toggle and the UIToggledSwitch on the same GameObject. Both are picked
 * up when the toggle widget is assembled.
 */
using UnityEngine;

[RequireComponent(typeof(UIToggledSwitch))]
[RequireComponent(typeof(UIToggle))]
public class ListItem_Toggle : ASUIItemBase
{
	private UIToggle _toggle;
	private UIToggledSwitch toggleSwitch;

	public UIToggle toggle
	{
		get
		{
			return _toggle;
		}
	}
	/// <summary>
	/// A bool sets both, skipping any that is missing; an int sets both to true when nonzero, e.g.
	/// 0 gives false.
	/// </summary>
	public override	void SetContentImpl(object content)
	{
		if ( content is bool )
		{
			if ( toggle != null )
			{
				toggle.value = (bool) content;
			}

			if ( toggleSwitch != null )
			{
				toggleSwitch.Toggle((bool) content);
			}

		}
		else if ( content is int )
		{
			toggle.value = ((int)content) != 0;
			toggleSwitch.Toggle(((int)content) != 0);
		}
	}

	public override	void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
	{
		base.OnAutoWidgetAssebled(widgetType, widget);
		switch ( widgetType )
		{
			case DynamicUIControlData.WidgetType.Toggle:

				SUIToggleWidget sw = widget as SUIToggleWidget;
				_toggle = sw.toggle;

				toggleSwitch = _toggle.gameObject.GetComponent<UIToggledSwitch>();

				break;
		}
	}
}
