/*
 * Runs a second-layer popup for shop type 4 whose header and actions depend on whether the
 * goblin-shop function is locked. OnOpen loads the goods into a two-page UIPage, starts a
 * SteinTimer countdown from the manager's countDownTimeGob, and subscribes to the manager's
 * refresh event so the countdown restarts when that event fires. Each timer tick writes the
 * remaining time back to the manager before drawing it, so the next opening resumes from that
 * value. While the function is locked, the refresh action shows the unlock-price prompt instead of
 * a refresh price.
 */
using UnityEngine;
using System.Collections.Generic;
public class GoblinShopUI : AStein2DUIBase
{
    /// <summary>
    /// True while the timer counts down. StartCountDown sets or clears it, and TimeUp clears it.
    /// </summary>
    bool inCountDown = false;
    UILabel nextRefreshTime;
    UISprite unLock;
    /// <summary>
    /// Caption next to nextRefreshTime; SetGoblinShopData picks language string 8801 or 8802 for
    /// it.
    /// </summary>
    UILabel nextRefreshTimeDes;
    UIPage _commonPage;
    SteinTimer time;
    UILabel sentence;
    UISprite sentenceBG;

    private int _curPage;
    /// <summary>
    /// Created on the first StartCountDown and kept for later calls, so its tick handler is
    /// attached only once.
    /// </summary>
    private SteinTimer _timer;
    private List<ShopGoodsData> _totalList = new List<ShopGoodsData>();
    private List<ShopGoodsData> _firstPage = new List<ShopGoodsData>();
    private List<ShopGoodsData> _secondPage = new List<ShopGoodsData>();

    public GoblinShopUI()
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
    /// AddMissingComponent reuses a UIPage already on page_common or adds one; the field stays null
    /// if that child is absent.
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
    /// Binds label and sprite widgets by object name; unlisted names and other widget types are
    /// skipped.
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
    /// Both param branches load the same data. The countdown starts from countDownTimeGob, the
    /// value the last timer tick saved.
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
            SetGoblinShopData();
        }
        StartCountDown(GameShopManager.GetInstance().countDownTimeGob);

        // Lets the manager restart the countdown through HandleOnGobShopDataRefresh.
        GameShopManager.GetInstance().OnGobShopDataRefresh += this.HandleOnGobShopDataRefresh;
        List<ItemCell> allsell = GameRolePlayer.GetInstance().itemManager.GetAllSellable();
        if (allsell.Count > 0)
        {
            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Shop, (byte)EShopOpPage.SellPage, allsell));
        }
    }

    /// <summary>
    /// Logs the manager's current countDownTimeGob, then restarts the countdown from it.
    /// </summary>
    void HandleOnGobShopDataRefresh()
    {
        Debug.Log("HandleOnGobShopDataRefresh[" + GameShopManager.GetInstance().countDownTimeGob + "]");
        StartCountDown(GameShopManager.GetInstance().countDownTimeGob);
    }

    /// <summary>
    /// A positive time restarts the timer with that length. Zero or a negative value marks the
    /// countdown as over and calls TogglePause on the timer instead of starting it.
    /// </summary>
    void StartCountDown(float time)
    {
        if (_timer == null)
        {
            _timer = new SteinTimer();
            _timer.OnSteinTimerEvent += this.HandleOnSteinTimerEvent;
        }

        if (time > 0)
        {
            inCountDown = true;
            _timer.StartTimer(time, 1);
        }
        else
        {
            inCountDown = false;
            _timer.TogglePause();
        }
    }

    /// <summary>
    /// TimeUp shows 00:00:00 and ends the countdown. Each TimeInterval saves leftTime to the
    /// manager before drawing it.
    /// </summary>
    private void HandleOnSteinTimerEvent(SteinTimerEvent eventType, float[] paramArray)
    {
        switch (eventType)
        {
            case SteinTimerEvent.TimeUp:
                nextRefreshTime.text = "00:00:00";
                inCountDown = false;
                break;
            case SteinTimerEvent.TimeInterval:
                GameShopManager.GetInstance().SetCountDownTimeGob(_timer.leftTime);
                RefreshLeftTime(_timer.leftTime);
                break;
        }
    }
    /// <summary>
    /// Uses the same GetTimeStr flags as the unlocked branch of SetGoblinShopData, so both show the
    /// time the same way.
    /// </summary>
    void RefreshLeftTime(float time)
    {
        nextRefreshTime.text = StringUtils.GetTimeStr(time, false, true, true, true);
    }
    /// <summary>
    /// Removes the shop-data handler before adding it, so repeated opens keep a single
    /// subscription. It then sets the header by the goblin-shop function state, loads the goods and
    /// opens page 0.
    /// </summary>
    void SetGoblinShopData()
    {
        GameShopManager.GetInstance().OnShopDataChange -= this.HandleOnShopDataChange;
        GameShopManager.GetInstance().OnShopDataChange += this.HandleOnShopDataChange;
        ShopInfo shopInfo = GameShopManager.GetInstance().GetShopInfoByShopType(4);
        FunctionState state = FunctionStateManager.GetInstance().Find((int)FunctionOpenId.FUNCTION_OPEN_GOBLIN_SHOP);
        GameObject refreash = GetGameObjectInChildren("refresh");
        GameObject unlock = GetGameObjectInChildren("unlock");
        // Locked: the lock sprite and unlock object are shown, the refresh object is hidden, and
        // caption 8801 appears with the refresh-time text. A state that is neither locked nor
        // unlocked leaves the header as it was.
        if (state.State == (int)FunctionOpenDef.FunctionOpen_Lock)
        {
            unLock.gameObject.SetActive(true);
            nextRefreshTimeDes.text = ManualLangCommon.GetString(8801);
            nextRefreshTime.text = GameShopManager.GetInstance().GetRefreshString(shopInfo.refreshTime);
            unlock.gameObject.SetActive(true);
            refreash.gameObject.SetActive(false);
        }
        else if (state.State == (int)FunctionOpenDef.FunctionOpen_Unlock)
        {
            // A hideTimeFlag other than -1 shows caption 8802 with the stored countdown; -1 shows
            // caption 8801 with the refresh-time text instead.
            if (shopInfo.hideTimeFlag != -1)
            {
                nextRefreshTimeDes.text = ManualLangCommon.GetString(8802);
                nextRefreshTime.text = StringUtils.GetTimeStr(GameShopManager.GetInstance().countDownTimeGob, false, true, true, true);
            }
            else
            {
                nextRefreshTimeDes.text = ManualLangCommon.GetString(8801);
                nextRefreshTime.text = GameShopManager.GetInstance().GetRefreshString(shopInfo.refreshTime);
            }
            unLock.gameObject.SetActive(false);
            GameShopManager.GetInstance().SaySomething(MendianTxt.NpcTxt2548, MendianTxt.NpcTxt2552, sentence, sentenceBG);

            refreash.gameObject.SetActive(true);
            unlock.gameObject.SetActive(false);
        }
        // The goods load whatever the function state, and the view always opens at page 0.
        _totalList = shopInfo.list;
        PageData[] datas = GetShopGoodsData(_totalList);
        _commonPage.SetDatas(datas);

        _commonPage.ToPage(0, false);
    }

    /// <summary>
    /// Fills language string 2907 with goblinShopUnlockMoney. Confirming sends the unlock purchase
    /// through the manager.
    /// </summary>
    private void OnBtnUnlock()
    {
        string openFunctionDes = string.Format(ManualLangCommon.GetString(2907), GameShopManager.GetInstance().goblinShopUnlockMoney);
        AlertHelper.ShowAlert(openFunctionDes, (byte)ShopModule.ShopType.ShopType_GoblinShop, GameShopManager.GetInstance().SendBoughtshopUnlockMessage);
    }
    void HandleOnShopDataChange(bool boughtResult)
    {
        if (boughtResult)
        {
            GameShopManager.GetInstance().SaySomething(MendianTxt.NpcTxt2556, MendianTxt.NpcTxt2560, sentence, sentenceBG);
        }
    }
    /// <summary>
    /// Splits the list into two fixed pages: items 0 to 5 and items 6 to 11. The array holds one
    /// page, or two when the list has more than 6 items. Returns null when list is null.
    /// </summary>
    private PageData[] GetShopGoodsData(List<ShopGoodsData> list)
    {
        // Items past index 11 are never shown: 14 items give 2 pages of 6, with items 12 and 13
        // left out. An empty list still yields one page holding no items.
        _firstPage.Clear();
        _secondPage.Clear();
        if (list == null) { return null; }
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
    void OnBossClick()
    {
        GameShopManager.GetInstance().SaySomething(MendianTxt.NpcTxt2552, MendianTxt.NpcTxt2556, sentence, sentenceBG);
    }
    /// <summary>
    /// The state is read once, so at most one of the two branches runs. A state that is neither
    /// locked nor unlocked shows no prompt.
    /// </summary>
    void OnRefreshShop()
    {
        FunctionState state = FunctionStateManager.GetInstance().Find((int)FunctionOpenId.FUNCTION_OPEN_GOBLIN_SHOP);
        if (state.State == (int)FunctionOpenDef.FunctionOpen_Lock)
        {
            string openFunctionDes = string.Format(ManualLangCommon.GetString(2907), GameShopManager.GetInstance().goblinShopUnlockMoney);
            AlertHelper.ShowAlert(openFunctionDes, (byte)ShopModule.ShopType.ShopType_GoblinShop, GameShopManager.GetInstance().SendBoughtshopUnlockMessage);
        }
        if (state.State == (int)FunctionOpenDef.FunctionOpen_Unlock)
        {
            ShopInfo shopInfo = GameShopManager.GetInstance().GetShopInfoByShopType(4);
            // The price row is refreshCount + 1, capped at 30: a count of 2 reads row 3, and a
            // count of 40 reads row 30. This shop formats the text through the manager's
            // GetRefreshMoneyString.
            if (shopInfo.refreshCount >= 30)
            {
                CommonPriceData data = CommonPriceDataForm.GetInstance().GetData(30);
                string refreshMoney = GameShopManager.GetInstance().GetRefreshMoneyString(data, shopInfo);
                AlertHelper.ShowAlert(refreshMoney, (byte)ShopModule.ShopType.ShopType_GoblinShop, GameShopManager.GetInstance().RefreshShopInfo);
            }
            else
            {
                CommonPriceData data = CommonPriceDataForm.GetInstance().GetData(shopInfo.refreshCount + 1);
                string refreshMoney = GameShopManager.GetInstance().GetRefreshMoneyString(data, shopInfo);
                AlertHelper.ShowAlert(refreshMoney, (byte)ShopModule.ShopType.ShopType_GoblinShop, GameShopManager.GetInstance().RefreshShopInfo);
            }
        }
    }
}
