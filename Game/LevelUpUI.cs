/*
 * Builds the level-up summary list. On open, and again on each energy change, it asks the level
 * function table whether the current level unlocks a function, creates four or five LevelUpData
 * rows, sets the grid cell height for that count and repositions the container. Each row is drawn
 * by a LevelUpItem, which picks its layout by matching the row text against the same localized
 * strings assigned here, so GetInfo and LevelUpItem must keep the index-to-string mapping in step.
 * The widget fields must be assembled before OnOpen runs.
 */
using UnityEngine;

/// <summary>
/// Level-up summary popup, opened with the pre-level-up energy as an int parameter.
/// </summary>
public class LevelUpUI : AStein2DUIBase
{
    private SUIFactoryContainer levelUpinfoContainer;
    private UIButton quit;
    private UISprite background;

    private int oldEnergy = 0;
    /// <summary>
    /// Starts at 0 and is copied into every row; it changes only when an energy-change event
    /// arrives.
    /// </summary>
    private int newEnergy = 0;
	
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

    private TeamInfoModule Module
    {
        get
        {
            return _module as TeamInfoModule;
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
            case DynamicUIControlData.WidgetType.Container:
                {
                    SUIContainerWidget widgetContainer = widget as SUIContainerWidget;
                    levelUpinfoContainer = widgetContainer.container;
                    // The row prefab is loaded by name and given a LevelUpItem component if it
                    // lacks one, so each row created by SetContents draws a LevelUpData.
                    levelUpinfoContainer.SetPrefab(LoadGameObject("LevelUp_Item").EnsureComponent<LevelUpItem>());
                    break;
                }
            case DynamicUIControlData.WidgetType.Button:
                {
                    SUIButtonWidget buttonWidget= widget as SUIButtonWidget;
                    quit = buttonWidget.button;
                    break;

                }
            case DynamicUIControlData.WidgetType.Sprite:
                {
                    SUISpriteWidget spriteWidget = widget as SUISpriteWidget;
                    background = spriteWidget.sprite;
                    break;
                }
        }
    }

    public override void OnOpen(object param)
    {
        
        base.OnOpen(param);
        // The parameter is unboxed as int, so any other type throws.
        oldEnergy = (int)param;
        

        // Rows are built before subscribing; each later energy change rebuilds all rows.
        CreateTeamLevelInfo();
        GameRolePlayer.GetInstance().OnEnergyChange+=HandleOnEnergyChange;
    }

    public override void OnClose(object param)
    {
        base.OnClose(param);
        GameRolePlayer.GetInstance().OnEnergyChange-=HandleOnEnergyChange;
    }

    void HandleOnEnergyChange(sbyte evt, int curValue)
    {
        newEnergy = curValue;
            CreateTeamLevelInfo();
    }

    protected void CreateTeamLevelInfo()
    {
        
        int curLevel =GameRolePlayer.GetInstance().level;
        int unlockId = LevelFunctionDataForm.GetInstance().GetUnLockFunctionId(curLevel);
        // Rows 0-3 always appear; a fifth unlock row is added only when the new level unlocks a
        // function id above 0.
        int num = unlockId > 0 ? 5 : 4;
        levelUpinfoContainer.SetContents(GetInfo(num, unlockId));
        // The cell height is set after the contents and before Reposition, so the grid lays out
        // the new rows with the height that matches their count.
        DolayOut(num);
        levelUpinfoContainer.Reposition();
    }

    void DolayOut(int num)
    {
        int itencount= levelUpinfoContainer.Count;
        UIGrid table = levelUpinfoContainer.GetComponent<UIGrid>();
        // Four rows use 60-unit cells and five rows use 50, keeping the list height about the same
        // (240 vs 250).
        table.cellHeight = num == 4 ? 60:50;
    }

    protected object[] GetInfo(int num,int funId)
    {
        // A negative count clamps to 0 and yields an empty array; for example num = -1 gives
        // Mathf.Clamp(-1, 0, -1) = 0.
        num = Mathf.Clamp(num, 0, num);
        object[] contents = new object[num];
        for (int i = 0; i < num; i++)
        {
            LevelUpData temp = new LevelUpData();
            // Even-indexed rows get a background, giving alternating stripes.
            temp.isShow = (i % 2 == 0);
            temp.oldEnergy = GameRolePlayer.GetInstance().energyManager.oldEnergy;
            temp.newEnergy = newEnergy;
            // Index i picks localized string 1300 to 1304 in order; LevelUpItem maps these to
            // level, current energy, max energy, max hero level and the unlock name, so reordering
            // them changes what each row shows.
            if (i == 0)
            {
                temp.LevelUpInfo = ManualLangCommon.GetString(1300);
            }
            else if (i == 1)
            {
                temp.LevelUpInfo = ManualLangCommon.GetString(1301);
            }
            else if (i == 2)
            {
                temp.LevelUpInfo = ManualLangCommon.GetString(1302);
            }
            else if (i == 3)
            {
                temp.LevelUpInfo = ManualLangCommon.GetString(1303);
            }
            else if (i == 4)
            {
                temp.LevelUpInfo = ManualLangCommon.GetString(1304);
                FunctionState state = FunctionStateManager.GetInstance().Find(funId);
                // An unknown function id shows an empty name rather than failing.
                temp.unLockFunName = state == null ? string.Empty : state.Name;
            }

            contents[i] = temp;
        }
        return contents;
    }

    /// <summary>
    /// Both button handlers close the TeamInfo menu entry Setting_UI through the module.
    /// </summary>
    private void OnBtnQuitLevelUp()
    {
        Module.CloseUI((int)TeamInfoModule.TeamMenu.Setting_UI);
    }

    private void OnBtnMask()
    {
        Module.CloseUI((int)TeamInfoModule.TeamMenu.Setting_UI);
    }
    
}
/// <summary>
/// Plain row record passed as content to LevelUpItem; LevelUpInfo also serves as the key that
/// selects the row layout.
/// </summary>
public class LevelUpData
{
    public bool isShow;
    public string LevelUpInfo;
    public int oldEnergy;
    public int newEnergy;
    /// <summary>
    /// Defaults to empty, so rows 0-3, which never set it, carry no unlock name.
    /// </summary>
    public string unLockFunName=string.Empty;
}
