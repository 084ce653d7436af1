/*
 * Runs a second-layer popup for shop type 1 that lists every good in a factory container instead
 * of pages. OnOpen loads the goods and refresh time from the manager and caches the ShopInfo,
 * which OnRefreshShop later reads to price a refresh. Tapping a goods item opens the shop module's
 * Goods page for it. A true shop-data result or a tap on the NPC changes the speech line.
 */
using System.Collections.Generic;
using UnityEngine;

public class NormalShopUI : AStein2DUIBase
{
    /// <summary>
    /// Builds one ShopgoodsItem per entry from the Shopgoods_Item prefab, and the item events go to
    /// HandleOnItemEvent.
    /// </summary>
    protected SUIFactoryContainer _shopgoodsContainer;
    UILabel nextRefreshTime;
    UILabel sentence;
    UISprite sentenceBG;
    /// <summary>
    /// The last item that raised an event. It is set even when the item is not a ShopgoodsItem, and
    /// is then null.
    /// </summary>
    private ShopgoodsItem _shopGoods;
    /// <summary>
    /// Cached by UpdateShopData. OnRefreshShop reads it, so the screen must have been opened first.
    /// </summary>
    ShopInfo _shopInfo;

    public NormalShopUI()
    {
    }
    public override float Thickness
    {
        get
        {
            return 10;
        }
    }
    public override bool UseUIStack
    {
        get
        {
            return true;
        }
    }
    public override SteinUILayer ownerLayer
    {
        get
        {
            return SteinUILayer.SecondPopup;
        }
    }
    protected override void ManualAssembleUI()
    {

    }
    ShopModule Module { get { return _module as ShopModule; } }
    protected override void InitUI()
    {
    }
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Container:
                SUIContainerWidget containWidget = widget as SUIContainerWidget;

                _shopgoodsContainer = containWidget.container;
                _shopgoodsContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<ShopgoodsItem>(LoadGameObject("Shopgoods_Item")));
                _shopgoodsContainer.OnItemEvent += HandleOnItemEvent;
                break;
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget lableWidget = widget as SUILableWidget;
                switch (lableWidget.lable.name)
                {
                    case "next_refreshtime":
                        nextRefreshTime = lableWidget.lable;
                        break;
                    case "sentence":
                        sentence = lableWidget.lable;
                        break;
                }
                break;
            // Every sprite widget goes into sentenceBG whatever its name, so the last one
            // assembled is kept.
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget spriteWidget = widget as SUISpriteWidget;
                sentenceBG = spriteWidget.sprite;
                break;
        }
    }

    /// <summary>
    /// Any event code opens the Goods page for the item, because eventOp is not checked.
    /// </summary>
    private void HandleOnItemEvent(int eventOp, ASUIItemBase item)
    {
        ShopgoodsItem shopgoods = item as ShopgoodsItem;
        _shopGoods = shopgoods;
        if (null != shopgoods)
        {
            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Shop, (byte)EShopOpPage.Goods, shopgoods));
        }
    }
    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        if (null != param)
        {
            UpdateShopData();
        }
        else
        {
            GameShopManager.GetInstance().SaySomething(MendianTxt.NpcTxt2500, MendianTxt.NpcTxt2504, sentence, sentenceBG);
            UpdateShopData();
        }
        List<ItemCell> allsell = GameRolePlayer.GetInstance().itemManager.GetAllSellable();
        if (allsell.Count > 0)
        {
            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Shop, (byte)EShopOpPage.SellPage, allsell));
        }
    }
    void UpdateShopData()
    {
        // OnClose removes this subscription.
        GameShopManager.GetInstance().OnShopDataChange += this.HandleOnShopDataChange;
        ShopInfo shopInfo = GameShopManager.GetInstance().GetShopInfoByShopType(1);
        _shopInfo = shopInfo;
        List<ShopGoodsData> list = shopInfo.list;
        // The container gets an array copy of the goods list, with one entry per good.
        _shopgoodsContainer.SetContents(list.ToArray());
        nextRefreshTime.text = GameShopManager.GetInstance().GetRefreshString(_shopInfo.refreshTime);
    }
    void HandleOnShopDataChange(bool boughtResult)
    {
        if (boughtResult)
        {
            GameShopManager.GetInstance().SaySomething(MendianTxt.NpcTxt2508, MendianTxt.NpcTxt2512, sentence, sentenceBG);
        }
    }
    void OnBossClick()
    {
        GameShopManager.GetInstance().SaySomething(MendianTxt.NpcTxt2504, MendianTxt.NpcTxt2508, sentence, sentenceBG);
    }
    /// <summary>
    /// Uses the capped price lookup: row refreshCount + 1, at most row 30. The alert passes the
    /// cached shop's own shopType, plus language strings 208 and 209 as extra arguments.
    /// </summary>
    void OnRefreshShop()
    {
        if (_shopInfo.refreshCount >= 30)
        {
            CommonPriceData data = CommonPriceDataForm.GetInstance().GetData(30);
            string refreshMoney = GameShopManager.GetInstance().GetRefreshMoneyString(data, _shopInfo);
            AlertHelper.ShowAlert(refreshMoney, _shopInfo.shopType, GameShopManager.GetInstance().RefreshShopInfo, null, ManualLangCommon.GetString(208), ManualLangCommon.GetString(209));
        }
        else
        {
            CommonPriceData data = CommonPriceDataForm.GetInstance().GetData(_shopInfo.refreshCount + 1);
            string refreshMoney = GameShopManager.GetInstance().GetRefreshMoneyString(data, _shopInfo);
            AlertHelper.ShowAlert(refreshMoney, _shopInfo.shopType, GameShopManager.GetInstance().RefreshShopInfo, null, ManualLangCommon.GetString(208), ManualLangCommon.GetString(209));
        }
    }
    public override void OnClose(object param)
    {
        base.OnClose(param);
        GameShopManager.GetInstance().OnShopDataChange -= this.HandleOnShopDataChange;
    }
}
