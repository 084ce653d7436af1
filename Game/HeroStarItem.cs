/*
 * List item that shows one star as a toggle, switched on by a true bool or by an int greater than
 * zero.
 */
using UnityEngine;

public class HeroStarItem : ASUIItemBase
{
    /// <summary>
    /// Needs the toggle captured by OnAutoWidgetAssebled first; null content and any other content
    /// type leave the toggle unchanged.
    /// </summary>
    public override void SetContentImpl(object content)
    {
        if (content == null)
        {
            return;
        }
        if (content is bool)
        {
            toggle.value = (bool)content;
        }else if(content is int)
        {
            toggle.value = ((int)content > 0);
        }
    }

    #region init UIWidget

    private UIToggle toggle;

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Toggle:
                SUIToggleWidget toggleWidget = widget as SUIToggleWidget;
                {
                    toggle = toggleWidget.toggle;
                }
                break;
        }
    }
    #endregion


}
