/*
 * Shows one opponent's level, name, power, rank, icon and hero lineup in a popup on the third
 * popup layer. As widgets are assembled, labels are stored by object name, and the container and
 * the sprite's icon are kept. InitUI then gives the container its hero item prefab, which needs
 * _heroContainer to be set already. Each OnOpen with an ArenaPlayerData writes that player's
 * values into all of these.
 */
using UnityEngine;

/// <summary>
/// Popup showing an opponent's details and defending lineup; it is not placed on the UI stack.
/// </summary>
public class ArenaPlayerDetailUI : AStein2DUIBase
{
    /// <summary>
    /// 玩家等级标签
    /// </summary>
    private UILabel _playerLevel;
    /// <summary>
    /// 玩家姓名标签
    /// </summary>
    private UILabel _playerName;
    /// <summary>
    /// 玩家战力标签
    /// </summary>
    private UILabel _fightPower;
    /// <summary>
    /// 玩家当前排名
    /// </summary>
    private UILabel _currentRank;
    /// <summary>
    /// 玩家头像
    /// </summary>
    private UIIcon _playerIcon;
    /// <summary>
    /// 玩家竞技场布阵展示容器
    /// </summary>
    private SUIFactoryContainer _heroContainer;

    //-------------------UI配置常量--------------

    public class ComponentName
    {
        /// <summary>
        /// {玩家等级}
        /// </summary>
        public const string PlayerLevel = "player_level_label";
        /// <summary>
        /// {玩家姓名}
        /// </summary>
        public const string PlayerName = "player_name_label";
        /// <summary>
        /// {玩家战力}
        /// </summary>
        public const string FightPower = "fight_power_value_label";
        /// <summary>
        /// {玩家当前排名}
        /// </summary>
        public const string CurrentRank = "rank_value_label";
        /// <summary>
        /// {玩家布阵英雄项}
        /// </summary>
        public const string HeroItem = "arena_defensive_hero_item";
    }

    //-------------------继承接口和方法-------

    public override float Thickness
    {
        get { return 10f; }
    }

    public override SteinUILayer ownerLayer
    {
        get { return SteinUILayer.ThirdPopup; }
    }

    public override bool UseUIStack
    {
        get { return false; }
    }

    public override bool HideStack
    {
        get { return false; }
    }

    /// <summary>
    /// Nothing is wired by hand; every field is filled in OnAutoWidgetAssebled.
    /// </summary>
    protected override void ManualAssembleUI()
    {
    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget lableWidget = widget as SUILableWidget;
                // Labels are matched by object name and any others are ignored. ShowPlayerInfo
                // writes to all four fields, so each prefab label must keep its name.
                switch (lableWidget.lable.name)
                {
                    case ComponentName.CurrentRank:
                        _currentRank = lableWidget.lable;
                        break;
                    case ComponentName.FightPower:
                        _fightPower = lableWidget.lable;
                        break;
                    case ComponentName.PlayerName:
                        _playerName = lableWidget.lable;
                        break;
                    case ComponentName.PlayerLevel:
                        _playerLevel = lableWidget.lable;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Container:
                // Any container widget is taken as the lineup container, so when there is more
                // than one, the last one assembled is kept.
                SUIContainerWidget container = widget as SUIContainerWidget;
                _heroContainer = container.container;
                break;
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget iconWidget = widget as SUISpriteWidget;
                // Any sprite is taken as the player icon, and GetComponent returns null when that
                // sprite has no UIIcon.
                _playerIcon = iconWidget.sprite.GetComponent<UIIcon>();
                break;
        }
    }

    protected override void InitUI()
    {
        // The prefab named by HeroItem becomes the template for every lineup entry that
        // ShowPlayerInfo passes to the container.
        _heroContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<SimpleHeroItem>(LoadGameObject(ComponentName.HeroItem)));
    }

    /// <summary>
    /// Fields are updated only for ArenaPlayerData input, otherwise the last player's values stay
    /// on screen.
    /// </summary>
    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        ArenaPlayerData item = param as ArenaPlayerData;
        if (item == null)
        {
            return;
        }
        ShowPlayerInfo(item);

    }

    public override void OnClose(object param)
    {
        base.OnClose(param);
    }

    private void ShowPlayerInfo(ArenaPlayerData playerData)
    {
        this._fightPower.text = playerData.fightPower.ToString();
        this._currentRank.text = playerData.rank.ToString();
        this._playerIcon.IconID = playerData.roleIcon;
        // Level gets an "LV." prefix, e.g. level 45 shows LV.45, while rank and power are shown as
        // plain numbers.
        this._playerLevel.text = "LV." + playerData.level.ToString();
        this._playerName.text = playerData.roleName;
        // ToArray copies the list, so entries added to or removed from pvpHeroList afterwards are
        // not shown until the next open.
        this._heroContainer.SetContents(playerData.pvpHeroList.ToArray());
    }

    private void MaskClick()
    {
        this.Close();
    }
}
