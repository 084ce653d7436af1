/*
 * Timed text toast: the label shows the AlertData text, the bg sprite is resized around it, and a
 * SteinTimer closes the view after lastTime. Open and close sounds are disabled.
 */
using UnityEngine;

public class TextAlertUI : AStein2DUIBase
{
    private UILabel _contents;

    private SteinTimer _timer;


    public override float Thickness { get { return 10.0f; } }

    public override SteinUILayer ownerLayer { get { return SteinUILayer.FrontAlert; } }

     protected override int OpenSound
    {
         get { return -1; }
    }

    protected override int CloseSound
    {
         get { return -1; }
    }

    protected override void ManualAssembleUI()
    {
    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        SUILableWidget lableWidget;
        switch (widgetType)
        {
            // Every label widget is stored in _contents, so with several labels the last one
            // assembled is used.
            case DynamicUIControlData.WidgetType.Lable:
                lableWidget = widget as SUILableWidget;
                _contents = lableWidget.lable;
                break;
        }
    }

    protected override void InitUI()
    {
        _timer = new SteinTimer();
        _timer.OnSteinTimerEvent += HandleOnSteinTimerEvent;
    }
    void HandleOnSteinTimerEvent(SteinTimerEvent eventType, float[] paramArray)
    {
        if (SteinTimerEvent.TimeUp == eventType)
        {
            Close(null);
        }
    }

    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        AlertData data = param as AlertData;
        _contents.text = data.AlertContent;
        GameObject bgObj = GetGameObjectInChildren("bg");
        UISprite bg = bgObj.GetComponent<UISprite>();
        // The background is 20 taller than the label: a label 36 high gives a background 56 high.
        bg.height = _contents.height + 20;
        _timer.StartTimer(data.lastTime);
    }

    public override void OnClose(object param)
    {
        base.OnClose(param);
    }
}
