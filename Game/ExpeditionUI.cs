/*
 * Drives an expedition map screen: a scrolling strip of chapter backgrounds, plot nodes and reward
 * nodes, plus a bouncing arrow on the current step and a label showing how many resets are left.
 * The framework first hands over the assembled widgets. OnOpen and RefreshAll then rebuild every
 * container from ExpeditionDataManager's currentPlot. Plot and reward items report back through
 * HandleOnItemEvent: op 1 requests a reward and prepares a hero-summon parameter, and op 2
 * advances the map and opens panels using what op 1 left in currentSummonParam. currentReward
 * links op 2 to the HeroSummonSuccess callback, so these fields carry state between separate
 * events.
 */
using UnityEngine;

public class ExpeditionUI : AStein2DUIBase
{
    #region Component Name

    /// <summary>
    /// Names matched against assembled container names and used to load each container's item
    /// prefab.
    /// </summary>
    public class ComponentName
    {
        public const string ChapterContainer = "chapter_container";
        public const string PlotContainer = "plot_container";
        public const string RewardContainer = "reward_container";
        public const string ChapterItem = "chapter_bg";
        public const string PlotItem = "plot_item";
        public const string RewardItem = "reward_item";
        public const string ScrollView = "scroll_view";
    }

    #endregion

    /// <summary>
    /// Key of the ChapterData record that supplies plot icon ids and plot positions in RefreshPlot.
    /// </summary>
    public const int EXPEDITION_CHAPTER_ID = 20000;

    private SUIFactoryContainer _chapterContainer;
    private SUIFactoryContainer _plotContainer;
    private SUIFactoryContainer _rewardContainer;

    private UIScrollView _scrollView;
    private UISprite _arrow;
    private UILabel _leftTimes;

    /// <summary>
    /// Built in event op 2 and handed to the daily goals module by HeroSummonSuccess.
    /// </summary>
    private GoalsRewardData currentReward = null;
    /// <summary>
    /// Cleared on every op 1 event and set only when that reward holds a hero, so a hero from an
    /// earlier reward is not summoned again.
    /// </summary>
    private GetHeroUIParam currentSummonParam = null;

    /// <summary>
    /// Taken from the OnOpen param; when true, RefreshPlot moves the scroll view toward the current
    /// plot.
    /// </summary>
    private bool scrollToCurrent = false;

    private ExpeditionModule expeditionModule
    {
        get { return _module as ExpeditionModule; }
    }

    #region UIBase

    public override SteinUILayer ownerLayer
    {
        get { return SteinUILayer.SecondPopup; }
    }

    public override float Thickness
    {
        get { return 10f; }
    }

    public override bool UseUIStack
    {
        get { return true; }
    }

    protected override void ManualAssembleUI()
    {
        _scrollView = GetGameObjectInChildren(ComponentName.ScrollView).GetComponent<UIScrollView>();
    }

    /// <summary>
    /// Containers are told apart by name. Any sprite widget becomes the arrow and any label widget
    /// becomes the reset label, so a later sprite or label replaces an earlier one.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);

        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Container:
                SUIContainerWidget cWidget = widget as SUIContainerWidget;
                switch (cWidget.container.name)
                {
                    case ComponentName.ChapterContainer:
                        _chapterContainer = cWidget.container;
                        _chapterContainer.SetPrefab(LoadGameObject(ComponentName.ChapterItem).EnsureComponent<ExpeditionChapterItem>());
                        break;
                    case ComponentName.PlotContainer:
                        _plotContainer = cWidget.container;
                        _plotContainer.SetPrefab(LoadGameObject(ComponentName.PlotItem).EnsureComponent<ExpeditionPlotItem>());
                        // Only the plot and reward containers forward item events; chapter items
                        // raise none here.
                        _plotContainer.OnItemEvent += HandleOnItemEvent;
                        break;
                    case ComponentName.RewardContainer:
                        _rewardContainer = cWidget.container;
                        _rewardContainer.SetPrefab(LoadGameObject(ComponentName.RewardItem).EnsureComponent<ExpeditionRewardItem>());
                        _rewardContainer.OnItemEvent += HandleOnItemEvent;
                        break;

                }
                break;
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget sWidget = widget as SUISpriteWidget;
                _arrow = sWidget.sprite;
                break;
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget lWidget = widget as SUILableWidget;
                _leftTimes = lWidget.lable;
                break;
        }
    }

    /// <summary>
    /// eventOp 0 is a plot tap, 1 a reward claim request, and 2 the follow-up that shows the
    /// claimed reward.
    /// </summary>
    private void HandleOnItemEvent(int eventOp, ASUIItemBase item)
    {
        switch (eventOp)
        {  
            case 0:
                ExpeditionPlotItem plotItem = item as ExpeditionPlotItem;
                byte plotIndex = plotItem.plotView.index;
                expeditionModule.SendPlotInfoMessage(plotIndex);
                break;
            case 1:
                //send the message, if response, set the callback for UI opening.
                ExpeditionRewardItem rewardItem = item as ExpeditionRewardItem;
                // The reward item's index is used directly as the plot index for the data lookup.
                byte rewardIndex = (byte)rewardItem.index;
                ExpeditionPlotData plotData = ExpeditionDataManager.GetInstance().GetPlotData(rewardIndex);
                HeroData heroData = TryGetHero(plotData.rewards);

                currentSummonParam = null;

                if (heroData != null)
                {
                    GetHeroUIParam param = new GetHeroUIParam();
                    param.hero = heroData;

                    // A hero the player already owns sets num from HERO_TO_SOUL_STONE_NUM, indexed
                    // by the hero's basic star; a new hero sets num to 0.
                    if (GameRolePlayer.GetInstance().heroManager.HaveHero(heroData.heroId))
                    {
                        param.num = HeroPropertyCommon.HERO_TO_SOUL_STONE_NUM[heroData.basicStar];
                    }
                    else
                    {
                        param.num = 0;
                    }

                    param.sourceModule = SteinModuleId.Expedition;
                    param.registUIIndex = 0;
                    
                    // After the summon panel, this callback opens the reward panel, so the rewards
                    // are shown second.
                    param.callBack = HeroSummonSuccess;

                    currentSummonParam = param;
                }

                // currentSummonParam is filled in before the request goes out, so a later op 2
                // event can read it.
                expeditionModule.SendGetRewardMessage(rewardIndex);

                break;
            case 2:
                // Refreshes reward, plot and arrow for the new currentPlot before any panel opens.
                PlotPass();
                //show the last reward.
                ExpeditionRewardItem uiRewardItem = item as ExpeditionRewardItem;
                byte uiRewardIndex = (byte)uiRewardItem.index;
                ExpeditionPlotData uiPlotData = ExpeditionDataManager.GetInstance().GetPlotData(uiRewardIndex);
                GoalsRewardData data = new GoalsRewardData();
                string sugStr = ManualLangCommon.GetString(35003);
                data.rewardTitle = sugStr;
                data.rewards = uiPlotData.rewards;
                currentReward = data;

                // With a hero pending, HeroInfo opens with command index 9 and the param's
                // callback then shows currentReward. Otherwise the reward panel opens at once.
                if (currentSummonParam != null)
                {
                    //first show the summon hero panel.
                    SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open,
                        SteinModuleId.HeroInfo, 9, currentSummonParam));
                }
                else
                {
                    //simply show the reward panel.
                    HeroSummonSuccess();
                }
                break;
        }
    }

    private void HeroSummonSuccess()
    {
        //jump to daily goals module, used as a reward panel.
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open,
            SteinModuleId.DailyGoals, 1, currentReward));
    }

    /// <summary>
    /// Returns the heroData of the first reward whose RewardId equals ADD_HERO, or null when the
    /// array is null or holds no hero reward.
    /// </summary>
    private HeroData TryGetHero(IReward[] rewards)
    {
        HeroData heroData = null;
        if(rewards == null)
        {
            return null;
        }
        foreach(var item in rewards)
        {
            if ((RewardType)item.RewardId == RewardType.ADD_HERO)
            {
                heroData = (item as HeroReward).heroData;
                break;
            }
        }
        return heroData;
    }

    protected override void InitUI()
    {
    }

    public override void OnOpen(object param)
    {
        base.OnOpen(param);

        // The open param must be a boxed bool; the unboxing cast throws for null or any other
        // type.
        scrollToCurrent = (bool)param;
        RefreshAll();
    }

    public override void OnClose(object param)
    {
        base.OnClose(param);
    }

    #endregion

    /// <summary>
    /// After rebuilding, drag amount (0, 0) returns the view to its start, overriding any scroll
    /// RefreshPlot applied.
    /// </summary>
    public void ResetExpedition()
    {
        RefreshAll();
        _scrollView.SetDragAmount(0f, 0f, false);
    }

    /// <summary>
    /// Refreshs the chapter, reward and plot.
    /// </summary>
    public void RefreshAll()
    {
        // Always three chapter items with contents 0, 1, 2; RefreshChapter then hides the trailing
        // ones.
        _chapterContainer.SetContents(new object[] { 0, 1, 2 });
        string str = ManualLangCommon.GetString(3104);
        // String 3104 is a format string that receives canResetTimes.
        str = string.Format(str, ExpeditionDataManager.GetInstance().canResetTimes);
        _leftTimes.text = str;
        RefreshChapter();
        RefreshReward();
        RefreshPlot();
        RefreshArrowPos();

        // Runs after every container has been repopulated, so the scroll view works from the new
        // content size.
        _scrollView.UpdatePosition();
    }

    /// <summary>
    /// this is called when the <see cref="ExpeditionPlotState"/> changed to passed.
    /// </summary>
    private void PlotPass()
    {
        // Below plot 1 the arrow is hidden and nothing is refreshed.
        int currentPlot = ExpeditionDataManager.GetInstance().currentPlot;

        if (currentPlot < 1)
        {
            NGUITools.SetActive(_arrow.gameObject, false);
            return;
        }

        //refresh the reward.
        RefreshReward();

        //refresh the plot
        RefreshPlot();

        RefreshArrowPos();

        ExpeditionChapterItem cloudMaskItem = null;

        // Plots 3, 7 and 11 fade the clouds on chapter items 0, 1 and 2; for example, currentPlot
        // 7 fades item 1. Other plots fade nothing.
        switch (currentPlot)
        {
            case 3:
                cloudMaskItem = _chapterContainer.GetItem(0) as ExpeditionChapterItem;
                if (cloudMaskItem != null)
                {
                    cloudMaskItem.SetCloudFadeOut();
                }
                break;
            case 7:
                cloudMaskItem = _chapterContainer.GetItem(1) as ExpeditionChapterItem;
                if (cloudMaskItem != null)
                {
                    cloudMaskItem.SetCloudFadeOut();
                }
                break;
            case 11:
                cloudMaskItem = _chapterContainer.GetItem(2) as ExpeditionChapterItem;
                if (cloudMaskItem != null)
                {
                    cloudMaskItem.SetCloudFadeOut();
                }
                break;
        }
    }

    public void GetReward(byte index)
    {
        // index is 1-based against the 0-based container, so index 1 reaches item 0.
        ExpeditionRewardItem rewardItem = _rewardContainer.GetItem(index - 1) as ExpeditionRewardItem;

        if (rewardItem != null)
        {
            rewardItem.GetReward();
        }
    }

    /// <summary>
    /// Trace: plots 0 to 2 give 2; plot 3 gives 2, or 1 once passed; plots 4 to 6 give 1; plot 7
    /// gives 1, or 0 once passed; 8 and above give 0.
    /// </summary>
    private int GetChapterHideNumber()
    {
        int hideNum = 0;
        int curPlotIndex = ExpeditionDataManager.GetInstance().currentPlot;
        ExpeditionPlotData curPlot = ExpeditionDataManager.GetInstance().GetPlotData(curPlotIndex);

        //set the chapter state.
        if (curPlotIndex < 3)
        {
            hideNum = 2;
        }
        else if (curPlotIndex == 3)
        {
            if (curPlot.isPass)
            {
                hideNum = 1;
            }else
            {
                hideNum = 2;
            }
        }
        else if (curPlotIndex < 7)
        {
            hideNum = 1;
        }
        else if (curPlotIndex == 7)
        {
            if (curPlot.isPass)
            {
                hideNum = 0;
            }
            else
            {
                hideNum = 1;
            }
        }
        else
        {
            hideNum = 0;
        }

        return hideNum;
    }

    private void RefreshChapter()
    {
        int hideNum = GetChapterHideNumber();

        //reverse deal.
        for (int i = _chapterContainer.Count - 1; i >= 0; i--)
        {
            ASUIItemBase item = _chapterContainer.GetItem(i);
            if (i >= _chapterContainer.Count - hideNum)
            {
                NGUITools.SetActive(item.gameObject, false);
            }
            else
            {
                NGUITools.SetActive(item.gameObject, true);
            }

            ExpeditionChapterItem chapterItem = item as ExpeditionChapterItem;
            if (chapterItem != null)
            {
                chapterItem.SetCloudMaskState();
            }
        }
    }

    private void RefreshPlot()
    {
        ChapterData data = ChapterDataForm.GetInstance().GetData(EXPEDITION_CHAPTER_ID);

        if (data == null)
        {
            return;
        }

        //calculate the data.
        int curPlot = ExpeditionDataManager.GetInstance().currentPlot;
        int plotNum = 0;

        // Plots up to 3 show 7 nodes, plots 4 to 7 show 11, and later plots show 15;
        // data.PlotIconIds and PlotPos need at least that many entries.
        if (curPlot <= 3)
        {
            plotNum = 7;
        }else if (curPlot <= 7)
        {
            plotNum = 11;
        }
        else
        {
            plotNum = 15;
        }

        ExpeditionPlotView[] plotViewArray = new ExpeditionPlotView[plotNum];

        for (int i = 0; i < plotNum; i++)
        {
            ExpeditionPlotView view = new ExpeditionPlotView();
            // Views are numbered from 1, and op 0 sends this index as the plot to query.
            view.index = (byte)(i + 1);
            view.IconId = data.PlotIconIds[i];
            view.pos = data.PlotPos[i];
            plotViewArray[i] = view;
        }

        if (scrollToCurrent)
        {
            // The offset is the current plot's x position, forced to 0 below plot 4 and to 2458
            // from plot 12. Dividing by 2458 gives the drag fraction; for example, x 1229 gives
            // 0.5. currentPlot must be between 1 and plotNum to index the array.
            float offset = plotViewArray[curPlot - 1].pos.x;
            if (curPlot < 4)
            {
                offset = 0;
            }
            else if (curPlot >= 12)
            {
                offset = 2458;
            }
            //2458 const value.
            _scrollView.SetDragAmount(offset / 2458, 0, false);
        }

        // Plot items are filled only after the drag amount is set.
        _plotContainer.SetContents(plotViewArray);      
    }

    private void RefreshReward()
    {
        int curPlot = ExpeditionDataManager.GetInstance().currentPlot;
        int rewardNum = 0;

        if (curPlot <= 3)
        {
            rewardNum = 7;
        }
        else if (curPlot <= 7)
        {
            rewardNum = 11;
        }
        else
        {
            rewardNum = 15;
        }

        // Reward items get only their 0-based position as content, and the count matches the plot
        // count for the same currentPlot.
        object[] rewardViewArray = new object[rewardNum];

        for (int i = 0; i < rewardNum; i++)
        {
            rewardViewArray[i] = i;
        }

        _rewardContainer.SetContents(rewardViewArray);
    }

    private void RefreshArrowPos()
    {
        int currentPlot = ExpeditionDataManager.GetInstance().currentPlot;
        ExpeditionPlotData plotData = ExpeditionDataManager.GetInstance().GetPlotData(currentPlot);

        // The arrow is hidden only once plot 15's reward has been collected.
        if (plotData.index == 15
            && plotData.rewardState == ExpeditionPlotRewardState.GetRewardAlready)
        {
            NGUITools.SetActive(_arrow.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(_arrow.gameObject, true);
        }

        // A passed plot puts the arrow on its reward item; otherwise the arrow goes on its plot
        // item. Both use currentPlot - 1 as the container index.
        if (plotData.isPass)
        {
            ExpeditionRewardItem item = _rewardContainer.GetItem(currentPlot - 1) as ExpeditionRewardItem;
            if (item != null)
            {
                item.SetArrowPos(_arrow.transform);
            }
        }else
        {
            ExpeditionPlotItem item = _plotContainer.GetItem(currentPlot - 1) as ExpeditionPlotItem;
            if (item != null)
            {
                item.SetArrowPos(_arrow.transform);
            }
        }

        // The arrow bounces 30 units down from the spot the item gave it, ping-ponging over 0.5
        // seconds; each refresh restarts the tween from the new spot.
        Vector3 endPos = _arrow.transform.localPosition - new Vector3(0, 30, 0);
        TweenPosition tween = TweenPosition.Begin(_arrow.gameObject, 0.5f, endPos);
        tween.style = UITweener.Style.PingPong;
    }

    /// <summary>
    /// Opens command index 3 of the expedition module through its own ExecuteCommand rather than
    /// the module manager.
    /// </summary>
    private void ShowRules()
    {
        expeditionModule.ExecuteCommand(new UIControlCommand(UIControlCommand.UICommand.Open,
            SteinModuleId.Expedition, 3, null));
    }

    private void ShowExpeditionShop()
    {
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, 
            SteinModuleId.Shop, 5, null));
    }

    /// <summary>
    /// The confirm button of the alert calls RestartExpeditionHandle; string 208 labels the cancel
    /// button.
    /// </summary>
    private void ReStartExpedition()
    {
        string sugStr = ManualLangCommon.GetString(35002);
        string cancelStr = ManualLangCommon.GetString(208);
        AlertHelper.ShowAlert(sugStr, null, RestartExpeditionHandle, null, cancelStr, null, null);
    }

    private void RestartExpeditionHandle(object data)
    {
        // The reset request is sent only while resets remain; otherwise string 35001 shows as a
        // text alert for 2 seconds.
        if (ExpeditionDataManager.GetInstance().canResetTimes > 0)
        {
            expeditionModule.SendResetTimesMessage();
        }
        else
        {
            string str = ManualLangCommon.GetString(35001);
            AlertHelper.ShowTextAlert(str, 2f);
        }
    }

    /// <summary>
    /// Updates only the reset label, using the same format as RefreshAll, without rebuilding the
    /// map.
    /// </summary>
    public void ResetExpeditionTimesDaily()
    {
        string str = ManualLangCommon.GetString(3104);
        str = string.Format(str, ExpeditionDataManager.GetInstance().canResetTimes);
        _leftTimes.text = str;
    }
}

/// <summary>
/// Content for one plot item: a 1-based index, a position from the chapter data, and an icon id.
/// </summary>
public class ExpeditionPlotView
{
    public byte index;
    public Vector3 pos;
    public int IconId;
}
