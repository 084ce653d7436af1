/*
 * Draws one plot node on the expedition map from an ExpeditionPlotView, placing it and graying its
 * icon unless ExpeditionDataManager marks the plot as passed or it is the current plot.
 */
using UnityEngine;

public class ExpeditionPlotItem : ASUIItemBase
{
    private UIIcon _plotIcon;
    public ExpeditionPlotView plotView;

    public ExpeditionPlotItem()
    {

    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType,
                                              ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Sprite:
                var spriteWidget = widget as SUISpriteWidget;
                _plotIcon = spriteWidget.sprite.GetComponent<UIIcon>();
                break;
        }
    }

    public override void SetContentImpl(object content)
    {
        if (content == null)
        {
            return;
        }

        plotView = content as ExpeditionPlotView;
        if (plotView == null)
        {
            return;
        }
        _plotIcon.IconID = plotView.IconId;
        transform.localPosition = plotView.pos;
        var plotData = ExpeditionDataManager.GetInstance().GetPlotData(plotView.index);
        var iconSprite = _plotIcon.GetComponent<UISprite>();
        // For example, a plot not yet passed but equal to currentPlot is shown in color, while an
        // unpassed later plot is grayed.
        if (plotData.isPass || plotData.index == ExpeditionDataManager.GetInstance().currentPlot)
        {
            ColorUtils.GraySprite(iconSprite, false);
        }
        else
        {
            ColorUtils.GraySprite(iconSprite, true);
        }
    }

    private void ShowPlotDetail()
    {
        var plotData = ExpeditionDataManager.GetInstance().GetPlotData(plotView.index);
        // Together these reduce to passed or current, the same test that decides graying, so item
        // event 0 fires only for nodes shown in color.
        var result = !plotData.isPass && plotData.index == ExpeditionDataManager.GetInstance().currentPlot;
        result |= plotData.isPass;
        if (result)
        {
            InvokeItemEvent(0);
        }
    }

    public void SetArrowPos(Transform target)
    {
        var plotSprite = _plotIcon.GetComponent<UISprite>();
        // The target is reparented beside the icon and placed above it by the sprite height plus
        // 10: an icon at (100, 50) with height 80 puts it at (100, 140).
        var pos = plotSprite.transform.localPosition + new Vector3(0, plotSprite.height + 10, 0);
        target.parent = plotSprite.transform.parent;
        target.localPosition = pos;
    }
}
