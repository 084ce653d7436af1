/*
 * A list tile for one cave-or-trial goal. Widget assembly binds a background sprite, two name
 * labels and a toggle by child name. SetContentImpl then fills them from a CaveOrTrialGoals,
 * choosing the outline colour, label side and background sprite from the goal's LogicType through
 * three switches. It also subscribes to the shared state-change event on ActivityGoals so the gray
 * state of the background follows later changes. A press goes back to the owning container through
 * OnAction as item event 0.
 */
using UnityEngine;

/// <summary>
/// 洞+神殿
/// </summary>
public class ListItem_CaveOrTrial : ASUIItemBase
{
    /// <summary>
    /// Event code passed to InvokeItemEvent when the tile is pressed; the container's listener
    /// tells events apart by this value.
    /// </summary>
    public const int Evt_OnPressed = 0;
    /// <summary>
    /// Background sprite names, one per logic type, picked in GetSpriteName.
    /// </summary>
    private const string SpriteName_CAVE_TIME_EXP = "stage_item_bg_temple";
    private const string SpriteName_CAVE_TIME_COIN = "stage_item_bg_factory";
    private const string SpriteName_TRIAL_MO_MIAN = "stage_item_bg_valley";
    private const string SpriteName_TRIAL_WULI_MIAN = "stage_item_bg_damned_city";
    private const string SpriteName_TRIAL_FEMAL = "stage_item_bg_valkyrie";

    /// <summary>
    /// Filled by OnAutoWidgetAssebled from the children "bg", "lab_name_left", "lab_name_right" and
    /// "toggle_name"; SetContentImpl uses all four without null checks, so they must be assembled
    /// before content is set.
    /// </summary>
    public UISprite BgSprite;
    public UILabel Name_Left;
    public UILabel Name_Right;
    public UIToggle Toggle;
    /// <summary>
    /// Goal currently shown; OnUpdateStateOfCaveOrTrial compares the incoming logic type with its
    /// LogicType.
    /// </summary>
    private CaveOrTrialGoals cotGoal;

    #region Interface
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);

        // Dispatches first by widget type, then by GameObject name; names not listed leave the
        // fields as they were.
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Sprite:
                {
                    SUISpriteWidget spWid = widget as SUISpriteWidget;
                    switch (spWid.sprite.name)
                    {
                        case "bg":
                            BgSprite = spWid.sprite;
                            break;
                    }
                }
                break;

            case DynamicUIControlData.WidgetType.Lable:
                {
                    SUILableWidget lableWid = widget as SUILableWidget;
                    switch (lableWid.lable.name)
                    {
                        case "lab_name_left":
                            Name_Left = lableWid.lable;
                            break;

                        case "lab_name_right":
                            Name_Right = lableWid.lable;
                            break;
                    }
                }
                break;

            case DynamicUIControlData.WidgetType.Toggle:
                {
                    SUIToggleWidget toggWid = widget as SUIToggleWidget;
                    switch (toggWid.toggle.name)
                    {
                        case "toggle_name":
                            Toggle = toggWid.toggle;
                            break;
                    }
                }
                break;
        }
    }

    public override void SetContentImpl(object content)
    {
        // Content of any other type returns early, with cotGoal becoming null and the labels and
        // sprite keeping what they showed before.
        cotGoal = content as CaveOrTrialGoals;
        if (cotGoal == null)
        {
            return;
        }

        SetNameColor(cotGoal.LogicType);
        // Both labels get the same text, so switching sides with the toggle never changes the
        // wording.
        Name_Left.text = cotGoal.Name;
        Name_Right.text = cotGoal.Name;
        Toggle.value = IsLeftGoalName(cotGoal.LogicType);

        string spriteName = GetSpriteName(cotGoal.LogicType);
        BgSprite.spriteName = spriteName;

        // Applies the goal's current state now instead of waiting for the next event.
        OnUpdateStateOfCaveOrTrial(cotGoal.LogicType, cotGoal);
        // Removing before adding keeps exactly one subscription when the same item is reused for
        // new content.
        ActivityGoals.GetInstance().OnStateChangeHandlerOfCaveOrTrial -= OnUpdateStateOfCaveOrTrial;
        ActivityGoals.GetInstance().OnStateChangeHandlerOfCaveOrTrial += OnUpdateStateOfCaveOrTrial;
    }
    #endregion

    private void OnUpdateStateOfCaveOrTrial(GoalsLogicType type, Goals goal)
    {
        // The event is shared by all tiles, so each tile reacts only to its own logic type.
        if (type != cotGoal.LogicType)
        {
            return;
        }

        // State -1 grays the tile background; any other state shows it in color.
        ColorUtils.GraySprite(BgSprite, goal.State == GoalsState.Lock);
    }

    /// <summary>
    /// 处理点击
    /// </summary>
    public void OnAction()
    {
        // Sends only the event code; the listener finds the goal through this item.
        InvokeItemEvent(Evt_OnPressed);
    }
    
    /// <summary>
    /// Logic types not listed get an empty sprite name.
    /// </summary>
    private string GetSpriteName(GoalsLogicType type)
    {
        string spriteStr = string.Empty;
        switch (type)
        {
            // For example, CAVE_TIME_EXP gives "stage_item_bg_temple".
            case GoalsLogicType.CAVE_TIME_EXP:
                spriteStr = SpriteName_CAVE_TIME_EXP;
                break;

            case GoalsLogicType.CAVE_TIME_COIN:
                spriteStr = SpriteName_CAVE_TIME_COIN;
                break;

            case GoalsLogicType.TRIAL_FEMAL:
                spriteStr = SpriteName_TRIAL_FEMAL;
                break;

            case GoalsLogicType.TRIAL_MO_MIAN:
                spriteStr = SpriteName_TRIAL_MO_MIAN;
                break;

            case GoalsLogicType.TRIAL_WULI_MIAN:
                spriteStr = SpriteName_TRIAL_WULI_MIAN;
                break;
        }

        return spriteStr;
    }

    /// <summary>
    /// Decides which name label is shown through the toggle; types not listed default to left.
    /// </summary>
    private bool IsLeftGoalName(GoalsLogicType type)
    {
        // For example, CAVE_TIME_EXP returns false, so SetContentImpl sets Toggle.value to false.
        bool isLeft = true;
        switch (type)
        {
            case GoalsLogicType.CAVE_TIME_EXP:
                isLeft = false;
                break;

            case GoalsLogicType.CAVE_TIME_COIN:
                isLeft = true;
                break;

            case GoalsLogicType.TRIAL_FEMAL:
                isLeft = false;
                break;

            case GoalsLogicType.TRIAL_MO_MIAN:
                isLeft = true;
                break;

            case GoalsLogicType.TRIAL_WULI_MIAN:
                isLeft = false;
                break;
        }
        return isLeft;
    }

    /// <summary>
    /// Only the outline/effect colour changes; the text colour itself is left as is. Unlisted types
    /// get white.
    /// </summary>
    private void SetNameColor(GoalsLogicType type)
    {
        // Each listed logic type has its own fixed colour, and both labels share it, so the look
        // stays the same whichever side is shown.
        Color nameColor = Color.white;
        switch (type)
        {
            case GoalsLogicType.CAVE_TIME_EXP:
                nameColor = ColorUtils.GetColor(126, 217, 111, 255);
                break;

            case GoalsLogicType.CAVE_TIME_COIN:
                nameColor = ColorUtils.GetColor(180, 203, 198, 255);
                break;

            case GoalsLogicType.TRIAL_FEMAL:
                nameColor = ColorUtils.GetColor(217, 159, 111, 255);
                break;

            case GoalsLogicType.TRIAL_MO_MIAN:
                nameColor = ColorUtils.GetColor(104, 212, 188, 255);
                break;

            case GoalsLogicType.TRIAL_WULI_MIAN:
                nameColor = ColorUtils.GetColor(178, 104, 220, 255);
                break;
        }

        Name_Left.effectColor = nameColor;
        Name_Right.effectColor = nameColor;
    }
}
