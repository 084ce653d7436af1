/*
 * List item that displays an IReward. During auto-assembly it picks up its labels and sprites by
 * their GameObject names. Item rewards show their icon and quality frame. Other rewards show an
 * icon by id, a numeric sprite, or a title text, depending on their flags. The reward count goes
 * into the value label.
 */
using UnityEngine;
public class ListItem_CommonReward : ASUIItemBase
{
    /// <summary>
    /// Each constant must equal the GameObject name of the widget it refers to.
    /// </summary>
    public class ComponentName
    {
        public const string RewardValue = "reward_value_label";
        public const string TextName = "lab_textname";
        public const string UseIcon = "use_icon_toggle";
        public const string IsGoods = "goods_toggle";
        public const string GoodsIcon = "goods_icon";
        public const string GoodsQuality = "goods_quality_sprite";
        public const string Numeric = "numeric_icon";
    }

    private UIIcon _goodIcon = null;
    private UISprite _numericIcon = null;
    private UISprite _qualitySprite = null;
    private UILabel _rewardValue = null;
    private UILabel _textName = null;

    private UISwitch _isUseIconToggle = null;
    private UISwitch _isGoodsToggle = null;
    /// <summary>
    /// Widgets whose names match none of the constants are ignored. The two toggle sprites get a
    /// UISwitch component, which is added if missing.
    /// </summary>
    public override	void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget label = widget as SUILableWidget;
                switch (label.lable.name)
                {
                    case ComponentName.RewardValue:
                        _rewardValue = label.lable;
                        break;
                    case ComponentName.TextName:
                        _textName = label.lable;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget sp = widget as SUISpriteWidget;
                switch (sp.sprite.name)
                {
                    case ComponentName.Numeric:
                        _numericIcon = sp.sprite;
                        break;
                    case ComponentName.GoodsIcon:
                        _goodIcon = sp.sprite.GetComponent<UIIcon>();
                        break;
                    case ComponentName.GoodsQuality:
                        _qualitySprite = sp.sprite;
                        break;
                    case ComponentName.UseIcon:
                        var spIcon = sp.sprite;
                        _isUseIconToggle = spIcon.gameObject.AddMissingComponent<UISwitch>() as UISwitch;
                        break;
                    case ComponentName.IsGoods:
                        var spGoods = sp.sprite;
                        _isGoodsToggle = spGoods.gameObject.AddMissingComponent<UISwitch>() as UISwitch;
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Content that is not an IReward leaves the item unchanged.
    /// </summary>
    public override void SetContentImpl(object content)
    {
        IReward r = null;

        if(content is IReward)
        {
            r = content as IReward;
        }

        if(r != null)
        {
            if(_isGoodsToggle != null)
            {
                _isGoodsToggle.value = r.IsUseIconId;
            }

            if(_isUseIconToggle != null)
            {
                _isUseIconToggle.value = r.IsIcon;
            }

            // The quality frame is visible only for item rewards.
            NGUITools.SetActive(_qualitySprite.gameObject, r.Type == RewardType.Item);

            // Item rewards are read as RewardItem. If the ItemData is missing, the method logs and
            // returns before the count label is set.
            if ( r.Type == RewardType.Item )
            {
                RewardItem item = r as RewardItem;

                ItemData data = item.Item;

                if ( data == null )
                {
                    Debug.Log("RewardItem: data error: ");
                    return;
                }

                if (_goodIcon != null)
                {
                    _goodIcon.IconID = data.icon;
                }

                if (_qualitySprite != null)
                {
                    _qualitySprite.spriteName = HeroQualityGeneral.GetQualitySpriteName(data.type, data.quality);
                }
            }
            else
            {
                // Non-item rewards: IsIcon with IsUseIconId sets the icon by id, IsIcon alone sets
                // the numeric sprite named IconName with its size truncated (48.7 becomes 48), and
                // otherwise the title text is shown.
                if (r.IsIcon)
                {
                    if (r.IsUseIconId)
                    {
                        if (_goodIcon != null)
                        {
                            _goodIcon.IconID = r.IconId;
                        }
                    }
                    else
                    {
                        if (_numericIcon != null)
                        {
                            _numericIcon.spriteName = r.IconName;
                            _numericIcon.width = (int)r.iconSize.x;
                            _numericIcon.height = (int)r.iconSize.y;
                        }
                    }
                }
                else
                {
                    if (_textName != null)
                    {
                        _textName.text = r.TitleName;
                    }
                }
            }

            // The count is written for every reward except an item reward with missing data.
            if (_rewardValue != null)
            {
                _rewardValue.text = r.Num.ToString();
            }
        }
    }
}
