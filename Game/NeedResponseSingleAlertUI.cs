/*
 * Single-button variant of the response alert, opened by AlertHelper.ShowSingleBtnAlert and by the
 * reconnect and resend prompts. It captures the content and OK labels by name, then fills them in
 * OnOpen along with the payload and the OK callback. It logs its type on every open.
 */
using System.Text;

using UnityEngine;
public class NeedResponseSingleAlertUI : AStein2DUIBase
{
    public AlertDelegate OnOkHandler;
    
    private object _data;

    private UIButton _okBtn;
    
    private UILabel _alert;
    private UILabel _btnName_ok;

    /// <summary>
    /// The owning module from the base _module field, cast to AlertModule; the as-cast gives null
    /// for any other module type.
    /// </summary>
    private AlertModule Module
    {
        get
        {
            return _module as AlertModule;
        }
    }
    

    public override float Thickness { get { return 10.0f; } }

    public override SteinUILayer ownerLayer { get { return SteinUILayer.FrontAlert; } }

    protected override void ManualAssembleUI()
    {
    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        SUILableWidget lableWidget;
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                lableWidget = widget as SUILableWidget;
                switch (lableWidget.lable.name)
                {
                    case "alert_content":
                        _alert = lableWidget.lable;
                        break;
                    case "Label_ok":
                        _btnName_ok = lableWidget.lable;
                        break;
                    default:
                        break;
                }
                break;
        }
    }

    protected override void InitUI()
    {
    }

    public override void OnOpen(object param)
    {
        UnityEngine.Debug.Log(string.Empty + this.GetType() + "  OnOpen");
        base.OnOpen(param);
        AlertData alertData = param as AlertData;
        // A parameter that is not an AlertData leaves the labels and the callback from the
        // previous open in place.
        if (alertData == null)
        {
            return;
        }
        // Null or empty OK text falls back to language string 208, the same default the two-button
        // view uses.
        if (!string.IsNullOrEmpty(alertData.BtnName_Ok))
        {
            _btnName_ok.text = alertData.BtnName_Ok;
        }
        else
        {
            _btnName_ok.text = ManualLangCommon.GetString(208);
        }

        _alert.text = alertData.AlertContent;
        _data = alertData.Data;
        OnOkHandler = alertData.OnOkHandler;
    }

    /// <summary>
    /// Closes the view, then calls back with the stored payload. For the reconnect and resend
    /// prompts, this callback is what starts the reconnect or resend.
    /// </summary>
    private void OnOk()
    {
        Close(null);
        if (OnOkHandler != null)
        {
            OnOkHandler(_data);
        }
    }

    private void OnCancel()
    {
    }
}
