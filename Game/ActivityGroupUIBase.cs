/*
 * Shows a popup list of cave activity goals and handles taps on its items. Widgets arrive through
 * OnAutoWidgetAssebled, which keeps the title label and the goals container, gives the container
 * its item prefab through SetupContainer and hooks its item events; both widgets must exist before
 * RushUIData runs. The list is refilled from ActivityGoals on open, on each return through the UI
 * stack and on every goals update, and the update subscription is held only between OnOpen and
 * OnClose. Tapping a locked or finished goal shows a reward tip, and any other state opens the
 * difficulty chooser.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ActivityGroupUIBase : AStein2DUIBase
{
    protected UILabel _lab_Title;

    private SUIFactoryContainer goalsContainer;

    UIScrollView _scroll;

    /// <summary>
    /// Casts the owning module; it yields null if the module is not a DailyGoalsModule, and
    /// SetupContainer passes that value on as it is.
    /// </summary>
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




    protected override void ManualAssembleUI() {
    }

    protected override void InitUI() {
    }


    void CloseUI_MySelf()
    {

    }
   
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget) {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget lableWidget = widget as SUILableWidget;
                // Widgets are matched by their name in the layout; labels and containers with
                // other names are ignored.
                switch (lableWidget.lable.name)
                {
                    case "lab_titlename":
                        _lab_Title = lableWidget.lable;
                        break;
                }
                break;

            case DynamicUIControlData.WidgetType.Container:
                SUIContainerWidget containerWidget = widget as SUIContainerWidget;
                switch (containerWidget.container.name)
                {
                    case "goalslist_uigrid":
                        goalsContainer = containerWidget.container;
                        // The prefab is set before the item event is hooked and before any
                        // contents are set, so later refreshes can fill the container with items.
                        SetupContainer(goalsContainer);


                        goalsContainer.OnItemEvent += HandleOnItemEvent;
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Subclasses override this to choose how list items are built; the base version passes the
    /// DailyGoals module along with the prefab name.
    /// </summary>
    protected virtual void SetupContainer(SUIFactoryContainer container)
    {
        this.SetPrefab<ListItem_CaveOrTrial>(container, "listitem_cave", Module);
    }

    private void HandleOnItemEvent(int eventOp, ASUIItemBase item)
    {
        // Items are expected to be ListItem_CaveOrTrial holding CaveOrTrialGoals; data of any
        // other type gives null, and the tap is ignored.
        ListItem_CaveOrTrial caveItem = item as ListItem_CaveOrTrial;
        CaveOrTrialGoals goals = caveItem.GetData() as CaveOrTrialGoals;
        if (goals == null)
        {
            return;
        }
        // Lock and Finished both lead to the tip, so such a goal cannot be entered from this list.
        if (goals.State == GoalsState.Lock ||
            goals.State == GoalsState.Finished)
        {
            OpenNoOpenTips(goals);
        }
        else
        {
            if (goals != null)
            {
                // The tapped goals object becomes the open parameter of DifficultChooseUI in the
                // DailyGoals module.
                SteinModuleManager.GetInstance().CallModule(new UIControlCommand(
                UIControlCommand.UICommand.Open, SteinModuleId.DailyGoals, (int)DailyGoalsModule.UIID_DAILYGOALS.DifficultChooseUI, goals, null));
            }
        }
    }

    public override void OnOpen(object param)
    {
        base.OnOpen(param);

        // Removed again in OnClose, so goal updates only refresh this UI while it is open.
        ActivityGoals.GetInstance().OnGoalsUpdate += OnGoalsUpdateHandler;

        RushUIData();

    }

    #region UIStack
    public override void OnUIStackShow()
    {
        base.OnUIStackShow();
        RushUIData();
    }
    #endregion

    public override void OnClose(object param)
    {
        base.OnClose(param);

        ActivityGoals.GetInstance().OnGoalsUpdate -= OnGoalsUpdateHandler;
    }


    /// <summary>
    /// Sets the title from language string 3101 and reloads the cave list; subclasses override this
    /// to show another list.
    /// </summary>
    protected virtual void RushUIData()
    {
        _lab_Title.text = ManualLangCommon.GetString(3101);
        RushGoalsList(ActivityGoals.GetInstance().CaveActivityList);
    }

    protected void RushGoalsList(List<Goals> list)
    {


        // Each refresh replaces the container's whole contents with the given list, and Reposition
        // then lays the items out again.
        goalsContainer.SetContents(list.ToArray(), -1);
        goalsContainer.Reposition();
    }

    /// <summary>
    /// The event kind and the goal are not read; any update leads to a full refresh.
    /// </summary>
    protected void OnGoalsUpdateHandler(GoalsEvt evt, Goals goals)
    {
        RushUIData();
    }


    private void OpenNoOpenTips(CaveOrTrialGoals actData)
    {
        // Fills the item reward tip with the goal's name, description and item rewards; ItemIds is
        // cleared so the rewards are passed only as ItemDatas.
        TipModel.ItemRwardTipData tipData = TipModel.CurItemRewardTipData;
        tipData.Name = actData.Name;
        tipData.Des = actData.Des;
        tipData.ItemIds = null;
        tipData.ItemDatas = GetActivityRewardItem(actData.rewards);
        tipData.AnchorPos = GetShowPos();
        tipData.pivot = UIWidget.Pivot.Bottom;
        tipData.NeedMask = true;
        SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.Tip, TipModule.TipCmd.Open, tipData));
    }

    protected virtual Vector3 GetShowPos()
    {
        // Screen-space point 105 pixels below the centre; on a 1280x720 screen this gives (640,
        // 255, 0). Subclasses can move it.
        return new Vector3(Screen.width / 2f, Screen.height / 2f - 105f, 0);
    }

    private ItemData[] GetActivityRewardItem(IReward[] rewards)
    {
        List<ItemData> list = new List<ItemData>();
        // Only non-null rewards of type Item whose Item is set are collected; other reward types
        // are skipped.
        for (int i = 0; i < rewards.Length; i++)
        {
            if (rewards[i] != null && rewards[i].Type == RewardType.Item)
            {
                RewardItem reward = rewards[i] as RewardItem;
                if (reward != null && reward.Item != null)
                {
                    list.Add(reward.Item);
                }
            }
        }
        // Gives null instead of an empty array when no item reward was found.
        return list.Count > 0 ? list.ToArray() : null;
    }
}
