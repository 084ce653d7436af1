/*
 * Row for one side of an arena record, filled from an ArenaFightHistoryData. Assembly captures
 * widgets by type and by label name, and InitItemImpl gives the hero container its prefab.
 * SetContentImpl writes the level, name, icon and hero line-up, then the two rank-change texts.
 * The rank change is rankBeforeBattle minus rankAfterBattle, so a positive value means the rank
 * number fell, which is shown as a rise.
 */
using UnityEngine;
using System;

public class FightRecordDetailItem : ASUIItemBase
{
    /// <summary>
    /// 玩家等级信息文本控件 ({玩家等级数字})
    /// </summary>
    private UILabel _playerLevelLabel;
    /// <summary>
    /// 玩家姓名
    /// </summary>
    private UILabel _playerNameLabel;
    /// <summary>
    /// 玩家排名变化文本
    /// </summary>
    private UILabel _rankChangeLabel;
    /// <summary>
    /// 胜利排名变化文本
    /// </summary>
    private UILabel _winRankChangeLabel;
    /// <summary>
    /// 玩家头像图片
    /// </summary>
    private UIIcon _playerIcon;
    /// <summary>
    /// 英雄展示容器
    /// </summary>
    private SUIFactoryContainer _heroContainer;

    //------------------UI常量配置----------------

    public class ComponentName
    {
        public const string PlayerLevel = "player_level_label";
        public const string PlayerName = "player_name_label";
        public const string PlayerId = "user_id_label";
        public const string RankChange = "rank_change_text_label";
        public const string WinRankChange = "win_rank_change_value_label";
        
    }

    //------------------继承接口和方法------------

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget lableWidget = widget as SUILableWidget;
                switch (lableWidget.lable.name)
                {
                    case ComponentName.PlayerLevel:
                        _playerLevelLabel = lableWidget.lable;
                        break;
                    case ComponentName.PlayerName:
                        _playerNameLabel = lableWidget.lable;
                        break;
                    case ComponentName.RankChange:
                        _rankChangeLabel = lableWidget.lable;
                        break;
                    case ComponentName.WinRankChange:
                        _winRankChangeLabel = lableWidget.lable;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Icon:
                SUISpriteWidget spriteWidget = widget as SUISpriteWidget;
                // The player icon arrives as an Icon widget and is taken from the UIIcon component
                // on its sprite.
                _playerIcon = spriteWidget.sprite.GetComponent<UIIcon>();
                break;
            case DynamicUIControlData.WidgetType.Container:
                SUIContainerWidget container = widget as SUIContainerWidget;
                _heroContainer = container.container;
                break;
        }
    }

    protected override void InitItemImpl()
    {
        // Hero cells use the fight_history_hero_item prefab, each a SimpleHeroItem that
        // SetContentImpl fills with HeroSimpleData.
        _heroContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<SimpleHeroItem>(LoadGameObject("fight_history_hero_item")));
    }

    public override void SetContentImpl(object content)
    {
        if (content == null)
        {
            return;
        }
        ArenaFightHistoryData data = content as ArenaFightHistoryData;
        if (data == null)
        {
            return;
        }
        // The level uses a colon, so level 40 shows as "LV:40".
        _playerLevelLabel.text = "LV:" + data.level.ToString();
        _playerNameLabel.text = data.roleName;
        _playerIcon.IconID = data.IconId;
        this._heroContainer.SetContents(data.pvpHeroList.ToArray());
        // Before 20 and after 12 gives 8, shown as "rank_up" 8; before 12 and after 20 gives -8,
        // shown as "rank_down" 8.
        int changeValue = data.rankBeforeBattle - data.rankAfterBattle;
        if (changeValue != 0)
        {
            if (changeValue > 0)
            {
                LanguageManager.GetInstance().UpdateLable("rank_up", this._rankChangeLabel, changeValue.ToString());
            }
            else
            {
                LanguageManager.GetInstance().UpdateLable("rank_down", this._rankChangeLabel, Math.Abs(changeValue).ToString());
            }
        }
        else
        {
            // With no change the text is left blank.
            _rankChangeLabel.text = "";
        }
        // The second label gets a rank figure only for the winning side; the losing side always
        // gets "simple_no_change".
        if (data.winFlag)
        {
            if (changeValue != 0)
            {
                // Uses the same signed changeValue with the "rank_up" text.
                LanguageManager.GetInstance().UpdateLable("rank_up", this._winRankChangeLabel, changeValue.ToString());
            }
            else
            {
                _winRankChangeLabel.text = "";
            }
        }
        else
        {
            LanguageManager.GetInstance().UpdateLable("simple_no_change", this._winRankChangeLabel, "");
        }
            



    }
}
