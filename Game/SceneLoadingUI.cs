/*
 * Loading screen on the front alert layer that shows a progress bar, a plane marker on the bar's
 * thumb and a random tip chosen by player level. OnOpen resets the bar, subscribes to the
 * IProgressObject passed as the open parameter and tells GuideSystem that loading started.
 * Progress events then move the bar and the marker. OnClose unsubscribes, hides the marker and
 * reports that loading ended.
 */
using UnityEngine;

public class SceneLoadingUI : AStein2DUIBase
{
    /// <summary>
    /// Kept after OnOpen so that OnClose removes the handler from the same object it was added to.
    /// </summary>
    private IProgressObject loadingObj;
    private UIProgressBar progressbar;
    private UILabel content;

    private GameObject airPlane;

    private int _loadingTips = 0;

    private TweenPosition tweenPos;

    private MainMenuModule Module { get { return _module as MainMenuModule; } }

    public override float Thickness
    {
        get
        {
            return 10;
        }
    }
    public override SteinUILayer ownerLayer
    {
        get
        {
            return SteinUILayer.FrontAlert;
        }
    }
    #region AstmeinUI2DTranslateSystem 重写方法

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

    protected override void InitUI()
    {
    }
    #endregion


    #region 自动组装
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.ProgressBar:
                var progressbarWidget = widget as SUIProgressBarWidget;
                progressbar = progressbarWidget.progressbar;
                break;
            case DynamicUIControlData.WidgetType.Lable:
                var contentWidget = widget as SUILableWidget;
                // Every label widget is bound here without a name check, so the last one assembled
                // receives the tip text.
                content = contentWidget.lable; ;
                break;
        }
    } 
    #endregion


    public void SetProgress(float progressb)
    {
     
        // Calls made before the progress bar is assembled are ignored.
        if (null == progressbar)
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

    #region
    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        progressbar.value = 0;
        // A parameter that is not an IProgressObject gives null, so no handler is added and the
        // bar moves only through SetProgress.
        loadingObj = param as IProgressObject;
        GameObject gObj = GetGameObjectInChildren("progress_animation");
        airPlane = gObj;
        airPlane.gameObject.SetActive(true);
        // The marker is put on the thumb right after the value is reset, so it starts at the zero
        // end of the bar.
        airPlane.transform.position = progressbar.thumb.transform.position;

        if (null != loadingObj)
        {
            loadingObj.OnProgressChange += HandleOnProgressChange;
        }

        GuideSystem.GetInstance().OnLoadingEvt(true);

        UpdateLoadingTips();
    }

    private void UpdateLoadingTips()
    {
        _loadingTips = LoadingTipsDataForm.GetInstance().GetCurLevelContents(GameRolePlayer.GetInstance().level);
        var tipData = LoadingTipsDataForm.GetInstance().GetData(_loadingTips);
        // Random.Range with int bounds excludes the maximum, so with three content IDs the index
        // is 0, 1 or 2.
        int index = UnityEngine.Random.Range(0, tipData.contentsID.Length);
        content.text = ManualLangCommon.GetString(tipData.contentsID[index]);
    }

    private void HandleOnProgressChange(float progress)
    {
        progressbar.value = progress;
        // The marker is moved after the value so it lands on the thumb's updated position.
        airPlane.transform.position = progressbar.thumb.transform.position;
    }

    public override void OnClose(object param)
    {
        base.OnClose(param);

        if (null != loadingObj)
        {
            loadingObj.OnProgressChange -= HandleOnProgressChange;
        }

        airPlane.gameObject.SetActive(false);
        GuideSystem.GetInstance().OnLoadingEvt(false);
    }
    #endregion
}
