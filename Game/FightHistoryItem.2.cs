/*
 * Renders one row of the arena fight history from an ArenaFightHistoryItemData. The row shows a
 * win or loss badge, an attacker or defender badge, the opponent's icon, name and level, the
 * player's rank change and a formatted fight time. Widgets are bound by type and then by name in
 * OnAutoWidgetAssebled, and SetContentImpl fills them. ShowRecordDetail raises a Click item event
 * for the container's listener, and the share and video handlers both show the alert with id 1000.
 */
using System;
using UnityEngine;
public class FightHistoryItem : ASUIItemBase
{
    private UILabel _rankChangeLabel;
    private UILabel _fightTimeLabel;
    private UILabel _playerLevelLabel;
    private UILabel _playerNameLabel;

    private UIIcon _playerIcon;
    private UISprite _rankChangeSprite;
    private UISprite _winFlag;
    private UISprite _campFlag;

    /// <summary>
    /// Names not found in ComponentName are ignored, yet SetContentImpl writes to every field
    /// without checks, so all eight named widgets must exist in the prefab.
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
                    case ComponentName.FightTimeLabel:
                        _fightTimeLabel = l.lable;
                        break;
                    case ComponentName.RankChangeLabel:
                        _rankChangeLabel = l.lable;
                        break;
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
                switch (s.sprite.name)
                {
                    case ComponentName.RankChangeSprite:
                        _rankChangeSprite = s.sprite;
                        break;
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
        }
    }
    public override void SetContentImpl(object content)
    {
        if (content == null)
        {
            return;
        }
        // Stored before the type check, so other content types are kept but leave the previous
        // display in place.
        _content = content;
        ArenaFightHistoryItemData fightHistoryData = content as ArenaFightHistoryItemData;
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
        if(fightHistoryData.isChallengerFlag)
        {
            _campFlag.spriteName = ComponentName.ChallengerSpriteName;
        }
        else
        {
            _campFlag.spriteName = ComponentName.DefenderSpriteName;
        }
        // Icon, name and level describe the other team, while the rank change below comes from
        // myTeam.
        _playerIcon.IconID = fightHistoryData.otherTeam.IconId;
        _playerNameLabel.text = fightHistoryData.otherTeam.roleName;
        _playerLevelLabel.text = fightHistoryData.otherTeam.level.ToString();
        // Computed as after minus before: before 120 and after 95 gives -25, shown as 25 with the
        // increase arrow and its color. A positive difference uses the decrease arrow and its
        // color, and 0 hides the number label.
        int offValue = fightHistoryData.myTeam.rankAfterBattle - fightHistoryData.myTeam.rankBeforeBattle;
        if (offValue < 0)
        {
            NGUITools.SetActive(_rankChangeLabel.gameObject, true);
            _rankChangeLabel.text = Mathf.Abs(offValue).ToString();
            Color col1 = ColorUtils.GetColor(148, 255, 43, 255);
            _rankChangeLabel.color = col1;
            _rankChangeSprite.spriteName = ComponentName.RankIncreaseSpriteName;
        }
        else if(offValue >0)
        {
            NGUITools.SetActive(_rankChangeLabel.gameObject, true);
            _rankChangeLabel.text = Mathf.Abs(offValue).ToString();
            Color col1 = ColorUtils.GetColor(158, 23, 6, 255);
            _rankChangeLabel.color = col1;
            _rankChangeSprite.spriteName = ComponentName.RankDeCreaseSpriteName;
        }
        else
        {
            NGUITools.SetActive(_rankChangeLabel.gameObject, false);
        }

        _fightTimeLabel.text = GetTimeStr(fightHistoryData);
        
    }

    void OnShareBtnClick()
    {
        AlertHelper.ShowAlert(1000);
    }

    void OnWatchVideoBtnClick()
    {
        AlertHelper.ShowAlert(1000);
    }

    void ShowRecordDetail()
    {
        InvokeItemEvent(EventOp.Click);
    }

    /// <summary>
    /// Builds year/month/day, two spaces, then hour:minute. Month, day, hour and minute get a
    /// leading 0 below 10, so month 3 becomes 03 and minute 5 becomes 05. The year is written as is
    /// and seconds are dropped.
    /// </summary>
    string GetTimeStr(ArenaFightHistoryItemData data)
    {
        string str = string.Empty;
       DateTime dt = SteinTime.JavaTimeStampToDate(data.createTime);
        str = str + dt.Year + "/";
        if (dt.Month < 10)
            str = str + "0";
        str = str + dt.Month + "/";
        if (dt.Day < 10 )
            str = str + "0";
        str = str + dt.Day + "  ";
        if(dt.Hour < 10)
            str = str + "0";
        str = str + dt.Hour + ":";
        if(dt.Minute< 10 )
            str = str + "0";
        str = str + dt.Minute ;
        return str;
    }


    /// <summary>
    /// Node names matched in OnAutoWidgetAssebled, followed by the sprite names set on the two
    /// badges and the rank arrow.
    /// </summary>
    public class ComponentName
    {
        public const string RankChangeLabel = "increase_or_decrease_label";
        public const string FightTimeLabel = "fight_time_label";
        public const string PlayerLevel = "player_level_label";
        public const string PlayerName = "player_name_label";

        public const string WinFlag = "win_flag_sprite";
        public const string CampFlag = "camp_flag_sprite";
        public const string Icon = "player_icon";
        public const string RankChangeSprite = "increase_or_decrease_flag";

        public const string WinSpriteName = "arena_win";
        public const string LoseSpriteName = "arena_lost";
        public const string ChallengerSpriteName = "arena_atk";
        public const string DefenderSpriteName = "arena_def";
        public const string RankIncreaseSpriteName = "arrow_increase";
        public const string RankDeCreaseSpriteName = "arrow_decrease";
    }
}
