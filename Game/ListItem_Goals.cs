/*
 * A list row for one goal. OnAutoWidgetAssebled binds the icon, labels, buttons, reward grid and
 * state toggle by child name. SetContentImpl fills the icon and texts, shows rewards in a nested
 * grid kept above the row's panel, and then calls SetState. SetState sets the background tint and
 * toggle from IsFinish, and for unfinished goals sets the go-to button's visibility, its text and
 * the progress text by goal Type. OnGetReward and OnToLink raise Evt_OnPressed and Evt_Link, which
 * GoalsListUIBase.OnGoalsEvtHandler turns into a reward claim or a link jump.
 */
using UnityEngine;

/// <summary>
/// 一个目标条目视图
/// </summary>
public class ListItem_Goals : ASUIItemBase
{
    /// <summary>
    /// Item event codes read by GoalsListUIBase.OnGoalsEvtHandler: 0 leads to
    /// OnPressedReceiveReward, and 1 leads to GoToLink.
    /// </summary>
    public const int Evt_OnPressed = 0;
    public const int Evt_Link = 1;
    public const string SpriteName_FinishActive = "state_mask_complete";
    public const string SpriteName_FinishTask = "state_mask_complete";

    /// <summary>
    /// Filled in OnAutoWidgetAssebled; SetContentImpl and SetState use these without null checks,
    /// so every named child must be assembled before content is set.
    /// </summary>
    public UIIcon Icon;
    public UILabel Name;
    public UILabel Des;
    public UILabel BtnName;
    public UIButton BtnGoTo;
    public UILabel Progress;
    public UISprite FinsheSprite;
    public UISprite Bg;
    public UIButton BgBtn;
    public SUIFactoryContainer RewardList;
    public UISwitch Toggle;

    #region Interface
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);

        switch(widgetType)
        {
            case DynamicUIControlData.WidgetType.Sprite:
                {
                    SUISpriteWidget spWid = widget as SUISpriteWidget;
                    switch (spWid.sprite.name)
                    {
                        case "icon_goals":
                            var iconSprite = spWid.sprite;
                            // Icon comes from the UIIcon component on the "icon_goals" sprite and
                            // stays null if that sprite has none.
                            Icon = iconSprite.gameObject.GetComponent<UIIcon>();
                            break;

                        case "btn_bg":
                            Bg = spWid.sprite;
                            // Keeps the background's UIButton as well, so SetBgColor can set both
                            // the sprite colour and the button's defaultColor.
                            BgBtn = Bg.gameObject.GetComponent<UIButton>();
                            break;

                        case "state_cangetreward":
                            FinsheSprite = spWid.sprite;
                            break;

                        case "toggle_state":
                            var toggle = spWid.sprite;
                            // Adds the UISwitch when the sprite lacks one, so Toggle is always set
                            // once "toggle_state" assembles.
                            Toggle = NGUITools.AddMissingComponent<UISwitch>(toggle.gameObject);
                            break;
                    }
                }
            break;

            case DynamicUIControlData.WidgetType.Lable:
            {
                SUILableWidget lableWid = widget as SUILableWidget;
                switch (lableWid.lable.name)
                {
                    case "lab_goalsname":
                        Name = lableWid.lable;
                        break;

                    case "lab_goalsdes":
                        Des = lableWid.lable;
                        break;

                    case "lab_goto":
                        BtnName = lableWid.lable;
                        // The go-to button is the nearest UIButton at or above the label, so
                        // hiding BtnGoTo also hides the label.
                        BtnGoTo = NGUITools.FindInParents<UIButton>(BtnName.gameObject);
                        break;

                    case "lab_pross":
                        Progress = lableWid.lable;
                        break;
                }
            }
            break;

            case DynamicUIControlData.WidgetType.Container:
            {
                SUIContainerWidget conWid = widget as SUIContainerWidget;
                switch (conWid.container.name)
                {
                    case "rewardlist_uigrid":
                        RewardList = conWid.container;
                        // Reward rows use ListItem_CommonReward with this row's OwnerModule.
                        this.SetPrefab<ListItem_CommonReward>(RewardList, "listitem_commonreward_goalsitem", OwnerModule);
                        break;
                }
            }
            break;
        }
    }

    public override void SetContentImpl(object content)
    {
        // Content that is not a Goals returns early with every widget unchanged.
        Goals goals = content as Goals;
        if (goals == null)
        {
            return;
        }

        Icon.IconID = goals.IconId;
        Name.text = goals.Name;
        Des.text = goals.Des;
        // With no rewards the reward grid keeps whatever rows it last showed for a reused item.
        if (goals.rewards != null && goals.rewards.Length > 0)
        {
            SetRewardListPanelDepth();
            RewardList.SetContents(goals.rewards);
            RewardList.Reposition();
        }

        SetState(goals);
    }

    private void SetRewardListPanelDepth()
    {
        // Adds a UIPanel to the reward grid when it lacks one; the owning panel is searched from
        // the row's parent upward.
        UIPanel rewOwnPanel = NGUITools.AddMissingComponent<UIPanel>(RewardList.gameObject);
        UIPanel uiOwnPanel = NGUITools.FindInParents<UIPanel>(base.gameObject.transform.parent.gameObject);
        // Keeps the reward grid panel two depths above the row's owning panel so the rewards draw
        // on top of it.
        rewOwnPanel.depth = uiOwnPanel.depth + 2;
    }

    public void SetState(Goals goals)
    {
        // Finished rows change only the finish sprite, so the go-to button and progress text keep
        // their last state. In the unfinished branch, goal types other than the three listed
        // change nothing after the toggle.
        bool isFinish = goals.IsFinish;

        SetBgColor(isFinish);
        Toggle.value = isFinish;

        // 完成的状态
        if (isFinish)
        {
            // Both constants name the same sprite, so the result is the same either way.
            FinsheSprite.spriteName = isFinish ? SpriteName_FinishActive : SpriteName_FinishTask;
        }
        else
        {
            switch (goals.Type)
            {
                case GoalsType.Activity:
                    {
                        DailyQuestGoals dailyQuest = goals as DailyQuestGoals;
                        // The button shows only for a DailyQuestGoals with a non-null link; any
                        // other Activity object hides it.
                        NGUITools.SetActive(BtnGoTo.gameObject, dailyQuest != null && dailyQuest.link != null);

                        SetBtnName(goals);
                        // Activity goals show a fixed text in place of a cur/max count.
                        Progress.text = ManualLangCommon.GetString(3120);
                    }
                    break;

                case GoalsType.DailyQuest:
                    {
                        DailyQuestGoals dailyQuest = goals as DailyQuestGoals;
                        NGUITools.SetActive(BtnGoTo.gameObject, dailyQuest != null && dailyQuest.link != null);

                        SetBtnName(goals);
                        SetQuestProcess(goals);
                    }
                    break;

                case GoalsType.Quest:
                    {
                        QuestGoals quest = goals as QuestGoals;
                        NGUITools.SetActive(BtnGoTo.gameObject, quest != null && quest.link != null);
                        SetBtnName(goals);

                        SetQuestProcess(goals);
                    }
                    break;
            }
        }
    }

    //设置背景颜色
    private void SetBgColor(bool isFinish)
    {
        // For example, a finished goal gets the (189, 238, 173, 255) tint and an unfinished one
        // goes back to white, so a reused row loses the tint.
        Color bgColor = isFinish ? ColorUtils.GetColor(189, 238, 173, 255) : Color.white;

        Bg.color = bgColor;
        BgBtn.defaultColor = bgColor;
    }
    #endregion

    public void SetBtnName(Goals goals)
    {
        // Every goal gets the same localized string 3110.
        string goAction = ManualLangCommon.GetString(3110);
        BtnName.text = goAction;
    }

    public void SetQuestProcess(Goals goals)
    {
        // Shows progress as "cur/max", e.g. "3/5".
        Progress.text = goals.Cur + "/" + goals.Max;
    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    public void OnGetReward()
    {
        // Raises Evt_OnPressed first, so the claim handler runs before the guide event is sent.
        InvokeItemEvent(Evt_OnPressed);

        // Tells the guide system the "btn_bg" button was clicked so a tutorial step that waits for
        // it can go on.
        GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.GuideTargetClick, new WidgetGuideEventData(this, DynamicUIControlData.WidgetType.Button, "btn_bg"));
    }

    /// <summary>
    /// 跳转
    /// </summary>
    public void OnToLink()
    {
        // The base list calls GoToLink only for the DailyQuest and Quest types; other types ignore
        // this event.
        InvokeItemEvent(Evt_Link);
    }
}
