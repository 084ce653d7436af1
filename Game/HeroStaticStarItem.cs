/// <summary>
/// Container item with no content handling, only the base widget assembly step.
/// </summary>
public class HeroStaticStarItem : ASUIItemBase
{
	public override void SetContentImpl(object content)
	{
	}

	public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
	{
		base.OnAutoWidgetAssebled(widgetType, widget);
	}
}
