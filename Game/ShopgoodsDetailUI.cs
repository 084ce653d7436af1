/*
 * Shows one shop item's details in a popup and lets the player buy it or open the role bag's item
 * view. While the layout is assembled, OnAutoWidgetAssebled caches labels and sprites by
 * GameObject name. OnOpen then takes the item and sets the sold-out label and buy button. It calls
 * UpdateGoodsInfo to fill the name, icon, frame, counts and stats from the item table, and last it
 * colours the price against the player's balance. OnBouhgt and OnShowDetail read the same
 * _itemData and close the popup, so they rely on OnOpen having run first.
 */
using UnityEngine;
using System.Text;
using static DynamicUIData;


/// <summary>
/// Detail popup for one shop item. It is opened with a ShopgoodsItem, or with a PageIndexData that
/// carries one.
/// </summary>
public class ShopgoodsDetailUI : AStein2DUIBase
{
    /// <summary>
    /// Number of this goods the player already owns, read from the item manager. The stack size the
    /// shop sells goes to itemSoldCount instead.
    /// </summary>
    private UILabel itemCount;

    private UILabel itemDes;

    private UILabel itemLevel;

    private UILabel itemProp;

    private UILabel itemName;

    private UILabel itemPrice;

    private UIIcon itemIcon;

    private UISprite itemFrame;

    /// <summary>
    /// The cell the popup was opened for. Its _shopData supplies the goods id, price, currency,
    /// shop type, slot position and CanBought flag for both display and purchase.
    /// </summary>
    ShopgoodsItem _itemData;

    private UISprite itemMoneyType;

    private UILabel soldout;

    private UILabel itemSoldCount;

    /// <summary>
    /// Written only when OnOpen receives a PageIndexData.
    /// </summary>
    private int _curIndex;
    protected override void InitUI()
    {

    }
    /// <summary>
    /// Casts the owning module so OnMaskQuit and OnBouhgt can close this popup through it, using
    /// the same BoughtItem_UI key that ShopModule registers it under.
    /// </summary>
    ShopModule Module
    {
        get
        {
            return _module as ShopModule;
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


    protected override void ManualAssembleUI()
    {

    }

    /// <summary>
    /// Returning false leaves the UI stack beneath this popup visible.
    /// </summary>
    public override bool HideStack
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Dismisses the popup without buying by closing it through the module's registry key.
    /// </summary>
    private void OnMaskQuit()
    {
        Module.CloseUI(ShopModule.ShopMenu.BoughtItem_UI, null);
    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {

        // The base class handles the widget first, and only then is it sorted into this popup's
        // fields.
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget lw = widget as SUILableWidget;
                // Widgets are told apart by their GameObject name, so renaming a widget in the
                // layout leaves its field null.
                switch (lw.lable.name)
                {
                    case "item_count":
                        itemCount = lw.lable;
                        break;
                    case "item_desc":
                        itemDes = lw.lable;
                        break;
                    case "item_level":
                        itemLevel = lw.lable;
                        break;
                    case "item_property":
                        itemProp = lw.lable;
                        break;
                    case "item_name":
                        itemName = lw.lable;
                        break;
                    case "item_price":
                        itemPrice = lw.lable;
                        break;
                    case "sold_out":
                        soldout = lw.lable;
                        break;
                    case "item_sold_count":
                        itemSoldCount = lw.lable;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget sw = widget as SUISpriteWidget;
                switch (sw.sprite.name)
                {
                    case "item_icon":
                        // The icon sprite must carry a UIIcon component, because UpdateGoodsInfo
                        // writes IconID on this field without a check.
                        itemIcon = sw.sprite.GetComponent<UIIcon>();
                        break;
                    case "item_frame":
                        itemFrame = sw.sprite;
                        break;
                    case "money_type":
                        itemMoneyType = sw.sprite;
                        break;
                }
                break;

        }
    }

    /// <summary>
    /// Every listed shop kind does the same thing: the purchase is sent only if CheckMoney passes.
    /// The popup closes whether or not the buy was sent, and unlisted shop kinds just close.
    /// </summary>
    private void OnBouhgt()
    {
        switch (_itemData._shopData.shopType)
        {
            case (byte)ShopType.NormalShop:
                // CheckMoney is given the currency and price, and BuyItem is given the shop type,
                // slot position and goods id. For example, price 50 in a currency where the player
                // holds 30 fails the check, so no request is sent.
                if (AlertHelper.CheckMoney(_itemData._shopData.MoneyType, _itemData._shopData.SellPrice)) GameShopManager.GetInstance().BuyItem(_itemData._shopData.shopType, _itemData._shopData.GoodsPos, _itemData._shopData.goodsId);
                break;
            case (byte)ShopType.GoblinShop:
                if (AlertHelper.CheckMoney(_itemData._shopData.MoneyType, _itemData._shopData.SellPrice)) GameShopManager.GetInstance().BuyItem(_itemData._shopData.shopType, _itemData._shopData.GoodsPos, _itemData._shopData.goodsId);
                break;
            case (byte)ShopType.BlackMraket:
                if (AlertHelper.CheckMoney(_itemData._shopData.MoneyType, _itemData._shopData.SellPrice)) GameShopManager.GetInstance().BuyItem(_itemData._shopData.shopType, _itemData._shopData.GoodsPos, _itemData._shopData.goodsId);
                break;
            case (byte)ShopType.ExpeditionShop:
                if (AlertHelper.CheckMoney(_itemData._shopData.MoneyType, _itemData._shopData.SellPrice)) GameShopManager.GetInstance().BuyItem(_itemData._shopData.shopType, _itemData._shopData.GoodsPos, _itemData._shopData.goodsId);
                break;
            case (byte)ShopType.PVPShop:
                if (AlertHelper.CheckMoney(_itemData._shopData.MoneyType, _itemData._shopData.SellPrice)) GameShopManager.GetInstance().BuyItem(_itemData._shopData.shopType, _itemData._shopData.GoodsPos, _itemData._shopData.goodsId);
                break;
        }
        // Closing goes through the module with this popup's registry key, the same way as
        // OnMaskQuit.
        Module.CloseUI(ShopModule.ShopMenu.BoughtItem_UI, null);

    }

    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        // Whichever form of parameter arrives, _itemData must end up set, because the code below
        // dereferences it without checks.
        if (param is ShopgoodsItem)
        {
            // ShopItem's click handler opens this popup with the clicked ShopgoodsItem itself.
            ShopgoodsItem item = param as ShopgoodsItem;
            _itemData = item;
        }
        // A PageIndexData replaces _itemData with its goodsItem even when that field is null.
        if (param is PageIndexData)
        {
            PageIndexData parameters = param as PageIndexData;
            _curIndex = parameters.curIndex;
            _itemData = parameters.goodsItem;
        }
        // The buy button is looked up by name on every opening, because it is not one of the
        // auto-assembled widgets this class caches.
        GameObject bouhgtBtn = GetGameObjectInChildren("Buy_btn", null);
        UIButton uiBtn = bouhgtBtn.GetComponent<UIButton>();
        // CanBought 0 means sold out and disables the buy button, and 1 enables it. Any other
        // value leaves the label and button as they were last time.
        switch (_itemData._shopData.CanBought)
        {
            case 0:
                // Both states write the same sold_out label, with text looked up by language id.
                soldout.text = ManualLangCommon.GetString(8809);
                uiBtn.isEnabled = false;
                break;
            case 1:
                soldout.text = ManualLangCommon.GetString(12203);
                uiBtn.isEnabled = true;
                break;
        }

        //不同类型商店的物品显示
        UpdateGoodsInfo();
        //根据不同的货币类型，显示货币价格
        if (_itemData._shopData.SellPrice > GameRolePlayer.GetInstance().moneyManager.GetMoneyValueByType(_itemData._shopData.MoneyType))
        {
            // Red means the price is higher than the player's balance in that currency, and an
            // equal balance counts as affordable. For example, price 100 with 100 held shows the
            // normal colour, and with 99 held it shows red.
            itemPrice.color = Color.red;
        }
        else
        {
            // Both branches set a colour because the shop module caches its screens, so a red
            // price left from an earlier item must be reset here.
            itemPrice.color = new Color32(240, 225, 204, 255);
        }
    }

    private void UpdateGoodsInfo()
    {
        // The item table row supplies icon, name, description, level limit, quality and type. It
        // is used below without a null check, so every goods id is expected to exist in the table.
        ItemData itemData = ItemDataForm.GetInstance().GetData(_itemData._shopData.goodsId);
        // The cell is null when the player owns none of this item, and 0 is shown in that case.
        ItemCell cell = GameRolePlayer.GetInstance().itemManager.GetCell(_itemData._shopData.goodsId);
        // The icon comes from the item table row, not from the shop data.
        itemIcon.IconID = itemData.icon;

        // A stack of 1 or less shows no count label.
        if (_itemData._shopData.GoodsCount <= 1)
        {
            itemSoldCount.text = string.Empty;
        }
        else
        {
            itemSoldCount.text = _itemData._shopData.GoodsCount.ToString();
        }

        if (cell == null)
        {
            itemCount.text = "0";
        }
        else
        {
            itemCount.text = cell.ItemNum.ToString();
        }
        itemDes.text = itemData.desc;
        // Only the number is shown. The currency appears through itemMoneyType, set further down.
        itemPrice.text = _itemData._shopData.SellPrice.ToString();
        itemName.text = itemData.goodsName;
        //刷新详细信息
        int level = GameRolePlayer.GetInstance().level;
        // The level requirement keeps the same text either way. Only the colour shows whether the
        // player meets it.
        if (level >= itemData.levelLimit)
        {
            itemLevel.text = itemData.levelLimit.ToString();
            itemLevel.color = new Color32(230, 192, 150, 255);
        }
        else
        {
            itemLevel.text = itemData.levelLimit.ToString();
            itemLevel.color = new Color32(102, 4, 0, 255);
        }

        // The currency sprite is chosen from the shop data's MoneyType.
        RoleBagCommon.UpdateMoneyType(_itemData._shopData.MoneyType, itemMoneyType);

        // This sets the default frame first. SOUL and PIECE items then overwrite it with their own
        // quality frame.
        RoleBagCommon.UpdateItemQuality(itemFrame, itemData.quality);

        // Only nonzero equipment stats get a line, in the form "<name>+<value>".
        StringBuilder sbd = new StringBuilder(string.Empty);
        // Every branch writes itemProp, so text from the item shown last time never stays on the
        // reused popup.
        switch ((ItemType)itemData.type)
        {
            case ItemType.EQUIPMENT:
                // Equipment rows are expected to be OutfitData, because the cast result is
                // dereferenced directly.
                OutfitData data = itemData as OutfitData;
                // Lines follow the order of these checks, not the table's order. For example,
                // basicPower 12 and maxHp 300 give two lines, power first, each ending in a line
                // break from AppendLine.
                if (data.basicPower != 0) { sbd.AppendLine(ManualLangCommon.GetString(20000) + "+" + data.basicPower); }
                if (data.basicAgility != 0) { sbd.AppendLine(ManualLangCommon.GetString(20001) + "+" + data.basicAgility); }
                if (data.basicBrains != 0) { sbd.AppendLine(ManualLangCommon.GetString(20002) + "+" + data.basicBrains); }
                if (data.mpRecover != 0) { sbd.AppendLine(ManualLangCommon.GetString(20009) + "+" + data.mpRecover); }
                if (data.hpRecover != 0) { sbd.AppendLine(ManualLangCommon.GetString(20008) + "+" + data.hpRecover); }
                if (data.maxHp != 0) { sbd.AppendLine(ManualLangCommon.GetString(20003) + "+" + data.maxHp); }
                if (data.physicalAtk != 0) { sbd.AppendLine(ManualLangCommon.GetString(20004) + "+" + data.physicalAtk); }
                if (data.magicAtt != 0) { sbd.AppendLine(ManualLangCommon.GetString(20005) + "+" + data.magicAtt); }
                if (data.physicialDef != 0) { sbd.AppendLine(ManualLangCommon.GetString(20006) + "+" + data.physicialDef); }
                if (data.magicDef != 0) { sbd.AppendLine(ManualLangCommon.GetString(20007) + "+" + data.magicDef); }
                if (data.evade != 0) { sbd.AppendLine(ManualLangCommon.GetString(20010) + "+" + data.evade); }
                if (data.physicalCrit != 0) { sbd.AppendLine(ManualLangCommon.GetString(20011) + "+" + data.physicalCrit); }
                if (data.magicCrit != 0) { sbd.AppendLine(ManualLangCommon.GetString(20012) + "+" + data.magicCrit); }
                if (data.vampire != 0) { sbd.AppendLine(ManualLangCommon.GetString(20013) + "+" + data.vampire); }
                if (data.physicalArmor != 0) { sbd.AppendLine(ManualLangCommon.GetString(20006) + "+" + data.physicalArmor); }
                if (data.magicResistance != 0) { sbd.AppendLine(ManualLangCommon.GetString(20007) + "+" + data.magicResistance); }

                if (data.heal != 0) { sbd.AppendLine(ManualLangCommon.GetString(20016) + "+" + data.heal); }
                if (data.mpDecrease != 0) { sbd.AppendLine(ManualLangCommon.GetString(20017) + "+" + data.mpDecrease); }
                if (data.magReduceRate != 0) { sbd.AppendLine(ManualLangCommon.GetString(20023) + "+" + data.magReduceRate); }
                if (data.damageReductionRate != 0) { sbd.AppendLine(ManualLangCommon.GetString(20022) + "+" + data.damageReductionRate); }
                if (data.magReduce != 0) { sbd.AppendLine(ManualLangCommon.GetString(20021) + "+" + data.magReduce); }
                if (data.damageReduction != 0) { sbd.AppendLine(ManualLangCommon.GetString(20020) + "+" + data.damageReduction); }
                // With every stat at zero, the builder stays empty and the property label shows
                // nothing.
                itemProp.text = sbd.ToString();
                break;

            case ItemType.SOUL_STONE:
                // Soul stones swap the default quality frame for their own frame style.
                RoleBagCommon.UpdateSoulStoneQuality(itemFrame, itemData.quality);
                itemProp.text = itemData.desc;
                break;

            case ItemType.FRAGMENT:
                RoleBagCommon.UpdatePieceQuality(itemFrame,itemData.quality);
                itemProp.text = itemData.desc;
                break;

            case ItemType.CONSUMABLE:
                ConsumableData consumableData = itemData as ConsumableData;
                // Subtype 1 only sets the description. Other subtypes also set the frame again
                // from the item quality, repeating the call made before the switch.
                switch (consumableData.subType)
                {
                    case 1:
                        itemProp.text = itemData.desc;
                        break;
                    default:
                        itemProp.text = itemData.desc;
                        RoleBagCommon.UpdateItemQuality(itemFrame, itemData.quality);
                        break;
                }
                break;

            default:
                itemProp.text = itemData.desc;
                break;
        }

    
    }

    /// <summary>
    /// Opens the role bag's detail view, which is 6 for soul stones and 3 for the other listed
    /// types, then closes this popup. Unlisted types only close it.
    /// </summary>
    private void OnShowDetail()
    {
        // The type is read from the item table again here, not taken from the values shown on
        // screen.
        ItemData data = ItemDataForm.GetInstance().GetData(_itemData._shopData.goodsId);
        switch ((ItemType)data.type)
        {
            case ItemType.CONSUMABLE:
                ConsumableData consumableData = data as ConsumableData;
                // Both subtype branches send the same open command with view 3.
                switch (consumableData.subType)
                {
                    case 1:
                        // The role bag view receives the ItemData row itself as its parameter.
                        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.RoleBag, 3, data, null));
                        break;
                    default:
                        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.RoleBag, 3, data, null));
                        break;
                }

                break;
            case ItemType.EQUIPMENT:
                SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.RoleBag, 3, data, null));
                break;
            case ItemType.HUNTINGARM:
                SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.RoleBag, 3, data, null));
                break;
            case ItemType.SOUL_STONE:
                // Soul stones are the only listed type routed to view 6.
                SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.RoleBag, 6, data, null));
                break;
            case ItemType.FRAGMENT:
                SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.RoleBag, 3, data, null));
                break;
        }
        // The popup closes itself through the base Close, even when the item type matched no case
        // above.
        Close(null);
    }
}
