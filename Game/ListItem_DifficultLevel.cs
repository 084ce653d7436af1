/// <summary>
/// Row for a difficulty-level list. DifficultLevelGoalsData bundles a level index, its
/// cave-or-trial goal and its plot data. ListItem_DifficultLevel binds named widgets and renders
/// that data as an icon, a localized name and a consumption number, graying the icon when the
/// player's level is below the plot's join level. OnAction raises Evt_OnPressed for the owning
/// container.
/// </summary>
public class DifficultLevelGoalsData
{
    public int levelId = -1;
    public LoopPlotData plotData;
    public CaveOrTrialGoals caveGoals;
    /// <summary>
    /// Stores the given references as they are, with no null checks; the row later dereferences
    /// both caveGoals and plotData.
    /// </summary>
    public DifficultLevelGoalsData(int index, CaveOrTrialGoals goals, LoopPlotData pData)
    {
        levelId = index;
        caveGoals = goals;
        plotData = pData;
    }
}

public class ListItem_DifficultLevel : ASUIItemBase
{
    public const int Evt_OnPressed = 0;
    /// <summary>
    /// Sprite names for difficulty indices 0 to 3; GetIconName falls back to the first for any
    /// other index.
    /// </summary>
    private const string IconName_lv1 = "difficulty1";
    private const string IconName_lv2 = "difficulty2";
    private const string IconName_lv3 = "difficulty3";
    private const string IconName_lv4 = "difficulty4";

    /// <summary>
    /// Filled by OnAutoWidgetAssebled; SetContentImpl dereferences LvSprite, Name_Lv and Num_Cons,
    /// so each must have been bound from the row layout.
    /// </summary>
    public UISprite LvSprite;
    public UIButton BtnIcon;
    public UILabel Name_Lv;
    public UILabel Num_Cons;

    #region Interface
    /// <summary>
    /// Binds widgets by object name: 'icon_level', 'up_sprite_bg', 'lab_levelname' and
    /// 'lab_cons_value'; widgets with other names are ignored.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);

        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Sprite:
                {
                    SUISpriteWidget spWid = widget as SUISpriteWidget;
                    switch (spWid.sprite.name)
                    {
                        case "icon_level":
                            LvSprite = spWid.sprite;
                            break;
                    }
                }
                break;

            case DynamicUIControlData.WidgetType.Button:
                {
                    SUIButtonWidget buttonWid = widget as SUIButtonWidget;
                    switch (buttonWid.button.name)
                    {
                        case "up_sprite_bg":
                            BtnIcon = buttonWid.button;
                            break;
                    }
                }
                break;

            case DynamicUIControlData.WidgetType.Lable:
                {
                    SUILableWidget lableWid = widget as SUILableWidget;
                    switch (lableWid.lable.name)
                    {
                        case "lab_levelname":
                            Name_Lv = lableWid.lable;
                            break;

                        case "lab_cons_value":
                            Num_Cons = lableWid.lable;
                            break;
                    }
                }
                break;
        }
    }

    public override void SetContentImpl(object content)
    {
        DifficultLevelGoalsData data = content as DifficultLevelGoalsData;
        // Content of any other type leaves the row unchanged.
        if (data == null)
        {
            return;
        }

        string iconStr = GetIconName(data);
        LvSprite.spriteName = iconStr;
        Name_Lv.text = GetLevelName(data);
        Num_Cons.text = data.caveGoals.consumption.ToString();

        LoopPlotData plotData = data.plotData;
        // Equal level counts as joined: player level 20 with joinLevel 20 shows in color, and
        // level 19 is grayed.
        bool isJonin = GameRolePlayer.GetInstance().level >= plotData.source.joinLevel;
        ColorUtils.GraySprite(LvSprite, !isJonin);
    }
    #endregion

    /// <summary>
    /// 处理点击
    /// </summary>
    public void OnAction()
    {
        // Raises event 0 to the container's item-event listeners.
        InvokeItemEvent(Evt_OnPressed);
    }

    /// <summary>
    /// levelId 2 gives "difficulty3"; levelId 5 or -1 hits no case and keeps the "difficulty1"
    /// default.
    /// </summary>
    public string GetIconName(DifficultLevelGoalsData levelData)
    {
        string iconStr = IconName_lv1;
        switch (levelData.levelId)
        {
            case 0:
                iconStr = IconName_lv1;
            break;

            case 1:
                iconStr = IconName_lv2;
                break;

            case 2:
                iconStr = IconName_lv3;
                break;

            case 3:
                iconStr = IconName_lv4;
                break;
        }

        return iconStr;
    }

    public string GetLevelName(DifficultLevelGoalsData levelData)
    {
        // The string id is 3200 offset by levelId: levelId 0 reads 3200 and levelId 3 reads 3203.
        return ManualLangCommon.GetString(3200 + levelData.levelId);
    }
}
