/*
 * Two-button confirmation view opened by AlertHelper.ShowAlert with an AlertData.
 * OnAutoWidgetAssebled keeps the content label and both button-name labels by name. OnOpen fills
 * them and copies the payload and the three callbacks into fields. Each response method closes the
 * view and then calls its callback with that payload.
 */
using System.Text;

using UnityEngine;

public class NeedResponseAlertUI : AStein2DUIBase
{
    /// <summary>
    /// Replaced on every OnOpen by the AlertData values. Any of them may be null, and the response
    /// methods check before calling.
    /// </summary>
    public AlertDelegate OnOkHandler;
    public AlertDelegate OnCancelHandler;
    public AlertDelegate OnMaskHandler;

    private object _data;

    private UIButton _okBtn;
    private UIButton _cancelBtn;

    private UILabel _alert;
    private UILabel _btnName_ok;
    private UILabel _btnName_cancel;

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
                    case "Label_cancel":
                        _btnName_cancel = lableWidget.lable;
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
        base.OnOpen(param);
        AlertData alertData = param as AlertData;
        // Without an AlertData it returns after the base open, so labels, payload and handlers
        // keep whatever the previous open set.
        if (alertData == null)
        {
            return;
        }
        // A null or empty name falls back to language string 208 for OK and 209 for cancel.
        if (!string.IsNullOrEmpty(alertData.BtnName_Ok))
        {
            _btnName_ok.text = alertData.BtnName_Ok;
        }
        else
        {
            _btnName_ok.text = ManualLangCommon.GetString(208);
        }

        if (!string.IsNullOrEmpty(alertData.BtnName_Cancel))
        {
            _btnName_cancel.text = alertData.BtnName_Cancel;
        }
        else
        {
            _btnName_cancel.text = ManualLangCommon.GetString(209);
        }

        _alert.text = alertData.AlertContent;
        _data = alertData.Data;
        OnOkHandler = alertData.OnOkHandler;
        OnCancelHandler = alertData.OnCancelHandler;
        OnMaskHandler = alertData.OnMaskHandler;
    }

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
        Close(null);
        if (OnCancelHandler != null)
        {
            OnCancelHandler(_data);
        }
    }

    /// <summary>
    /// This is the cancel callback unless the caller supplied a mask handler, as set in
    /// AlertHelper.ShowAlert.
    /// </summary>
    private void OnPressedMask()
    {
        Close(null);
        if (OnMaskHandler != null)
        {
            OnMaskHandler(_data);
        }
    }
}
