/*
 * Shows a coin count in a third-layer popup. The only label assembled gets its text in OnOpen from
 * an int param, and a mask click closes the popup. ExpeditionRewardItem opens it with the amount
 * of a stage's second reward entry.
 */
using UnityEngine;

/// <summary>
/// Popup showing a coin amount passed in as an int.
/// </summary>
public class ExpeditionRewardUI : AStein2DUIBase
{
    private UILabel _coinNumber;

    private ExpeditionModule expeditionModule
    {
        get
        {
            return _module as ExpeditionModule;
        }
    }

    public override SteinUILayer ownerLayer
    {
        get
        {
            return SteinUILayer.ThirdPopup;
        }
    }

    public override float Thickness
    {
        get
        {
            return 10;
        }
    }

    protected override void ManualAssembleUI()
    {
    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType,
            ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                var lableWidget = widget as SUILableWidget;
                // Any label is taken as the coin label. If there are several, the last one
                // assembled wins.
                _coinNumber = lableWidget.lable;
                break;
        }
    }

    protected override void InitUI()
    {
    }

    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        // The param must be a boxed int, or the cast throws.
        var coinNumber = (int)param;
        _coinNumber.text = coinNumber.ToString();
    }

    public override void OnClose(object param)
    {
        base.OnClose(param);
    }

    private void OnMaskClick()
    {
        // Closing does not depend on the shown amount.
        Close();
    }
}
