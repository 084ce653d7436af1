/// <summary>
/// Timed alert with no content widgets and silent open and close (both sounds -1). OnOpen reads
/// lastTime from its AlertData parameter and starts the SteinTimer made in InitUI, and the TimeUp
/// event closes the view. AlertHelper.ShowHackAlert supplies that data, with a default lastTime of
/// 2.
/// </summary>
public class HackAlertUI : AStein2DUIBase
{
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

        AlertData alertData = param as AlertData;
        _timer.StartTimer(alertData.lastTime);

    }
    public override void OnClose(object param)
    {
        base.OnClose(param);
    }
}
