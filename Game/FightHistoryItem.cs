/*
 * List row for one arena battle record. It shows the local player's side as hero markers, how long
 * ago the battle happened, and either a win marker or a rank-change text. OnAutoWidgetAssebled
 * captures labels by object name and anchors by uiReference, and InitItemImpl then sets the hero
 * marker prefab. SetContentImpl reads an ArenaFightHistoryItemData whose winFlag and
 * isChallengerFlag are already from the local player's point of view. OnHide hides the row and
 * passes null to the marker container.
 */
using System;
using System.Linq;
using UnityEngine;

public class FightHistoryItem : ASUIItemBase
{
    /// <summary>
    /// 简易血量标记展示列表
    /// </summary>
    private SUIFactoryContainer _hpContainer;
    /// <summary>
    /// 简易血量标记标题
    /// </summary>
    private TweenAlpha _hpTag;
    /// <summary>
    /// 胜利/失败时间文本
    /// </summary>
    private UILabel _timeLabel;
    /// <summary>
    /// 排名信息文本
    /// </summary>
    private UILabel _rankChangeLabel;
    /// <summary>
    /// 挑战胜利/失败文本
    /// </summary> 
    private GameObject _winGo;
    //------------------UI常量配置--------------

    public class ComponentName
    {
        /// <summary>
        /// 简易血量标记项 预设
        /// </summary>
        public const string SimpleHpItem = "simple_hp_item";
        /// <summary>
        /// 简易血量标记显示容器
        /// </summary>
        public const string SimpleHpContainer = "[anc]simple_hp_group";
        /// <summary>
        /// 简易血量标记标题
        /// </summary>
        public const string SimpleHpTag = "[anc]hp_tag_anim_node";
        /// <summary>
        /// {战斗持续的时间文本}
        /// </summary>
        public const string TimeLabel = "fight_start_time_label";
        /// <summary>
        /// {排名变化文本},顺序括号无法表示
        /// </summary>
        public const string RankChangeLabel = "rank_change_text_label";
        /// <summary>
        /// 【"挑战胜利！"】对象
        /// </summary>
        public const string WinGo = "win_tip_flag_node";
    }

    //------------------继承接口和方法--------------

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);

        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget lableWidget = widget as SUILableWidget;
                switch (lableWidget.lable.name)
                {
                    case ComponentName.TimeLabel:
                        _timeLabel = lableWidget.lable;
                        break;
                    case ComponentName.RankChangeLabel:
                        _rankChangeLabel = lableWidget.lable;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Container:
                SUIContainerWidget container = widget as SUIContainerWidget;
                _hpContainer = container.container;
                break;
            case DynamicUIControlData.WidgetType.Anchor:
                switch (widget.uiReference)
                {
                    case ComponentName.SimpleHpTag:
                        // Only the first tween on the anchor is used, cast to TweenAlpha; a tween
                        // of another type gives null.
                        _hpTag = widget.tweens[0] as TweenAlpha;
                        break;
                    case ComponentName.WinGo:
                        _winGo = widget.gameObject;
                        break;
                }
                break;
        }
    }

    protected override void InitItemImpl()
    {
        _hpContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<SimpleHpItem>(LoadGameObject(ComponentName.SimpleHpItem)));
    }

    public override void SetContentImpl(object content)
    {
        bool myTeamWin = false;
        if (content == null)
        {
            return;
        }
        ArenaFightHistoryItemData data = content as ArenaFightHistoryItemData;
        if (data == null)
        {
            return;
        }
        // Each hero becomes a marker with percentValue 0; only heroId is carried over.
        HeroHpData[] challengerData = data.challenger.pvpHeroList.ConvertAll<HeroHpData>(item => 
        {
            HeroHpData result = new HeroHpData { heroId = item.heroId, percentValue = 0.0f };
            return result;
        }).ToArray<HeroHpData>();
        HeroHpData[] defenderData = data.defender.pvpHeroList.ConvertAll<HeroHpData>(item =>
        {
            HeroHpData result = new HeroHpData { heroId = item.heroId, percentValue = 0.0f };
            return result;
        }).ToArray<HeroHpData>();
        // The win marker is hidden first so a reused row does not keep the previous record's
        // state.
        _winGo.gameObject.SetActive(false);
        // The markers show the local player's own side: the challenger's heroes when they
        // challenged, the defender's heroes otherwise.
        if (data.isChallengerFlag)
        {
            _hpContainer.SetContents(challengerData);
            // myTeamWin only records that the local player was the challenger; it does not hold
            // the battle outcome.
            myTeamWin = true;
        }
        else
        {
            _hpContainer.SetContents(defenderData);
        }
        // Both timestamps are read as milliseconds since the Unix epoch in UTC.
        DateTime createTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(data.createTime);
        DateTime nowTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(data.currentTime);
        
        // TimeSpan.TotalHours is the whole elapsed time in hours, so a day or more uses the days
        // branch below.
        TimeSpan ts0 = nowTime - createTime;
        int hours = (int)ts0.TotalHours;
        if (hours < 24)
        {
            // Under 24 hours the label shows whole hours, truncated, so 5 h 50 min shows 5.
            LanguageManager.GetInstance().UpdateLable("main_time_format", this._timeLabel, hours.ToString());
        }
        else
        {
            // From 24 hours on the label shows whole days: 50 hours gives 50 / 24 = 2.
            LanguageManager.GetInstance().UpdateLable("main_time_duration_format", this._timeLabel, ((int)(hours/24)).ToString());
        }
        
        // A win shows the marker and leaves the rank text empty.
        if (data.winFlag == true)
        {
            _winGo.gameObject.SetActive(true);
            _rankChangeLabel.text = "";
        }
        else
        {
            //判断是否是我们队伍的胜利
            if (myTeamWin)
            {
                // On a loss as challenger the rank difference is shown; a higher rank number is a
                // worse place, so after > before means a drop.
                int rankAfterBattle = data.myTeam.rankAfterBattle;
                int rankBeforeBattle = data.myTeam.rankBeforeBattle;
                if (rankAfterBattle > rankBeforeBattle)
                {
                    // For example, before 10 and after 15 gives "simple_down" with 5.
                    int changeValue = rankAfterBattle - rankBeforeBattle;
                    LanguageManager.GetInstance().UpdateLable("simple_down", _rankChangeLabel, changeValue.ToString());
                }
                else if (rankAfterBattle < rankBeforeBattle)
                {
                    // Before 15 and after 10 gives "simple_up" with 5.
                    int changeValue = rankBeforeBattle - rankAfterBattle;
                    LanguageManager.GetInstance().UpdateLable("simple_up", _rankChangeLabel, changeValue.ToString());
                }
                else
                {
                    LanguageManager.GetInstance().UpdateLable("simple_no_change", _rankChangeLabel, "");
                }
            }
            else
            {
                // A loss as defender always shows no change and does not read the ranks.
                LanguageManager.GetInstance().UpdateLable("simple_no_change", _rankChangeLabel, "");
            }
        }
    }

    public override void OnHide()
    {
        this.gameObject.SetActive(false);
        _hpContainer.SetContents(null);
    }

}
