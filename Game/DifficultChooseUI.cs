/// <summary>
///  难度选择面板  藏宝窟、试炼之塔
/// </summary>
public class DifficultChooseUI : AStein2DUIBase
{
    /// <summary>
    /// Shows the remaining tries, or the no-tries text when none are left. It is set only in
    /// OnOpen, so it does not change while this UI stays open.
    /// </summary>
    private UILabel _lab_times;
    /// <summary>
    /// Shows the cooldown countdown. SetTimeText hides it whenever the time left is zero or less.
    /// </summary>
    private UILabel _lab_lastTime;

    

    private SUIFactoryContainer goalsContainer;

    UIScrollView _scroll;

    /// <summary>
    /// Goal passed in by OnOpen. Its level list fills the container, and its EndTime drives the
    /// cooldown countdown.
    /// </summary>
    CaveOrTrialGoals _goals;

    /// <summary>
    /// Created on the first open that has tries left and reused by later opens. StopTimer detaches
    /// from it but keeps the object.
    /// </summary>
    SteinTimer _timer;

    private DailyGoalsModule Module
    {
        get { return _module as DailyGoalsModule; }
    }

    public override float Thickness
    {
        get { return 10; }
    }

    public override SteinUILayer ownerLayer
    {
        get { return SteinUILayer.SecondPopup; }
    }

    public override bool UseUIStack
    {
        get
        {
            return true;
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

    protected override void InitUI()
    {
        
    }
    

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget lableWidget = widget as SUILableWidget;
                switch (lableWidget.lable.name)
                {
                    case "lab_lasttimes_value":
                        _lab_times = lableWidget.lable;
                        break;
                    case "lab_time_value":
                        _lab_lastTime = lableWidget.lable;
                        break;
                }
                break;

            case DynamicUIControlData.WidgetType.Container:
                SUIContainerWidget containerWidget = widget as SUIContainerWidget;
                switch (containerWidget.container.name)
                {
                    case "levellist_uigrid":
                        goalsContainer = containerWidget.container;
                        this.SetPrefab<ListItem_DifficultLevel>(
                            goalsContainer, "listitem_difficultylevel", Module);

                        // Added once at assembly, so every level click goes through
                        // HandleOnItemEvent.
                        goalsContainer.OnItemEvent += HandleOnItemEvent;
                        break;
                }
                break;
        }
    }

    private void HandleOnItemEvent(int eventOp, ASUIItemBase item)
    {
        ListItem_DifficultLevel levelItem = item as ListItem_DifficultLevel;
        // The level data pairs the stage to open with the cave or trial goal that holds the shared
        // tries, cooldown and energy cost.
        DifficultLevelGoalsData levelData = levelItem.GetData() as DifficultLevelGoalsData;

        // Clicks on items without level data or without a stage do nothing.
        if (levelData == null || levelData.plotData == null)
        {
            return;
        }

        LoopPlotData loopPlotData = levelData.plotData;
        CaveOrTrialGoals caveOrTrialGoals = levelData.caveGoals;

        // Checks run in order: player level, remaining tries, cooldown, then energy. The first one
        // that fails shows its own tip and stops.
        bool isOpened = GameRolePlayer.GetInstance().level >= loopPlotData.source.joinLevel;
        if (!isOpened)
        {
            // The join level fills the placeholder in the text.
            string openLevel = string.Format(ManualLangCommon.GetString(215), loopPlotData.source.joinLevel);
            AlertHelper.ShowTextAlert(openLevel, 2.0f);
            return;
        }
        if (caveOrTrialGoals.LastTimes <= 0)
        {
            AlertHelper.ShowTextAlert(ManualLangCommon.GetString(3105), 2.0f);
            return;
        }

        if (!caveOrTrialGoals.IsCDOk)
        {
            AlertHelper.ShowTextAlert(ManualLangCommon.GetString(3106), 2.0f);
            return;
        }
        // When energy is too low, the energy purchase UI opens instead of entering the stage.
        if (GameRolePlayer.GetInstance().energy < caveOrTrialGoals.consumption)
        {
            SteinPlayerCommon.OnShowBoughtEnergyUI(300000);
        }
        else
        {
            // Asks the Chapter module to open its UI number 1 with this stage as the parameter.
            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(
                    UIControlCommand.UICommand.Open, SteinModuleId.Chapter, 1, loopPlotData, null));
        }
    }


    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        // Any other parameter type returns early, leaving the labels and list as the previous open
        // set them.
        _goals = param as CaveOrTrialGoals;

        if (_goals == null)
        {
            return;
        }

        // For example, 2 tries left show the formatted text with 2 and start the countdown, while
        // 0 shows the no-tries text and hides the time label.
        int times = _goals.LastTimes;

        if (times <= 0)
        {
            _lab_times.text = ManualLangCommon.GetString(3105);
        }
        else
        {
            _lab_times.text = string.Format(ManualLangCommon.GetString(3104), times);
        }

        // The level list comes straight from the goal, so each open rebuilds the items from
        // current data.
        goalsContainer.SetContents(_goals.levelList, -1);
        goalsContainer.Reposition();


        // The cooldown timer runs only while tries remain. With no tries, the time label is
        // hidden.
        if (times > 0)
        {
            if (_timer == null)
            {
                _timer = new SteinTimer();
            }
            // The handler is added on every open that has tries left. StopTimer removes it on
            // close, so opens and closes must stay paired.
            if (_timer != null)
            {
                _timer.OnSteinTimerEvent += HandleOnSteinTimerEvent;
            }
            StartCD();
        }
        else
        {
            SetTimeText(0);
        }
    }

    public override void OnClose(object param)
    {
        // The timer is stopped before the base close, so no countdown event reaches this closed
        // UI.
        StopTimer();
        base.OnClose(param);
    }


    private void CloseUI_MySelf()
    {
        StopTimer();
        PopupUIStack.GetInstance().PopUI();
    }

    private void StopTimer()
    {
        if (_timer != null)
        {
            // The handler is removed before OnTimeUp, so any event that call raises does not reach
            // this UI.
            _timer.OnSteinTimerEvent -= HandleOnSteinTimerEvent;
            _timer.OnTimeUp();
        }
    }

    private void HandleOnSteinTimerEvent(SteinTimerEvent eventType, float[] paramArray)
    {
        switch (eventType)
        {
            case SteinTimerEvent.TimeUpdate:
                // The first value is the time left, which SetTimeText formats or, at zero, hides.
                float lastTime = paramArray[0];
                SetTimeText(lastTime);
                break;
            case SteinTimerEvent.TimeUp:
                SetTimeText(0);
                break;
        }
    }

    private void StartCD()
    {
        // EndTime must be on the realtimeSinceStartup clock. If it is already past, no timer
        // starts and the label is hidden.
        float actCDTime = _goals.EndTime - UnityEngine.Time.realtimeSinceStartup;
        
        // For example, an EndTime of 500 and a clock of 380 give 120, so a 120 second timer starts
        // and the label shows that time.
        if (actCDTime > 0)
        {
            _timer.StartTimer(actCDTime, 0f);
        }

        SetTimeText(actCDTime);
    }

    private void SetTimeText(float lastTime)
    {
        // Zero or negative values hide the label.
        bool haveCD = lastTime > 0;

        NGUITools.SetActive(_lab_lastTime.gameObject, haveCD);
        if (haveCD)
        {
            // The timer's updates call this repeatedly, so the label text changes as time runs
            // down.
            string time = StringUtils.GetTimeStr(lastTime, false, false, true, true);

            _lab_lastTime.text = time;
        }
    }
}
