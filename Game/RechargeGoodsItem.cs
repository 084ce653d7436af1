/*
 * Displays one diamond pack. SetContentImpl takes a RechargeData and passes it to UpdateItemInfo,
 * which writes the count, price, icon, hot badge, purchase limit and bonus text into widgets that
 * OnAutoWidgetAssebled bound by object name. It then keeps the data for the purchase handler.
 * OnBtnMask raises the item event that starts a purchase. The widgets must be assembled before
 * content arrives, because UpdateItemInfo reads the bound labels and sprites without null checks.
 */
using UnityEngine;

/// <summary>
/// One pack cell in the top-up list; reChargeData is what the purchase handler reads.
/// </summary>
public class RechargeGoodsItem:ASUIItemBase
{
    /// <summary>
    /// clickItem has the value 0 and is the op code passed to InvokeItemEvent. BuyDiamondsUI's
    /// HandleOnItemEvent ignores the op code and buys on any item event.
    /// </summary>
    public enum GoodsItemClick
    {
        clickItem
    }
    UILabel  activityName;
    UILabel extraActivityName;
    UILabel needMoney;
    UILabel isLimited;
    UISprite hotSprite;
    UISprite goodsFrame;
    UIIcon goodsIcon;

    public RechargeData reChargeData;

    public override void SetContentImpl(object content)
    {
        if (content == null) return;

        RechargeData rechargeItemInfo = content as RechargeData;

        UpdateItemInfo(rechargeItemInfo);

        // Stored only after the widgets update, so a failure in UpdateItemInfo leaves the previous
        // pack in place.
        reChargeData = rechargeItemInfo;
    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget labelWidget = widget as SUILableWidget;
                // Widget names come from the prefab. A label whose name matches no case is
                // ignored, and its field stays null.
                switch (labelWidget.lable.name)
                {
                    case "activity_name_label":
                        activityName = labelWidget.lable;
                        break;
                    case "activity_describel_label":
                        extraActivityName = labelWidget.lable;
                        break;
                    case "activity_need_money":
                        needMoney = labelWidget.lable;
                        break;
                    case "is_limited":
                        isLimited = labelWidget.lable;
                        break;

                }
                break;

            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget spriteItem = widget as SUISpriteWidget;
                switch (spriteItem.sprite.name)
                {
                    case "activity_frame":    
                        goodsFrame = spriteItem.sprite;
                        break;
                    case "activity_icon":
                        // The icon is the UIIcon component on the sprite's object, not the sprite
                        // itself, so IconID can be set on it directly.
                        goodsIcon = spriteItem.sprite.GetComponent<UIIcon>();
                        break;
                    case "hot_sprite":
                        hotSprite = spriteItem.sprite;
                        break;

                }
              break;

                
        }
    }

    private void UpdateItemInfo(RechargeData data)
    {
        // The title is the diamond count followed by the localized word for diamond.
        activityName.text = data.diamondCount + " " + ManualLangCommon.GetString((int)ManualLangCommon.DIAMOND_NAME);
        // isHot and isLimited are used as flags: 0 hides the widget and any other value shows it.
        if (data.isHot == 0)
        {
            hotSprite.gameObject.SetActive(false);
        }
        else
        {
            hotSprite.gameObject.SetActive(true);
        
        }
        if (data.isLimited == 0)
        {
            isLimited.gameObject.SetActive(false);
        }
        else
        {
            isLimited.gameObject.SetActive(true);
            // limitedCount fills the {0} slot of the localized limit text. For example, a limit of
            // 3 puts 3 into that string.
            isLimited.text = string.Format(ManualLangCommon.GetString((int)ManualLangCommon.BUY_DIAMOND_LIMIT_COUNT), data.limitedCount);
        }
        goodsIcon.IconID = data.iconID;
        // payMoney is already a string and is shown exactly as stored.
        needMoney.text = data.payMoney;
        // The extra line shows goodsCount only when it is positive.
        if (data.goodsCount <= 0)
        {
            extraActivityName.gameObject.SetActive(false);
        }
        else
        {
            extraActivityName.gameObject.SetActive(true);
            extraActivityName.text = string.Format(ManualLangCommon.GetString((int)ManualLangCommon.EXTRA_PRESENT_DIAMOND), data.goodsCount);
        }
    }
    
    /// <summary>
    /// Raises the click event that BuyDiamondsUI handles as a purchase.
    /// </summary>
    private void OnBtnMask()
    {
        InvokeItemEvent((int)GoodsItemClick.clickItem);
    }
}
