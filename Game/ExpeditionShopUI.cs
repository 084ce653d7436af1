/*
 * Runs a second-layer popup shop for shop type 3. It shows the goods in pages of six, the player's
 * Expedition currency and an NPC speech line. Widgets are bound by name in OnAutoWidgetAssebled
 * and the page control in ManualAssembleUI, and SetGoblinShopData reads those fields, so they must
 * be bound before OnOpen runs. OnOpen loads the data, and from then on events drive the screen:
 * money changes update the counter and a true shop-data result changes the speech line. OnClose
 * removes both subscriptions.
 */
using UnityEngine;
using System.Collections.Generic;
public class ExpeditionShopUI : AStein2DUIBase
{
    /// <summary>
    /// Label named next_refreshtime; SetGoblinShopData fills it with the manager's text for the
    /// shop's refresh time.
    /// </summary>
    UILabel nextRefreshTime;
    UISprite unLock;

    UILabel sentence;
    UISprite sentenceBG;

    /// <summary>
    /// Added to the page_common child by ManualAssembleUI and stays null if that child is absent.
    /// The arrow handlers and SetGoblinShopData expect it to be set.
    /// </summary>
    UIPage _commonPage;
    UILabel moneyCount;

    private int _curPage;
    private SteinTimer _timer;
    private List<ShopGoodsData> _totalList = new List<ShopGoodsData>();
    private List<ShopGoodsData> _firstPage = new List<ShopGoodsData>();
    private List<ShopGoodsData> _secondPage = new List<ShopGoodsData>();
    public ExpeditionShopUI()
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
    /// <summary>
    /// AddMissingComponent reuses a UIPage already on page_common or adds a new one, so repeated
    /// assembly does not stack components.
    /// </summary>
    protected override void ManualAssembleUI()
    {
        GameObject pageCommonGo = GetGameObjectInChildren("page_common");
        if (null != pageCommonGo)
        {
            _commonPage = NGUITools.AddMissingComponent<UIPage>(pageCommonGo);

        }
    }
    ShopModule Module { get { return _module as ShopModule; } }
    protected override void InitUI()
    {
    }
    /// <summary>
    /// Binds label and sprite widgets by object name after the base handling. Names not listed
    /// here, and widgets of other types, leave every field unchanged.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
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
                    case "total_money_count":
                        moneyCount = lableWidget.lable;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget spriteWidget = widget as SUISpriteWidget;
                switch (spriteWidget.sprite.name)
                {
                    case "lock_sprite":
                        unLock = spriteWidget.sprite;
                        break;
                    case "sentence_bg":
                        sentenceBG = spriteWidget.sprite;
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// The arrow buttons move the page control back or forward by one page.
    /// </summary>
    void OnLeftArrow()
    {
        _commonPage.ToBefore();
    }
    void OnRightArrow()
    {
        _commonPage.ToAfter();

    }
    /// <summary>
    /// A non-null param skips the NPC greeting, and both branches load the shop data. If the bag
    /// holds anything sellable, the shop module's SellPage is also opened with that list; an empty
    /// list opens nothing more.
    /// </summary>
    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        if (null != param)
        {
            SetGoblinShopData();
        }
        else
        {
            GameShopManager.GetInstance().SaySomething(MendianTxt.NpcTxt2524, MendianTxt.NpcTxt2528, sentence, sentenceBG);
            SetGoblinShopData();
        }
        List<ItemCell> allsell = GameRolePlayer.GetInstance().itemManager.GetAllSellable();
        if (allsell.Count > 0)
        {
            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Shop, (byte)EShopOpPage.SellPage, allsell));
        }
    }
    /// <summary>
    /// Subscribes to money and shop-data events, each removed first, and OnOpen calls this each time
    /// the screen opens.
    /// </summary>
    void SetGoblinShopData()
    {
        GameRolePlayer.GetInstance().RemoveMoneyChangeEvent(MoneyValueChangeHandle);
        GameRolePlayer.GetInstance().AddMoneyChangeEvent(MoneyValueChangeHandle);
        moneyCount.text = GameRolePlayer.GetInstance().moneyManager.GetMoneyValueByType(MoneyType.Expedition).ToString();
        GameShopManager.GetInstance().OnShopDataChange -= this.HandleOnShopDataChange;
        GameShopManager.GetInstance().OnShopDataChange += this.HandleOnShopDataChange;
        ShopInfo shopInfo = GameShopManager.GetInstance().GetShopInfoByShopType(3);
        _totalList = shopInfo.list;
        nextRefreshTime.text = GameShopManager.GetInstance().GetRefreshString(shopInfo.refreshTime);
        PageData[] datas = GetShopGoodsData(_totalList);
        _commonPage.SetDatas(datas);
        _commonPage.ToPage(_curPage, false);
    }

    /// <summary>
    /// Only a true boughtResult changes the speech line; false does nothing.
    /// </summary>
    void HandleOnShopDataChange(bool boughtResult)
    {
        if (boughtResult)
        {
            GameShopManager.GetInstance().SaySomething(MendianTxt.NpcTxt2532, MendianTxt.NpcTxt2536, sentence, sentenceBG);
        }
    }
    /// <summary>
    /// Reacts only to Expedition currency. The label takes the new value and grows to 1.3 times its
    /// size over 0.25 s, then OnMoneyScaleToFinished scales it back to 1 over another 0.25 s. Other
    /// money types are ignored.
    /// </summary>
    void MoneyValueChangeHandle(MoneyType type, int value)
    {
        switch (type)
        {
            case MoneyType.Expedition:
                moneyCount.text = value.ToString();
                TweenScale tweenScale = TweenScale.Begin(moneyCount.gameObject, 0.25f, new Vector3(1.3f, 1.3f, 1.3f));
                EventDelegate.Add(tweenScale.onFinished, OnMoneyScaleToFinished);
                break;
            default:
                break;
        }
    }
    void OnMoneyScaleToFinished()
    {
        TweenScale.Begin(moneyCount.gameObject, 0.25f, Vector3.one);
    }

    /// <summary>
    /// Tapping the NPC shows another line from the text pair.
    /// </summary>
    void OnBossClick()
    {
        GameShopManager.GetInstance().SaySomething(MendianTxt.NpcTxt2528, MendianTxt.NpcTxt2532, sentence, sentenceBG);
    }
    /// <summary>
    /// Splits the list into pages of six: items 0 to 5, items 6 to 11, and so on. The array length is
    /// Count / 6 rounded up, so a list of 12 gives 2 pages. Returns null when list is null.
    /// </summary>
    private PageData[] GetShopGoodsData(List<ShopGoodsData> list)
    {
        // The lists are cleared before the null check, so the reused page lists are emptied even
        // when null is returned.
        _firstPage.Clear();
        _secondPage.Clear();
        if (list == null) { return null; }
        // Ceiling division: 14 items give (14 + 5) / 6 = 3 pages, with page 2 holding items 12 and
        // 13. 0 items give an empty array.
        int pageCount = (list.Count + 5) / 6;
        PageData[] datas = new PageData[pageCount];
        for (int p = 0; p < pageCount; p++)
        {
            // Pages 0 and 1 reuse the _firstPage and _secondPage lists on every call, and any
            // later page gets a new list.
            List<ShopGoodsData> page = p == 0 ? _firstPage : (p == 1 ? _secondPage : new List<ShopGoodsData>());
            for (int i = p * 6; i < list.Count && i < p * 6 + 6; i++)
            {
                page.Add(list[i]);
            }
            datas[p] = new PageData(p, page);
        }
        return datas;
    }
    /// <summary>
    /// Asks for confirmation before a paid refresh. The price row is refreshCount + 1, capped at
    /// row 30: a count of 4 reads row 5, and counts of 29, 30 or 45 all read row 30. Confirming
    /// calls the manager's RefreshShopInfo.
    /// </summary>
    void OnRefreshShop()
    {
        ShopInfo shopInfo = GameShopManager.GetInstance().GetShopInfoByShopType(3);
        if (shopInfo.refreshCount >= 30)
        {
            CommonPriceData data = CommonPriceDataForm.GetInstance().GetData(30);
            string refreshMoney = GetrefreshMoneyString(shopInfo, data);
            AlertHelper.ShowAlert(refreshMoney, (byte)ShopModule.ShopType.ShopType_ExpeditionShop, GameShopManager.GetInstance().RefreshShopInfo);
        }
        else
        {
            CommonPriceData data = CommonPriceDataForm.GetInstance().GetData(shopInfo.refreshCount + 1);
            string refreshMoney = GetrefreshMoneyString(shopInfo, data);
            AlertHelper.ShowAlert(refreshMoney, (byte)ShopModule.ShopType.ShopType_ExpeditionShop, GameShopManager.GetInstance().RefreshShopInfo);
        }
    }
    /// <summary>
    /// Fills language string 2901 with the price row's yuanzhenShopPrice and the current refresh
    /// count.
    /// </summary>
    protected string GetrefreshMoneyString(ShopInfo shopInfo, CommonPriceData data)
    {
        return string.Format(GameUILangDataForm.GetInstance().GetString(2901), data.yuanzhenShopPrice, shopInfo.refreshCount);
    }
    /// <summary>
    /// Removes the two handlers that SetGoblinShopData added, so a closed screen stops updating its
    /// labels.
    /// </summary>
    public override void OnClose(object param)
    {
        base.OnClose(param);
        GameRolePlayer.GetInstance().RemoveMoneyChangeEvent(MoneyValueChangeHandle);
        GameShopManager.GetInstance().OnShopDataChange -= this.HandleOnShopDataChange;
    }
}
