/*
 * Lets the player choose how many units of one bag item to sell, then sells them. OnOpen takes the
 * GoodSItem passed as the open parameter, resets the count to 1 and fills the labels. OnAdd,
 * OnReduce and OnBiggest move curCount within its bounds and reprice through UpdatePrice. OnSell
 * sells curCount units through the item manager, asks the RoleBag module to refresh a bag view and
 * closes the dialog; OnBtnQuit and OnMaskClose close it without selling.
 */
using UnityEngine;

public class SellGoodsUI : AStein2DUIBase
{
    private UILabel itemName;
    private UILabel itemLevel;
    private UILabel sellCount;
    private UILabel itemPrice;
    private UISprite itemFrame;
    private UILabel itemCount;
    private UIIcon itemIcon;

    public GoodSItem item;

    /// <summary>
    /// Units to sell, reset to 1 on each open. OnReduce keeps it at least 1, and OnAdd at most the
    /// stack's ItemNum.
    /// </summary>
    private int curCount = 1;
    /// <summary>
    /// Item being sold, taken from the open parameter; every handler reads it.
    /// </summary>
    private GoodSItem _goodsItem;

    private RoleBagModule Module
    {
        get
        {
            return _module as RoleBagModule;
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
            return 10.0F;
        }
    }

    /// <summary>
    /// Binds labels and sprites by object name. The frame sprite here is named "item_Frame" with a
    /// capital F, unlike the "item_frame" name matched in RoleBagUI.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                {
                    SUILableWidget widgetLable = widget as SUILableWidget;
                    switch (widgetLable.lable.name)
                    {
                        case "item_name":
                            itemName = widgetLable.lable;
                            break;
                        case "item_level":
                            itemLevel = widgetLable.lable;
                            break;
                        case "sellcount":
                            sellCount = widgetLable.lable;
                            break;
                        case "item_price":
                            itemPrice = widgetLable.lable;
                            break;
                        case "item_count":
                            itemCount = widgetLable.lable;
                            break;
                    }
                }
                break;
            case DynamicUIControlData.WidgetType.Sprite:
                {
                    SUISpriteWidget widgetSprite = widget as SUISpriteWidget;
                    switch (widgetSprite.sprite.name)
                    {
                        case "item_Frame":
                            itemFrame = widgetSprite.sprite;
                            break;
                        case "item_icon":
                            itemIcon = widgetSprite.sprite.GetComponent<UIIcon>();
                            break;
                    }
                }
                break;
        }
    }

    protected override void ManualAssembleUI()
    {
    }

    protected override void InitUI()
    {
    }

    public void OnBtnQuit()
    {
        Module.CloseUI((int)AssetFileDepository.UIDynamicAssetID.SellGoodsUI);
    }

    public void OnMaskClose()
    {
        Module.CloseUI((int)AssetFileDepository.UIDynamicAssetID.SellGoodsUI);
    }

    public void OnSell()
    {
        // Sells the chosen count first, then tells the RoleBag module which view to show: soul
        // stones use OnshowFragment, all other types OnshowAll.
        GameRolePlayer.GetInstance().itemManager.SellItem(_goodsItem.itemInfo.GoodsId, curCount);

        switch (_goodsItem.itemInfo.Data.type)
        {
            case (byte)SteinItemType.SoulStone:
                SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.RoleBag,
                    (int)RoleBagModule.RoleBagCmd.OnshowFragment, null));
                break;
            default:
                SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.RoleBag,
                    (int)RoleBagModule.RoleBagCmd.OnshowAll, null));
                break;
        }
        Close();
    }

    public void OnAdd()
    {
        // Raises the count by one, capped at ItemNum: with 3 in stock, 3 becomes 4 and is clamped
        // back to 3. The label then reads "count/stock", for example "3/3".
        curCount++;
        if (curCount > (int)_goodsItem.itemInfo.ItemNum)
        {
            curCount = (int)_goodsItem.itemInfo.ItemNum;
        }
        sellCount.text = curCount + "/" + _goodsItem.itemInfo.ItemNum;
        UpdatePrice();
    }

    public void OnReduce()
    {
        // Lowers the count by one but never below 1, so pressing at 1 leaves "1/stock".
        curCount--;
        if (curCount < 1)
        {
            curCount = 1;
        }
        sellCount.text = curCount + "/" + _goodsItem.itemInfo.ItemNum;
        UpdatePrice();
    }

    public void OnBiggest()
    {
        // Jumps straight to the whole stack.
        curCount = (int)_goodsItem.itemInfo.ItemNum;
        sellCount.text = curCount + "/" + _goodsItem.itemInfo.ItemNum;
        UpdatePrice();
    }

    private void UpdatePrice()
    {
        // Total price is the unit sellPrice times the count; for example, 50 × 3 shows "150".
        itemPrice.text = (_goodsItem.itemInfo.Data.sellPrice * curCount).ToString();
    }

    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        curCount = 1;
        // The open parameter must be a GoodSItem; RoleBagUI.OnSell sends its selected cell here.
        GoodSItem goods = param as GoodSItem;
        _goodsItem = goods;
        InitialItem(goods);
    }

    /// <summary>
    /// Fills the dialog for a count of 1: the count label starts at "1/stock" and the price at one
    /// unit's sellPrice, matching the curCount that OnOpen just set.
    /// </summary>
    private void InitialItem(GoodSItem item)
    {
        itemName.text = item.itemInfo.Data.goodsName;

        int getItemlevel = (int)GameRolePlayer.GetInstance().level;
        // The level text is the same either way; only the color differs, depending on whether the
        // player level meets levelLimit.
        if (getItemlevel >= item.itemInfo.Data.levelLimit)
        {
            itemLevel.text = item.itemInfo.Data.levelLimit.ToString();
            itemLevel.color = new Color(255, 255, 255);
        }
        else
        {
            itemLevel.text = item.itemInfo.Data.levelLimit.ToString();
            itemLevel.color = new Color(102 / 255f, 4 / 255f, 0);
        }
        sellCount.text = 1 + "/" + item.itemInfo.ItemNum;
        itemPrice.text = item.itemInfo.Data.sellPrice.ToString();
        itemCount.text = item.itemInfo.ItemNum.ToString();
        // The icon comes from the item data's icon id, not from the cell's UIIcon.
        itemIcon.IconID = item.itemInfo.Data.icon;
        RoleBagCommon.UpdateFrame(item.itemInfo, itemFrame);
    }
}
