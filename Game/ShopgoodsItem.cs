/*
 * Draws one shop goods row: price, count, name, quality frame, icon, currency sprite and a
 * sold-out mask. OnAutoWidgetAssebled binds the widgets by name. SetContentImpl then swaps in the
 * row's ShopGoodsData and calls UpdateShopGoods. UpdateShopGoods fills the widgets and subscribes
 * to the goods' bought-state event and the player's money-change event. These events later toggle
 * the mask and recolor the price, and OnRemove drops both subscriptions. OnSelected raises
 * clickItem through InvokeItemEvent.
 */
using static DynamicUIData;
using UnityEngine;

public class ShopgoodsItem : ASUIItemBase
{
    public enum GoodsItemClick
    {
        clickItem
    }

    UILabel goodsCount;

    UILabel goodsPrice;

    UILabel goodsName;

    UISprite goodsFrame;

    UIIcon goodsIcon;

    UISprite goodsMask;

    UISprite moneyType;

    UISprite goodsMaskbg;

    UIButton goodsBTN;

    /// <summary>
    /// The current goods. It is kept so its bought-state handler can be removed when the content
    /// changes or the row is removed, and the money handler reads its price and currency.
    /// </summary>
    public ShopGoodsData _shopData;

    /// <summary>
    /// The button's UIForwardEvents. InitUIForwardEvent points its target at the enclosing UIPage.
    /// </summary>
    private UIForwardEvents dragFunc;
    public override void SetContentImpl(object content)
    {
        // A null content leaves the previous goods and their subscriptions in place.
        if (content == null) return;
        ShopGoodsData shopContent = content as ShopGoodsData;
        if (_shopData != null)
        {
            _shopData.OnBoughtStateChange -= HandleOnShopDataChange;
        }
        _shopData = shopContent;
        UpdateShopGoods(shopContent);
    }

    public override void OnRemove()
    {
        base.OnRemove();
        GameRolePlayer.GetInstance().RemoveMoneyChangeEvent(MoneyValueChangeHandle);
        if (_shopData != null)
        {
            _shopData.OnBoughtStateChange -= HandleOnShopDataChange;
        }
    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget lw = widget as SUILableWidget;
                // Labels are told apart by GameObject name, and a label with any other name is
                // ignored.
                switch (lw.lable.name)
                {
                    case "goods_count":
                        goodsCount = lw.lable;
                        break;
                    case "goods_name":
                        goodsName = lw.lable;
                        break;
                    case "goods_price":
                        goodsPrice = lw.lable;
                        break;

                }
                break;
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget sw = widget as SUISpriteWidget;
                // Sprites are matched by name the same way. For goods_icon, the UIIcon component
                // on that sprite is kept instead of the sprite.
                switch (sw.sprite.name)
                {
                    case "goods_frame":
                        goodsFrame = sw.sprite;
                        break;
                    case "goods_icon":
                        goodsIcon = sw.sprite.GetComponent<UIIcon>();
                        break;
                    case "goods_mask_des":
                        goodsMask = sw.sprite;
                        break;
                    case "money_type":
                        moneyType = sw.sprite;
                        break;
                    case "goods_mask_background":
                        goodsMaskbg = sw.sprite;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Button:
                SUIButtonWidget bw = widget as SUIButtonWidget;
                goodsBTN = bw.button;
                dragFunc = goodsBTN.GetComponent<UIForwardEvents>();
                break;
        }
    }

    void UpdateShopGoods(ShopGoodsData shopData)
    {
        InitUIForwardEvent();
        // Both subscriptions are made on every update. SetContentImpl removes the previous goods
        // handler, and the money handler is removed before it is added.
        shopData.OnBoughtStateChange += HandleOnShopDataChange;
        GameRolePlayer.GetInstance().RemoveMoneyChangeEvent(MoneyValueChangeHandle);
        GameRolePlayer.GetInstance().AddMoneyChangeEvent(MoneyValueChangeHandle);

        // A count of 0 or 1 shows no text. A count of 5 shows "5".
        goodsCount.text = shopData.GoodsCount <= 1 ? string.Empty : shopData.GoodsCount.ToString();
        // The price turns red only when it is above the player's balance in that currency. A
        // balance equal to the price keeps the normal color.
        if (shopData.SellPrice > GameRolePlayer.GetInstance().moneyManager.GetMoneyValueByType(shopData.MoneyType) )
        {
            goodsPrice.color = Color.red;
        }
        else
        {
            goodsPrice.color = new Color32(240, 225, 204, 255);
        }

        goodsPrice.text = shopData.SellPrice.ToString();
        ItemData data = ItemDataForm.GetInstance().GetData(shopData.goodsId);
        // Fragments and soul stones use their own frame styles for the quality. All other item
        // types use the general item frame.
        switch ((ItemType)data.type)
        {
            case ItemType.FRAGMENT:
                RoleBagCommon.UpdatePieceQuality(goodsFrame,data.quality);
                break;
            case ItemType.SOUL_STONE:
                RoleBagCommon.UpdateSoulStoneQuality(goodsFrame,data.quality);
                break;
            default:
                RoleBagCommon.UpdateItemQuality(goodsFrame, data.quality);
                break;
        }
        goodsIcon.IconID = data.icon;
        goodsName.text = data.goodsName;
        // A CanBought of 0 shows both mask sprites, and any other value hides them.
        if (shopData.CanBought == 0)
        {
            NGUITools.SetActive(goodsMask.gameObject, true);
            NGUITools.SetActive(goodsMaskbg.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(goodsMask.gameObject, false);
            NGUITools.SetActive(goodsMaskbg.gameObject, false);
        }

        RoleBagCommon.UpdateMoneyType(shopData.MoneyType, moneyType);

        // These three currencies get a 40×40 currency sprite. Other currencies keep their current
        // size.
        switch (shopData.MoneyType)
        {
            case MoneyType.Arena:
            case MoneyType.Expedition:
            case MoneyType.BrotherCoin:
                moneyType.SetDimensions(40, 40);
                break;
        }


    }

    private void InitUIForwardEvent()
    {
        // The page is searched from the mask background's parents. If no page is found or the
        // button has no UIForwardEvents, the forwarding target is left unchanged.
        UIPage page = NGUITools.FindInParents<UIPage>(goodsMaskbg.gameObject);
        if (page != null && dragFunc!=null)
        {
            dragFunc.target = page.gameObject;
        }
    }

    void HandleOnShopDataChange(bool boughtResult)
    {
        // A true result shows the mask, just as a CanBought of 0 does in UpdateShopGoods.
        if (boughtResult)
        {
            NGUITools.SetActive(goodsMask.gameObject, true);
            NGUITools.SetActive(goodsMaskbg.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(goodsMask.gameObject, false);
            NGUITools.SetActive(goodsMaskbg.gameObject, false);
        }
    }

    void MoneyValueChangeHandle(MoneyType type, int value)
    {
        // The price turns red only for a change in the goods' own currency whose new value is
        // below the price. No branch here restores the normal color.
        if (value < _shopData.SellPrice && type == _shopData.MoneyType)
        {
            goodsPrice.color = Color.red;
        }
    }


    private void OnSelected()
    {
        // Raises clickItem to the row's listeners as an int event code.
        InvokeItemEvent((int)GoodsItemClick.clickItem);
    }

}
