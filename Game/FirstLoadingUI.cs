/*
 * A front-alert loading screen that shows a progress bar and a localized caption. OnOpen resets
 * the bar to 0 and, when the param is an IProgressObject, subscribes to its progress events, which
 * then drive the bar. OnClose unsubscribes and drops that reference. Opening and closing both
 * notify the guide system, so tutorial logic can react to loading starting and ending.
 */
using UnityEngine;

public class FirstLoadingUI : AStein2DUIBase
{
    private IProgressObject loadingObj;
    private UIProgressBar progressbar;
    private UILabel loadingTextLable;

    private MainMenuModule Module
    {
        get { return _module as MainMenuModule; }
    }

    public override float Thickness
    {
        get { return 10f; }
    }
    public override SteinUILayer ownerLayer
    {
        get { return SteinUILayer.FrontAlert; }
    }

    protected override int OpenSound { get { return -1; } }

    protected override int CloseSound { get { return -1; } }

    protected override void ManualAssembleUI()
    {
    }

    protected override void InitUI()
    {
    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        // Captures the bar and the caption from the auto-assembled widgets. OnOpen and the
        // progress handler use them without null checks, so these widgets need to be assembled
        // before the panel opens.
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.ProgressBar:
                SUIProgressBarWidget pbwidget = widget as SUIProgressBarWidget;
                progressbar = pbwidget.progressbar;
                break;

            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget lableWidget = widget as SUILableWidget;
                loadingTextLable = lableWidget.lable;
                break;
        }
    }

    public void SetProgress(float progressb)
    {
        // If the bar has not been captured yet, the value is dropped rather than stored.
        if (progressbar == null)
        {
            return;
        }
        progressbar.value = progressb;
    }
    public void OnPbValueChange()
    {
    }

    public void OnPbDragComplete()
    {

    }

    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        progressbar.value = 0;

        // 注册加载监听
        loadingObj = param as IProgressObject;
        if (loadingObj != null)
        {
            loadingObj.OnProgressChange += HandleOnProgressChange;
        }
        loadingTextLable.text = GameUILangDataForm.GetInstance().GetString(1400);

        // 新手引导：加载界面打开
        GuideSystem.GetInstance().OnLoadingEvt(true);
    }

    private void HandleOnProgressChange(float progress)
    {
        progressbar.value = progress;
    }

    public override void OnClose(object param)
    {
        base.OnClose(param);
        if (loadingObj != null)
        {
            // Removing the handler stops the progress source from calling into this panel after it
            // closes; a later OnOpen subscribes again.
            loadingObj.OnProgressChange -= HandleOnProgressChange;
            loadingObj = null;
        }
        GuideSystem.GetInstance().OnLoadingEvt(false);
    }

    public override void Release()
    {
        base.Release();
    }
}
