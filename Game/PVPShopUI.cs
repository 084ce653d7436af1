/*
 * Runs a second-layer popup for shop type 2. It pages the goods through a UIPage and shows the
 * player's Arena currency, with a pop animation when that currency changes. OnOpen may first say
 * an NPC greeting. SetGoblinShopData then subscribes to money and shop-data events, fills the
 * labels, and sets up to two pages of six goods, opened at page 0. A shop refresh asks for
 * confirmation first, with text from GetrefreshMoneyString.
 */
using UnityEngine;
using System.Collections.Generic;
public class PVPShopUI : AStein2DUIBase
{
    UILabel nextRefreshTime;
    UISprite unLock;
    UILabel nextRefreshTimeDes;
    UIPage _commonPage;
    /// <summary>
    /// Shows the Arena money balance; MoneyValueChangeHandle keeps it current.
    /// </summary>
    UILabel totalAreaMoney;
    UILabel sentence;
    UISprite sentenceBG;

    private int _curPage;
    private List<ShopGoodsData> _totalList = new List<ShopGoodsData>();
    private List<ShopGoodsData> _firstPage = new List<ShopGoodsData>();
    private List<ShopGoodsData> _secondPage = new List<ShopGoodsData>();
    public PVPShopUI()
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
    /// AddMissingComponent reuses or adds the UIPage on page_common; the field stays null if that
    /// child is absent.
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
    /// Binds labels and sprites by object name; unlisted names are skipped.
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
                    case "next_refreshtime_des":
                        nextRefreshTimeDes = lableWidget.lable;
                        break;
                    case "next_refreshtime":
                        nextRefreshTime = lableWidget.lable;
                        break;
                    case "total_money_count":
                        totalAreaMoney = lableWidget.lable;
                        break;
                    case "sentence":
                        sentence = lableWidget.lable;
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

    void OnLeftArrow()
    {
        _commonPage.ToBefore();
    }
    void OnRightArrow()
    {
        _commonPage.ToAfter();

    }
    /// <summary>
    /// A null param adds an NPC greeting before the data loads. A non-empty sellable list also
    /// opens the shop module's SellPage.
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
            GameShopManager.GetInstance().SaySomething(MendianTxt.NpcTxt2512, MendianTxt.NpcTxt2515, sentence, sentenceBG);
            SetGoblinShopData();
        }
        List<ItemCell> allsell = GameRolePlayer.GetInstance().itemManager.GetAllSellable();
        if (allsell.Count > 0)
        {
            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Shop, (byte)EShopOpPage.SellPage, allsell));
        }
    }
    /// <summary>
    /// Adds nothing to the base update.
    /// </summary>
    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

    /// <summary>
    /// Each subscription is removed before it is added, so opening the screen again leaves one
    /// handler per event.
    /// </summary>
    void SetGoblinShopData()
    {
        GameShopManager.GetInstance().OnShopDataChange -= this.HandleOnShopDataChange;
        GameShopManager.GetInstance().OnShopDataChange += this.HandleOnShopDataChange;
        GameRolePlayer.GetInstance().RemoveMoneyChangeEvent(MoneyValueChangeHandle);
        GameRolePlayer.GetInstance().AddMoneyChangeEvent(MoneyValueChangeHandle);
        totalAreaMoney.text = GameRolePlayer.GetInstance().moneyManager.GetMoneyValueByType(MoneyType.Arena).ToString();
        ShopInfo shopInfo = GameShopManager.GetInstance().GetShopInfoByShopType(2);
        _totalList = shopInfo.list;
        nextRefreshTime.text = GameShopManager.GetInstance().GetRefreshString(shopInfo.refreshTime);
        PageData[] datas = GetShopGoodsData(_totalList);
        _commonPage.SetDatas(datas);
        _commonPage.ToPage(0, false);
    }
    /// <summary>
    /// Only a true boughtResult changes the speech line.
    /// </summary>
    void HandleOnShopDataChange(bool boughtResult)
    {
        if (boughtResult)
        {
            GameShopManager.GetInstance().SaySomething(MendianTxt.NpcTxt2520, MendianTxt.NpcTxt2524, sentence, sentenceBG);
        }
    }
    /// <summary>
    /// Only Arena currency counts here. The label takes the new value and grows to 1.3 times its
    /// size over 0.25 s, then OnMoneyScaleToFinished returns it to 1 over 0.25 s.
    /// </summary>
    void MoneyValueChangeHandle(MoneyType type, int value)
    {
        switch (type)
        {
            case MoneyType.Arena:
                totalAreaMoney.text = value.ToString();
                TweenScale tweenScale = TweenScale.Begin(totalAreaMoney.gameObject, 0.25f, new Vector3(1.3f, 1.3f, 1.3f));
                EventDelegate.Add(tweenScale.onFinished, OnMoneyScaleToFinished);
                break;
            default:
                break;
        }
    }
    void OnMoneyScaleToFinished()
    {
        TweenScale.Begin(totalAreaMoney.gameObject, 0.25f, Vector3.one);
    }
    void OnBossClick()
    {
        GameShopManager.GetInstance().SaySomething(MendianTxt.NpcTxt2516, MendianTxt.NpcTxt2520, sentence, sentenceBG);
    }
    /// <summary>
    /// Splits the list into two fixed pages: items 0 to 5 and items 6 to 11. The array holds one
    /// page, or two when the list has more than 6 items. Returns null when list is null.
    /// </summary>
    private PageData[] GetShopGoodsData(List<ShopGoodsData> list)
    {
        // Cleared before the null check, so the reused lists are emptied even when null is
        // returned.
        _firstPage.Clear();
        _secondPage.Clear();
        if (list == null) { return null; }
        // Items past index 11 are left out. A list of 9 gives two pages, holding items 0 to 5 and
        // 6 to 8, and a list of 6 gives one page.
        PageData[] datas = new PageData[list.Count > 6 ? 2 : 1];
        for (int i = 0; i <= 5 && i < list.Count; i++)
        {
            _firstPage.Add(list[i]);
        }
        for (int i = 6; i <= 11 && i < list.Count; i++)
        {
            _secondPage.Add(list[i]);
        }
        datas[0] = new PageData(0, _firstPage);
        if (datas.Length > 1) datas[1] = new PageData(1, _secondPage);
        return datas;
    }
    /// <summary>
    /// The price row is refreshCount + 1, capped at 30. Counts of 29 and above all read row 30.
    /// Confirming calls the manager's RefreshShopInfo.
    /// </summary>
    void OnRefreshShop()
    {
        ShopInfo shopInfo = GameShopManager.GetInstance().GetShopInfoByShopType(2);
        if (shopInfo.refreshCount >= 30)
        {
            CommonPriceData data = CommonPriceDataForm.GetInstance().GetData(30);
            string refreshMoney = GetrefreshMoneyString(shopInfo, data);
            AlertHelper.ShowAlert(refreshMoney, (byte)ShopModule.ShopType.ShopType_PVPShop, GameShopManager.GetInstance().RefreshShopInfo);
        }
        else
        {
            CommonPriceData data = CommonPriceDataForm.GetInstance().GetData(shopInfo.refreshCount + 1);
            string refreshMoney = GetrefreshMoneyString(shopInfo, data);
            AlertHelper.ShowAlert(refreshMoney, (byte)ShopModule.ShopType.ShopType_PVPShop, GameShopManager.GetInstance().RefreshShopInfo);
        }
    }
    /// <summary>
    /// Fills language string 2902 with the row's PVPShopPrice and the current refresh count.
    /// </summary>
    protected string GetrefreshMoneyString(ShopInfo shopInfo, CommonPriceData data)
    {
        return string.Format(GameUILangDataForm.GetInstance().GetString(2902), data.PVPShopPrice, shopInfo.refreshCount);
    }
}
