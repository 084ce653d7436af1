/*
 * List item that sets a UISwitch from bool content or from nonzero int content. The switch is
 * taken from the sprite widget found during assembly.
 */
using UnityEngine;

public class ListItem_UISwitch : ASUIItemBase
{
    private UISwitch uiSwitch;
	public override void SetContentImpl(object content)
	{
		if ( content is bool )
		{
            if (uiSwitch != null)
            {
                uiSwitch.value = (bool)content;
            }
		}
		else if ( content is int )
		{            
			uiSwitch.value = ((int)content) != 0;
		}
	}

	public override	void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
	{
		base.OnAutoWidgetAssebled(widgetType, widget);
		switch ( widgetType )
		{
			case DynamicUIControlData.WidgetType.Sprite:

				SUISpriteWidget sw = widget as SUISpriteWidget;
				var sprite = sw.sprite;
                // The switch is taken from the sprite's GameObject, so it is null when that object
                // has no UISwitch.
                uiSwitch = sprite.gameObject.GetComponent<UISwitch>();

				break;
		}
	}
}
