/*
 * Shared base for scrollable goal-list popups. It binds a title label and a grid container from
 * auto-assembled widgets, then fills the grid with ListItem_Goals rows from a sorted list that a
 * subclass supplies. Row events either follow a goal's link or go to the subclass's reward
 * handler. OnOpen rebuilds the list, scrolls it to the top and calls SetDataListner(true);
 * OnUIStackShow rebuilds it without scrolling, and OnClose calls SetDataListner(false). Focus
 * helpers find the first finished goal and scroll so it shows, and a half-second timestamp check
 * gates reward presses.
 */
using System.Collections.Generic;

/// <summary>
/// 目标、任务活动、活跃
/// </summary>
public abstract class GoalsListUIBase : AStein2DUIBase
{
    private UILabel _lab_Title;
    private SUIFactoryContainer goalsContainer;
    private UIScrollView _scroll;
    /// <summary>
    /// Time.time of the last accepted reward press; IsGetRewardCDOK compares against it, and
    /// subclasses may also write it directly.
    /// </summary>
    public float _getRewardCD = 0;

    /// <summary>
    /// The owning module cast with 'as', so it is null when _module is any other type; it is handed
    /// to every row prefab.
    /// </summary>
    private DailyGoalsModule Module
    {
        get
        {
            return _module as DailyGoalsModule;
        }
    }

    public override float Thickness
    {
        get { return 30f; }
    }

    public override SteinUILayer ownerLayer
    {
        get { return SteinUILayer.SecondPopup; }
    }

    public override bool UseUIStack
    {
        get { return true; }
    }

    protected override void ManualAssembleUI()
    {
        
    }

    protected override void InitUI()
    {
        
    }


    /// <summary>
    /// Called per assembled widget and matches widgets by object name, so a layout without
    /// 'goalslist_uigrid' leaves goalsContainer null, and RushGoalsList and the focus methods
    /// dereference it.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);

        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                {
                    SUILableWidget lableWid = widget as SUILableWidget;
                    switch (lableWid.lable.name)
                    {
                        case "titlename":
                            _lab_Title = lableWid.lable;
                            break;
                    }
                }
                break;
            case DynamicUIControlData.WidgetType.Container:
                {
                    SUIContainerWidget refreshWid = widget as SUIContainerWidget;
                    switch (refreshWid.container.name)
                    {
                        case "goalslist_uigrid":
                            goalsContainer = refreshWid.container;
                            // The scroll view is the nearest UIScrollView ancestor of the grid;
                            // every scroll in this class moves that view.
                            _scroll = NGUITools.FindInParents<UIScrollView>(goalsContainer.gameObject);
                            this.SetPrefab<ListItem_Goals>(goalsContainer, "listitem_goals", Module);
                            // Every row event passes through HandleOnItemEvent before reaching
                            // OnGoalsEvtHandler.
                            goalsContainer.OnItemEvent += HandleOnItemEvent;
                            break;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Drops the event when the row's data is not a Goals instance.
    /// </summary>
    private void HandleOnItemEvent(int eventOp, ASUIItemBase item)
    {
        ListItem_Goals listItem = item as ListItem_Goals;
        Goals goals = listItem.GetData() as Goals;
        if (goals != null)
        {
            OnGoalsEvtHandler(eventOp, goals);
        }
    }

    /// <summary>
    /// 处理目标事件
    /// </summary>
    /// <param name="eventOp"></param>
    /// <param name="goals"></param>
    private void OnGoalsEvtHandler(int eventOp, Goals goals)
    {
        // Evt_Link navigates only for DailyQuest and Quest types whose runtime class matches, and
        // other types ignore it; Evt_OnPressed always goes to the subclass, whatever the goal's
        // state.
        switch (eventOp)
        {
            case ListItem_Goals.Evt_Link:
                {
                    switch (goals.Type)
                    {
                        case GoalsType.DailyQuest:
                            var dailyQuest = goals as DailyQuestGoals;
                            if (dailyQuest != null)
                            {
                                dailyQuest.GoToLink();
                            }
                            break;

                        case GoalsType.Quest:
                            var quest = goals as QuestGoals;
                            if (quest != null)
                            {
                                quest.GoToLink();
                            }
                            break;
                    }
                }
                break;

            case ListItem_Goals.Evt_OnPressed:
                OnPressedReceiveReward(goals);
                break;
        }
    }

    public override void OnOpen(object param)
    {
        base.OnOpen(param);

        // Rebuilds and scrolls to the top before subscribing.
        RushGoalsList(true);
        SetDataListner(true);
    }

    public override void OnUIStackShow()
    {
        base.OnUIStackShow();

        // Rebuilds when shown again from the UI stack but leaves the scroll position where it was.
        RushGoalsList(false);
    }

    public override void OnClose(object param)
    {
        base.OnClose(param);

        SetDataListner(false);
    }
    // 重置排序
    private void RushGoalsList(bool isMoveToTop = false)
    {
        // The subclass returns the list already in display order; grid row i shows element i, then
        // the grid repositions and its parents are marked changed so they update.
        List<Goals> list = InitAndSortGoalsList();
        goalsContainer.SetContents(list.ToArray());
        goalsContainer.Reposition();
        NGUITools.MarkParentAsChanged(goalsContainer.gameObject);

        // Only OnOpen passes true; data updates and stack re-shows keep the current scroll.
        if (isMoveToTop)
        {
            MoveToTargetPos(0);
        }
    }

    /// <summary>
    /// Ignores the event kind and the changed goal and rebuilds the whole list.
    /// </summary>
    protected void OnGoalsUpdateHandler(GoalsEvt evt, Goals goals)
    {
        RushGoalsList(false);
    }


    /// <summary>
    /// Called with true on open and false on close; overrides subscribe or unsubscribe
    /// OnGoalsUpdateHandler on their data source here. The default does nothing.
    /// </summary>
    protected virtual void SetDataListner(bool isAdd)
    {
        
    }


    protected abstract List<Goals> InitAndSortGoalsList();

    /// <summary>
    /// Receives every Evt_OnPressed row event; the override decides what a press does and can gate
    /// it with IsGetRewardCDOK.
    /// </summary>
    protected abstract void OnPressedReceiveReward(Goals goals);

    /// <summary>
    /// Scrolls to the first row whose goal is finished; when there is none, the view doesn't move.
    /// </summary>
    public void OnFocuseListItem(int searchType)
    {
        ListItem_Goals focuseItem = null;
        int focuseIndex = FindOKItem(searchType, ref focuseItem);

        FocuseTo(focuseIndex);
    }

    public void FocuseTo(int focuseIndex)
    {
        if (focuseIndex < 0 || _scroll == null)
        {
            return;
        }

        // Clamps the index so the view stops with the last three rows showing: with 10 rows and
        // index 9, the index becomes 7. Lists of three rows or fewer are not clamped.
        if (goalsContainer.Count > 3 && focuseIndex >= goalsContainer.Count - 3)
        {
            focuseIndex = goalsContainer.Count - 3;
        }

        MoveToTargetPos(focuseIndex);
    }

    /// <summary>
    /// Returns the index of the first row whose goal IsFinish and sets listItem to that row;
    /// otherwise returns -1 and leaves listItem as it was. Rows without Goals data are skipped.
    /// </summary>
    protected int FindOKItem(int searchType, ref ListItem_Goals listItem)
    {
        for (int i = 0, count = goalsContainer.Count; i < count; i++)
        {
            ListItem_Goals item = goalsContainer.GetItem(i) as ListItem_Goals;
            Goals goals = item.GetData() as Goals;
            if (goals == null)
            {
                continue;
            }

            if (goals.IsFinish)
            {
                listItem = item;
                return i;
            }
        }
        
        return -1;
    }

    /// <summary>
    /// Target local y is cellHeight * index + cellHeight + 2, and the view moves by the difference
    /// from its current position, which also brings x and z to zero. With cellHeight 100 and index
    /// 2, the target y is 302.
    /// </summary>
    private void MoveToTargetPos(int index)
    {
        float itemWHeight = goalsContainer.mGrid.cellHeight;
        UnityEngine.Vector3 nowPos = _scroll.transform.localPosition;
        UnityEngine.Vector3 targetPos = new UnityEngine.Vector3(0, itemWHeight * index + (itemWHeight + 2), 0);
        _scroll.MoveRelative(targetPos - nowPos);
    }

    /// <summary>
    /// Accepts a press only when at least 0.5 s of Time.time has passed since the last stamp, then
    /// stamps the current time. With a stamp of 10.0, a press at 10.3 is refused and a press at
    /// 10.6 is accepted and becomes the new stamp.
    /// </summary>
    protected bool IsGetRewardCDOK()
    {
        float curTime = UnityEngine.Time.time;
        if (curTime - _getRewardCD < 0.5f)
        {
            return false;
        }
        _getRewardCD = curTime;
        return true;
    }
}
