/*
 * Renders one participant's fight record from an ArenaFightHistoryData: win or loss and attacker
 * or defender badges, the player's icon, level and name, and that participant's heroes in a nested
 * container. OnAdd gives the hero container SimpleHeroItem items built from the
 * arena_defensive_hero_item prefab. SetContentImpl refills that container from pvpHeroList each
 * time content is set.
 */
using UnityEngine;

public class FightRecordDetailItem :ASUIItemBase
{
    private UILabel _playerLevelLabel;
    private UILabel _playerNameLabel;

    private UIIcon _playerIcon;
    private SUIFactoryContainer _heroContainer;
    private UISprite _winFlag;
    private UISprite _campFlag;
    /// <summary>
    /// Labels and sprites are matched by name, but the container is bound by type alone, so the
    /// last container widget assembled becomes _heroContainer; OnAdd needs it to be set.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch(widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget l = widget as SUILableWidget;
                switch(l.lable.name)
                {
                    case ComponentName.PlayerLevel:
                        _playerLevelLabel = l.lable;
                        break;
                    case ComponentName.PlayerName:
                        _playerNameLabel = l.lable;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget s = widget as SUISpriteWidget;
                switch(s.sprite.name)
                {
                    case ComponentName.Icon:
                        _playerIcon = s.sprite.GetComponent<UIIcon>();
                        break;
                    case ComponentName.WinFlag:
                        _winFlag = s.sprite;
                        break;
                    case ComponentName.CampFlag:
                        _campFlag = s.sprite;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Container:
                SUIContainerWidget c = widget as SUIContainerWidget;
                _heroContainer = c.container;
                break;
        }
    }

    public override void OnAdd()
    {
        base.OnAdd();
        SetModule(SteinModuleId.Arena);
        _heroContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<SimpleHeroItem>(LoadGameObject(ComponentName.PlayerItem)));
    }

    public override void SetContentImpl(object content)
    {
        if (content == null)
        {
            return;
        }
        // Stored before the type check, so content of another type is kept while the old display
        // stays unchanged.
        _content = content;

        ArenaFightHistoryData fightHistoryData = content as ArenaFightHistoryData;
        if (fightHistoryData == null)
        {
            return;
        }
        if (fightHistoryData.winFlag)
        {
            _winFlag.spriteName = ComponentName.WinSpriteName;
        }
        else
        {
            _winFlag.spriteName = ComponentName.LoseSpriteName;
        }
        // isChallengeCamp picks the attacker badge, anything else the defender badge.
        if (fightHistoryData.isChallengeCamp)
        {
            _campFlag.spriteName = ComponentName.ChallengerSpriteName;
        }
        else
        {
            _campFlag.spriteName = ComponentName.DefenderSpriteName;
        }
        _playerIcon.IconID = fightHistoryData.IconId;
        _playerLevelLabel.text = fightHistoryData.level.ToString();
        _playerNameLabel.text = fightHistoryData.roleName;
        // The hero list is turned into an array and replaces the container's whole contents on
        // each call.
        _heroContainer.SetContents(fightHistoryData.pvpHeroList.ToArray());
    }

    /// <summary>
    /// Node names matched in OnAutoWidgetAssebled and the badge sprite names; PlayerItem is the
    /// hero item prefab loaded in OnAdd.
    /// </summary>
    public class ComponentName
    {
        public const string PlayerLevel = "player_level_label";
        public const string PlayerName = "player_name_label";

        public const string WinFlag = "win_flag_sprite";
        public const string CampFlag = "camp_flag_sprite";
        public const string Icon = "player_icon";
        public const string heroContainer = "player_team_container";

        public const string WinSpriteName = "arena_win";
        public const string LoseSpriteName = "arena_lost";
        public const string ChallengerSpriteName = "arena_atk";
        public const string DefenderSpriteName = "arena_def";

        public const string PlayerItem = "arena_defensive_hero_item";
    }

}
