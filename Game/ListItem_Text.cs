/*
 * List item that writes string content into the label it picked up during assembly; other content
 * is ignored.
 */
using UnityEngine;


[RequireComponent(typeof(UILabel))]
public class ListItem_Text : ASUIItemBase
{

	private UILabel lab;

	public override void SetContentImpl(object content)
	{
		if ( content is string )
		{
			string s = content as string;
			lab.text = s;
		}
	}

	public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
	{
		base.OnAutoWidgetAssebled(widgetType, widget);
		switch ( widgetType )
		{
			case DynamicUIControlData.WidgetType.Lable:

				SUILableWidget sw = widget as SUILableWidget;
				lab = sw.lable;

				break;
		}
	}
}
