/*
 * List row that shows one ArenaPlayerData: fight power, rank, level, name and icon. Widgets arrive
 * through OnAutoWidgetAssebled, which matches labels by object name against ComponentName and
 * takes the icon from the sprite. SetContentImpl then writes the data into those widgets. The
 * button handlers report clicks to the owning container through InvokeItemEvent, using the codes
 * in EventOp.
 */
using UnityEngine;

public class ArenaPlayerItem : ASUIItemBase
{
    /// <summary>
    /// 战力文本控件 ({战力数字})
    /// </summary>
    private UILabel _fightPowerLabel;
    /// <summary>
    /// 排名文本控件 ({排名数字})
    /// </summary>
    private UILabel _rankLabel;
    /// <summary>
    /// 玩家等级文本控件
    /// </summary>
    private UILabel _playerLevel;
    /// <summary>
    /// 玩家姓名文本控件
    /// </summary>
    private UILabel _playerName;
    /// <summary>
    /// 玩家头像图片控件
    /// </summary>
    private UIIcon _playerIcon;

    //------------------UI配置常量--------------

    public class ComponentName
    {
        public const string FightPower = "fight_power_value_label";
        public const string Rank = "rank_value_label";
        public const string PlayerLevel = "player_level_label";
        public const string PlayerName = "player_name_label";
    }

    //------------------继承接口和方法-----------

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget lableWidget = widget as SUILableWidget;
                // Labels whose names are not in ComponentName are ignored, and the field for that
                // name stays unset.
                switch (lableWidget.lable.name)
                {
                    case ComponentName.FightPower:
                        _fightPowerLabel = lableWidget.lable;
                        break;
                    case ComponentName.Rank:
                        _rankLabel = lableWidget.lable;
                        break;
                    case ComponentName.PlayerLevel:
                        _playerLevel = lableWidget.lable;
                        break;
                    case ComponentName.PlayerName:
                        _playerName = lableWidget.lable;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget iconWidget = widget as SUISpriteWidget;
                // Takes the UIIcon from the sprite's GameObject; the last Sprite widget assembled
                // becomes the icon.
                _playerIcon = iconWidget.sprite.GetComponent<UIIcon>();
                break;
        }
    }

    public override void SetContentImpl(object content)
    {
        if (content == null)
        {
            return;
        }
        ArenaPlayerData data = content as ArenaPlayerData;
        // Stored before the null check, so content of another type sets _content to null; null
        // content returns earlier and keeps the previous value.
        _content = data;
        if (data == null)
        {
            return;
        }
        _fightPowerLabel.text = data.fightPower.ToString();
        _rankLabel.text = data.rank.ToString();
        // The level gets a prefix, so level 40 shows as "LV.40".
        _playerLevel.text = "LV." + data.level.ToString();
        _playerName.text = data.roleName;
        _playerIcon.IconID = data.roleIcon;
    }

    //----------------UI事件---------------------
    private void StartChallenge()
    {
        // Reports the click to the guide system as a press on challenge_btn before raising the
        // challenge event.
        GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.GuideTargetClick, new WidgetGuideEventData(this, DynamicUIControlData.WidgetType.Button, "challenge_btn"));
        InvokeItemEvent(EventOp.challenge);
    }

    //显示玩家详情
    private void ShowPlayerDetail()
    {
        InvokeItemEvent(EventOp.showPlayerDetail);
    }

    /// <summary>
    /// Codes passed to the container's item handler: 0 for challenge, 1 for showing player details.
    /// </summary>
    public class EventOp
    {
        public static int challenge = 0;
        public static int showPlayerDetail = 1;
    }

}
