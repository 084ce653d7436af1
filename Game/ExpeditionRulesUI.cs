/*
 * Shows fixed rules text in a popup. The one label found during widget assembly receives a
 * language-table string each time the popup opens, and a mask click closes it. Unlike the other
 * expedition popups here, it also overrides UseUIStack to return false.
 */
using UnityEngine;

/// <summary>
/// Popup showing the expedition rules text.
/// </summary>
public class ExpeditionRulesUI : AStein2DUIBase
{
    private UILabel _rulesInfo;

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

    /// <summary>
    /// Opened outside the UI stack and does not hide the screens below it.
    /// </summary>
    public override bool UseUIStack
    {
        get
        {
            return false;
        }
    }

    public override bool HideStack
    {
        get
        {
            return false;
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
                // Every label is taken as the rules label. If there are several, the last one
                // assembled wins.
                _rulesInfo = lableWidget.lable;
                break;
        }
    }

    protected override void InitUI()
    {
    }

    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        // The rules text comes from language entry 35000.
        var rulesStr = ManualLangCommon.GetString(35000);
        _rulesInfo.text = rulesStr;
    }

    public override void OnClose(object param)
    {
        base.OnClose(param);
    }

    private void OnMaskClick()
    {
        // Closes with no param, whatever was passed to OnOpen.
        Close();
    }
}
