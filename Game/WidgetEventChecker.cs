/// <summary>
/// Matches a widget guide event whose widget type and name both equal the configured ones; any
/// other kind of event data fails.
/// </summary>
public class WidgetEventChecker : AGuideEventChecker
{
	private DynamicUIControlData.WidgetType _wigetType;

	private string _widgetName;

	public WidgetEventChecker(GuideEventType type, DynamicUIControlData.WidgetType widgetType, string widgetName) : base(type)
	{
		this._wigetType = widgetType;
		this._widgetName = widgetName;
	}

	public override bool CheckEvent(AGuideEventData param)
	{
		WidgetGuideEventData widgetGuideEventData = param as WidgetGuideEventData;
		// The name test uses string ==, an ordinal, case-sensitive comparison.
		return widgetGuideEventData != null && widgetGuideEventData.widgetType == this._wigetType && widgetGuideEventData.widgetName == this._widgetName;
	}
}
