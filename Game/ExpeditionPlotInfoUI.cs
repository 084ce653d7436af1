/*
 * Fills a third-layer popup about one expedition opponent. OnAutoWidgetAssebled keeps labels by
 * name and every other widget by type alone. InitUI gives the hero container its item prefab.
 * OnOpen takes an ExpeditionPlotRoleData and looks up the stage record by its index. It sets the
 * fight button from that record, then InitData fills the labels, the icon and the hero list.
 * StartFight uses the stored index to open team selection.
 */
using UnityEngine;

/// <summary>
/// Popup showing an opponent's name, level, heroes and stage position, with a fight button while
/// the stage is still unpassed.
/// </summary>
public class ExpeditionPlotInfoUI : AStein2DUIBase
{
    private UILabel _roleLevel;
    private UILabel _roleName;
    private UILabel _plotIndexText;
    private SUIFactoryContainer _heroContainer;
    private UIIcon _roleIcon;
    private UIButton _fightBtn;
    /// <summary>
    /// Kept so that StartFight can pass the stage to team selection after OnOpen returns.
    /// </summary>
    private byte index;

    #region Component Name
    /// <summary>
    /// Names used to tell the three labels apart. The containers, sprites and buttons are taken by
    /// type alone, so a later widget of one of those types replaces the earlier one.
    /// </summary>
    public class ComponentName
    {
        public const string RoleLevel = "player_level_text";
        public const string RoleName = "player_name_text";
        public const string HeroItem = "hero_item";
        public const string FightBtnName = "fight_btn";
        public const string PlotIndex = "plot_index_text";
    }
    #endregion

    private ExpeditionModule expeditionModule
    {
        get
        {
            // Gives null when the owning module is not an ExpeditionModule.
            return _module as ExpeditionModule;
        }
    }

    public override SteinUILayer ownerLayer
    {
        get
        {
            return SteinUILayer.ThirdPopup;
        }
    }

    public override float Thickness
    {
        get
        {
            return 10;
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

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType,
            ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                var lableWidget = widget as SUILableWidget;
                // A label whose GameObject name matches none of these cases is ignored.
                switch (lableWidget.lable.name)
                {
                    case ComponentName.RoleLevel:
                        _roleLevel = lableWidget.lable;
                        break;
                    case ComponentName.RoleName:
                        _roleName = lableWidget.lable;
                        break;
                    case ComponentName.PlotIndex:
                        _plotIndexText = lableWidget.lable;
                        break;
                }
                break;

            case DynamicUIControlData.WidgetType.Container:
                var containerWidget = widget as SUIContainerWidget;
                _heroContainer = containerWidget.container;
                break;

            case DynamicUIControlData.WidgetType.Sprite:
                var spriteWidget = widget as SUISpriteWidget;
                _roleIcon = spriteWidget.sprite.GetComponent<UIIcon>();
                break;

            case DynamicUIControlData.WidgetType.Button:
                var buttonWiget = widget as SUIButtonWidget;
                _fightBtn = buttonWiget.button;
                break;
        }
    }

    protected override void InitUI()
    {
        // Each entry later passed to the hero container is drawn by an ExpeditionPlotHeroItem
        // built from this prefab. InitData therefore needs this to have run first.
        _heroContainer.SetPrefab(LoadGameObject("hero_item").EnsureComponent<ExpeditionPlotHeroItem>());
    }

    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        var plotRoleData = param as ExpeditionPlotRoleData;
        // If the param is not stage data, the popup keeps whatever it showed before.
        if (plotRoleData == null)
        {
            return;
        }
        index = plotRoleData.index;
        // Name, icon, level and pass state come from the data manager's stage record, not from the
        // role data. The role data supplies only the index and the hero list.
        var plotData = ExpeditionDataManager.GetInstance().GetPlotData(plotRoleData.index);
        // A passed stage cannot be fought again, so its fight button is hidden.
        if(plotData.isPass)
        {
            NGUITools.SetActive(_fightBtn.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(_fightBtn.gameObject, true);
        }
        InitData(plotRoleData, plotData);
    }

    private void InitData(ExpeditionPlotRoleData roleData, ExpeditionPlotData plotData)
    {
        _roleName.text = plotData.roleName;
        _roleIcon.IconID = plotData.iconId;
        _roleLevel.text = plotData.roleLevel.ToString();
        // Each hero in the list becomes the content of one ExpeditionPlotHeroItem. That item draws
        // only entries that are ExpeditionPlotHeroData.
        _heroContainer.SetContents(roleData.heroList.ToArray());
        // The total is the number of records in the manager's stage list.
        var totalCount = ExpeditionDataManager.GetInstance().plotDataList.Count;
        // Shown as the stage index over the total stage count, for example 4/15.
        _plotIndexText.text = plotData.index + "/" + totalCount;
    }

    public override void OnClose(object param)
    {
        base.OnClose(param);
    }

    /// <summary>
    /// Opens team selection for this stage, then closes the popup.
    /// </summary>
    private void StartFight()
    {
        // TeamSelectType.Expedition together with the stored index tells team selection which
        // stage the team is chosen for.
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open,
                SteinModuleId.Team, 0, new TeamParamData(TeamSelectType.Expedition, index)));
        Close();
    }

    private void OnCloseBtnClick()
    {
        Close();
    }
}
