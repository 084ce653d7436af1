/*
 * Displays the player's team card and keeps it current. OnOpen fills each label, the icon and the
 * experience bar from GameRolePlayer and the level table row for the current level, then
 * subscribes to level, name and icon events, which OnClose removes again. Level changes refresh
 * the level label and the bar from the new level's row, while name and icon events copy the new
 * value straight into TeamName and playerIcon. Buttons go through TeamInfoModule to open the
 * rename or icon dialogs or to close this panel. The widget fields are filled by
 * OnAutoWidgetAssebled and must be set before OnOpen runs.
 */
using UnityEngine;

/// <summary>
/// Shows the player's level, experience, max hero level, id, name and icon, and updates them
/// through player events.
/// </summary>
public class TeamInfoUI : AStein2DUIBase
{
    private UILabel TeamInfo_Level_Num;
    private UILabel TeamInfo_EXP_Num;
    private UILabel TeamInfo_MaxLevel_Num;
    private UILabel TeamInfo_UserID_Num;
    public UILabel TeamName;
    protected UIIcon playerIcon;
    private UIProgressBar progressBar;
	
    public override float Thickness
    {
        get
        {
            return 10.0f;
        }
    }

    /// <summary>
    /// Shown on the SecondPopup layer, while the rename and level-up dialogs use FrontAlert.
    /// </summary>
    public override SteinUILayer ownerLayer
    {
        get
        {
            return SteinUILayer.SecondPopup;
        }
    }

    protected override void ManualAssembleUI()
    {
        
    }

    private TeamInfoModule Module
    {
        get
        {
            return _module as TeamInfoModule;
        }
    }

    protected override void InitUI()
    {
    }

    void UpdateProgressBar(CombatTeamLevelData levelData)
    {
        // For example, curExp 30 with maxExp 120 shows "30/120" and sets the bar to 0.25.
        TeamInfo_EXP_Num.text = GameRolePlayer.GetInstance().curExp.ToString() + "/" + levelData.maxExp;
        // The float cast avoids integer division; a maxExp of 0 would make the bar value infinite
        // or NaN.
        progressBar.value =(float)GameRolePlayer.GetInstance().curExp/levelData.maxExp;
    }

    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        // The table row is fetched once and shared by the max-level label and the experience bar
        // below.
        CombatTeamLevelData curCombatTeamLevelData = CombatTeamLevelDataForm.GetInstance().GetData(GameRolePlayer.GetInstance().level);
        GameRolePlayer.GetInstance().OnLevelChange += HandleOnLevelChange;

        TeamInfo_Level_Num.text = GameRolePlayer.GetInstance().level.ToString();
        TeamInfo_MaxLevel_Num.text = curCombatTeamLevelData.heroMaxLevel.ToString();

        TeamInfo_UserID_Num.text = GameRolePlayer.GetInstance().roleId.ToString();
        TeamName.text = GameRolePlayer.GetInstance().roleName;

        playerIcon.IconID = GameRolePlayer.GetInstance().RoleIconId;

        UpdateProgressBar(curCombatTeamLevelData);
        

        // Each += here is paired with a -= in OnClose; leaving one out would keep a closed panel
        // receiving events and stack duplicate handlers when it is reopened.
        GameRolePlayer.GetInstance().OnNameChange += HandleOnNameChange;
        GameRolePlayer.GetInstance().OnIconChange += HandleOnIconChange;
    }
    public override void OnClose(object param)
    {
        base.OnClose(param);
        GameRolePlayer.GetInstance().OnLevelChange -= HandleOnLevelChange;
        GameRolePlayer.GetInstance().OnNameChange -= HandleOnNameChange;
        GameRolePlayer.GetInstance().OnIconChange -= HandleOnIconChange;
    }
    
    void HandleOnLevelChange(int curValue)
    {
        Debug.Log("[teaminfo ui =======  handleonlevelchange]" + curValue);
        // Only the level label and the bar change here; the max hero level label keeps the value
        // written in OnOpen.
        TeamInfo_Level_Num.text = curValue.ToString();
        // After a level change the bar uses the table row for curValue, as OnOpen uses
        // the row for the current level.
        CombatTeamLevelData curCombatTeamLevelData = CombatTeamLevelDataForm.GetInstance().GetData(curValue);
        UpdateProgressBar(curCombatTeamLevelData);
    }

    void HandleOnIconChange(int iconID)
    {
        // Icon ids from the event are applied directly; the player's RoleIconId is read only on
        // open.
        playerIcon.IconID = iconID;
    }

    void HandleOnNameChange(string name)
    {
        TeamName.text = name;
    }

    public void OnCloseMenu()
    {
        Module.CloseUI( (int)TeamInfoModule.TeamMenu.TeamInfo_UI );
    }

   	public void OnChangeName()
	{
        // A confirmed rename raises OnNameChange, which HandleOnNameChange uses to update TeamName
        // while this panel is open.
        Module.OpenUI((int)TeamInfoModule.TeamMenu.ChangeName_UI);
	}
	
	public void OnChangePhoto()
	{
        Module.OpenUI((int)TeamInfoModule.TeamMenu.ChangeIcon_UI);
	}

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);

        switch( widgetType )
        {
            case DynamicUIControlData.WidgetType.Lable:
                {
                    SUILableWidget lableWidget = widget as SUILableWidget;
                    switch( lableWidget.lable.name )
                    {
                        case "TeamInfo_Level_Num":
                            {
                                TeamInfo_Level_Num = lableWidget.lable;
                                break;
                            }
                        case "TeamInfo_EXP_Num":
                            {
                                TeamInfo_EXP_Num = lableWidget.lable;
                                break;
                            }
                        case "TeamInfo_MaxLevel_Num":
                            {
                                TeamInfo_MaxLevel_Num = lableWidget.lable;
                                break;
                            }
                        case "TeamInfo_UserID_Num":
                            {
                                TeamInfo_UserID_Num = lableWidget.lable;
                                break;
                            }
                        // The layout's name label is the generic "Label", so any other label with
                        // that name would replace TeamName.
                        case "Label":
                            {
                                TeamName = lableWidget.lable;
                                break;
                            }
                    }
                    break;
                }
            case DynamicUIControlData.WidgetType.Sprite:
                {
                    SUISpriteWidget spriteWidget = widget as SUISpriteWidget;
                    // Every sprite widget assigned here overwrites playerIcon, so the last one
                    // assembled wins.
                    playerIcon = spriteWidget.sprite.GetComponent<UIIcon>();
                    break;
                }
            case DynamicUIControlData.WidgetType.ProgressBar:
                {
                   // progressBar must be assembled before OnOpen, since UpdateProgressBar writes
                   // to it without a null check.
                   SUIProgressBarWidget barWidget = widget as SUIProgressBarWidget;
                   progressBar = barWidget.progressbar;
                   break;
                }
        }

    }

    public void OnBtnSetting()
    {
    }

    private void OnBtnQuit()
    {
        // Same effect as OnCloseMenu: both close TeamInfo_UI through the module.
        Module.CloseUI((int)TeamInfoModule.TeamMenu.TeamInfo_UI);
    }
    
}
