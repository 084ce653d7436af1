/// <summary>
/// 目标完成界面
/// </summary>
public class GoalsFinishedUI : AStein2DUIBase
{
    /// <summary>
    /// Shows the reward title of the current GoalsRewardData.
    /// </summary>
    private UILabel _lab_Title;

    private SUIFactoryContainer rewardsContainer;

    UIScrollView _scroll;
    UISprite _winBg;
    UISprite _rewardBg;
    /// <summary>
    /// Set by each SetUIData call. It becomes null when the content is not a GoalsRewardData, and
    /// then nothing else changes.
    /// </summary>
    GoalsRewardData _goals;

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
        // Placed on the third popup layer, unlike the list UIs, which use the second.
        get { return SteinUILayer.ThirdPopup; }
    }


    protected override void ManualAssembleUI() {
    }

    protected override void InitUI() {
        this.SetPrefab<ListItem_CommonReward>(
            rewardsContainer, "listitem_goalsfinish", Module);
    }
   
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget) {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget lableWidget = widget as SUILableWidget;
                switch (lableWidget.lable.name)
                {
                    case "lab_goalsName":
                        _lab_Title = lableWidget.lable;
                        break;
                }
                break;

            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget spriteWidget = widget as SUISpriteWidget;
                switch (spriteWidget.sprite.name)
                {
                    case "bg":
                        // Background sprite, resized by SynHeight on every SetUIData.
                        _winBg = spriteWidget.sprite;
                        // These heights are read from the prefab when the widgets are assembled.
                        // SynHeight does not use them.
                        MAXHEIGHT_WINBG = _winBg.height;
                        break;
                    case "reward_bg":
                        // Reward area sprite, resized together with the background.
                        _rewardBg = spriteWidget.sprite;
                        MAXHEIGHT_REWARDBG = _rewardBg.height;
                        break;
                }
                break;

            case DynamicUIControlData.WidgetType.Container:
                SUIContainerWidget containerWidget = widget as SUIContainerWidget;
                switch (containerWidget.container.name)
                {
                    case "rewardlist_uigrid":
                        // The reward list whose contents SetUIData replaces each time.
                        rewardsContainer = containerWidget.container;
                        this.SetPrefab<ListItem_CommonReward>(
                            rewardsContainer, "listitem_goalsfinish",Module);
                        break;
                }
                break;
        }
    }

    int MAXHEIGHT_WINBG;
    int MAXHEIGHT_REWARDBG;

    public override void OnOpen(object param)
    {
        base.OnOpen(param);


        // SetUIData is public, so the same window can be refilled with new reward data without
        // reopening.
        SetUIData(param);
    }
    public void SetUIData(object content)
    {
        _goals = content as GoalsRewardData;

        // With no data, the title, list and sizes keep what the previous call set.
        if (_goals == null)
        {
            return;
        }
        
        _lab_Title.text = _goals.rewardTitle;

        // rewards must not be null, because its length is used right after.
        rewardsContainer.SetContents(_goals.rewards, -1);
        // Reposition lays the new reward items out in the grid before the backgrounds are resized.
        rewardsContainer.Reposition();

        // Each reward counts as one line, so the reward count sets the window size.
        SynHeight(_goals.rewards.Length);
    }

    private void Submit()
    {
        // Closes with a null parameter. Nothing else is cleaned up here.
        Close(null);
    }



    /// <summary>
    /// Most lines the reward area is sized for. Counts above this use this many lines.
    /// </summary>
    int LINECOUNT = 3;
    /// <summary>
    /// Pixel height of one reward line.
    /// </summary>
    int LINEHEIGHT = 50;
    private void SynHeight(int num)
    {

        // The count is clamped to 1 through 3 lines, and zero or an out-of-range count uses 3. For
        // example, 2 rewards give 100, so the background is 270 and the reward area is 110.
        int lineNum = (num <= 0 || num > LINECOUNT) ? LINECOUNT : num;

        // For example, 3 rewards give 150, so the background is 320 and the reward area is 160.
        int scrollHeight = lineNum * LINEHEIGHT;

        _winBg.height = scrollHeight + 170;
        _rewardBg.height = scrollHeight + 10;
    }
}
