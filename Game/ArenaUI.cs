/*
 * Drives the arena screen. When opened it reads rank, best rank, fight power, remaining challenges
 * and the cooldown from ArenaDataManager, then keeps the labels current through that manager's
 * arenaUpdateEvent until OnClose removes the subscription. Widgets are bound by name in
 * OnAutoWidgetAssebled, and InitUI gives the two containers their item prefabs and picks up the
 * arena team. A SteinTimer counts the challenge cooldown, writes the remaining time back into
 * ArenaDataManager on each interval and sets inCountDown. Together with leftTimes, inCountDown
 * blocks challenges and decides whether the buy or reset button and its diamond price are shown.
 * BuyTimes and ResetTime show confirm alerts whose callbacks check unlock state and money before
 * sending requests through ArenaModule.
 */
using System;
using System.Text;
using UnityEngine;


public partial class ArenaUI : AStein2DUIBase
{
    /// <summary>
    /// Bound by name in OnAutoWidgetAssebled and written later without null checks, so each needs a
    /// widget whose name matches its ComponentName constant.
    /// </summary>
    private UILabel _fightPowerLabel;
    private UILabel _leftChallengeTimesLabel;
    private UILabel _diamondNumbersLabel;
    private UILabel _myRankLabel;
    private UILabel _historyRankLabel;

    private SUIFactoryContainer _heroContainer;
    private SUIFactoryContainer _playerContainer;
    private UIButton _buyChallengeTimesBtn;
    private UIButton _resetTimeBtn;
    private GameObject _diamondBg;

    /// <summary>
    /// Arena team taken from the player's team manager in InitUI; RefreshTeam and CalcFightPower
    /// read its heroes again on every call rather than caching them.
    /// </summary>
    private GameRoleTeam pvpTeam;
    /// <summary>
    /// Set only in ResetTimer and on the timer's TimeUp event; blocks challenges and selects the
    /// reset button in UpdateLeftTime.
    /// </summary>
    private bool inCountDown = false;
    /// <summary>
    /// Written through the leftTimes property so the button state refreshes; the challenge and buy
    /// checks read ArenaDataManager.leftTimes directly instead.
    /// </summary>
    private int _leftTimes;

    /// <summary>
    /// Prices cached by UpdateLeftTime and reused by the ResetTime/BuyTimes alerts and their
    /// confirm callbacks, so they hold whatever the last UpdateLeftTime computed.
    /// </summary>
    private int resetTimeNeedDiamond;
    private int buyChallengeTimesNeedDiamond;
    /// <summary>
    /// Created lazily in ResetTimer and set to null in OnClose, so each opening builds a fresh
    /// timer with one subscription.
    /// </summary>
    private SteinTimer _timer;

    private GameHero[] defensiveTeam;

    bool canBuyChallengeTimes
    {
        get
        {
            return FunctionStateManager.GetInstance().IsUnLockUse(FunctionID.Times_BuyArena);
        }
    }

    bool canResetTime
    {
        get
        {
            return FunctionStateManager.GetInstance().IsUnLockUse(FunctionID.ArenaCD_Reset);
        }
    }

    /// <summary>
    /// The setter always re-runs UpdateLeftTime, so assigning an unchanged value still refreshes
    /// the buttons.
    /// </summary>
    protected int leftTimes
    {
        get
        {
            return _leftTimes;
        }
        set
        {
            _leftTimes = value;
            UpdateLeftTime();
        }
    }

    ArenaModule ArenaModule
    {
        get
        {
            // Uses as, so this is null when _module is any other type.
            return _module as ArenaModule;
        }
    }

    public override float Thickness
    {
        get
        {
            return 10f;
        }
    }
    public override SteinUILayer ownerLayer
    {
        get
        {
            return SteinUILayer.SecondPopup;
        }
    }

    public override bool UseUIStack
    {
        get
        {
            return true;
        }
    }

    #region ui
    protected override void ManualAssembleUI()
    {
        // Looked up directly by child name rather than through OnAutoWidgetAssebled;
        // UpdateLeftTime shows and hides it together with the buttons.
        _diamondBg = GetGameObjectInChildren(ComponentName.DiamondBg);
    }

    /// <summary>
    /// Called per assembled widget: the widget type picks the branch and the widget's GameObject
    /// name, compared with the ComponentName constants, picks the field. Names that match no
    /// constant are ignored. InitUI dereferences both containers, so they must be bound here before
    /// it runs.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget l = widget as SUILableWidget;
                switch (l.lable.name)
                {
                    case ComponentName.DiamondNumbers:
                        _diamondNumbersLabel = l.lable;
                        break;
                    case ComponentName.FightPower:
                        _fightPowerLabel = l.lable;
                        break;
                    case ComponentName.MyRank:
                        _myRankLabel = l.lable;
                        break;
                    case ComponentName.HistoryRank:
                        _historyRankLabel = l.lable;
                        break;
                    case ComponentName.LeftChallengeTimes:
                        _leftChallengeTimesLabel = l.lable;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Container:
                SUIContainerWidget c = widget as SUIContainerWidget;
                switch (c.container.name)
                {
                    case ComponentName.HeroContainer:
                        _heroContainer = c.container;
                        break;
                    case ComponentName.PlayerContainer:
                        _playerContainer = c.container;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Button:
                SUIButtonWidget bw = widget as SUIButtonWidget;
                switch (bw.button.name)
                {
                    case ComponentName.ResetTimeBtn:
                        _resetTimeBtn = bw.button;
                        break;
                    case ComponentName.BuyChallengeTimesBtn:
                        _buyChallengeTimesBtn = bw.button;
                        break;
                }
                break;
        }
    }

    protected override void InitUI()
    {
        // EnsureComponent makes sure each loaded prefab carries the item script; detail and
        // challenge events from player items come back through HandleOnPlayerItemEvent.
        _heroContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<DefensiveHeroItem>(LoadGameObject(ComponentName.HeroItem)));
        _playerContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<ArenaPlayerItem>(LoadGameObject(ComponentName.PlayerItem)));
        _playerContainer.OnItemEvent += HandleOnPlayerItemEvent;

        GameTeamManager teamMgr = GameRolePlayer.GetInstance().teamManager;
        pvpTeam = teamMgr.GetTeam(TeamType.ArenaTeam);
    }

    /// <summary>
    /// The detail event opens the player detail UI with the item's ArenaPlayerData. A challenge is
    /// refused with a timed alert when the manager reports no attempts left, which is checked
    /// first, or while the cooldown runs. Otherwise it opens the team screen in arena-select mode
    /// for the opponent's roleId.
    /// </summary>
    void HandleOnPlayerItemEvent(int eventOp, ASUIItemBase item)
    {
        if (eventOp == ArenaPlayerItem.EventOp.showPlayerDetail)
        {
            ArenaPlayerData playerData = item.GetData() as ArenaPlayerData;
            if (playerData != null)
            {
                ArenaModule.OpenUI((int)ArenaModule.ArenaRegistUIIndex.PlayerDetailUI, playerData);
            }
        }
        else if (eventOp == ArenaPlayerItem.EventOp.challenge)
        {
            ArenaPlayerData player = item.GetData() as ArenaPlayerData;
            if(ArenaDataManager.GetInstance().leftTimes <= 0)
            {
                string strContent = ManualLangCommon.GetString(33007);
                AlertHelper.ShowTextAlert(strContent, 2f);
                return;
            }
            if (inCountDown)
            {
                string noEnableToChallengeContent = ManualLangCommon.GetString(33009);
                AlertHelper.ShowTextAlert(noEnableToChallengeContent, 2f);
                return;
            }
            if (player != null)
            {
                SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Team, 0, 
                    new TeamParamData(TeamSelectType.SelectArenaTeam, player.roleId)));
            }
        }

    }


    /// <summary>
    /// The timer and its handler are created once per opening, so repeated calls do not stack
    /// subscriptions. A positive time starts a countdown of that length with a 1f interval and sets
    /// inCountDown. Zero or less clears the flag and toggles the timer's pause state instead.
    /// </summary>
    void ResetTimer(float time)
    {
        if (_timer == null)
        {
            _timer = new SteinTimer();
            _timer.OnSteinTimerEvent += HandleOnSteinTimerEvent;
        }

        if (time > 0)
        {
            inCountDown = true;
            _timer.StartTimer(time, 1f);
        }
        else
        {
            inCountDown = false;
            _timer.TogglePause();
        }
    }

    /// <summary>
    /// TimeInterval writes leftTime back to ArenaDataManager, which CalcResetTimeNeedDiamond reads.
    /// A tick at 241 therefore prices the reset at 30, and a tick at 240 at 20. TimeUp clears
    /// inCountDown before redrawing, so the time suffix and the reset button go away.
    /// </summary>
    void HandleOnSteinTimerEvent(SteinTimerEvent eventType, float[] paramArray)
    {
        switch (eventType)
        {
            case SteinTimerEvent.TimeUp:
                inCountDown = false;
                RefreshLeftChallengeTimes(0);
                UpdateLeftTime();
                break;
            case SteinTimerEvent.TimeInterval:
                ArenaDataManager.GetInstance().SetCountDownTime(_timer.leftTime);
                RefreshLeftChallengeTimes(_timer.leftTime);
                UpdateLeftTime();
                break;
        }
    }

    /// <summary>
    /// Builds "remaining/max" from ArenaDataManager; for example, 3 of 5 gives "3/5". Only while
    /// inCountDown is set does it append the time argument, formatted by StringUtils.GetTimeStr, in
    /// parentheses, so callers pass 0 when no countdown runs.
    /// </summary>
    void RefreshLeftChallengeTimes(float time)
    {
        string str = ArenaDataManager.GetInstance().leftTimes + "/" + ArenaDataManager.GetInstance().MaxTimes;
        if(inCountDown)
        {
            str = str + "(" + StringUtils.GetTimeStr(time) + ")";
        }
        _leftChallengeTimesLabel.text = str;
    }
    public override void OnOpen(object param)
    {
        // InitData runs before the subscription, so starting values come from direct reads and
        // later changes from HandlearenaUpdateEvent. An empty role name opens the TeamInfo module
        // with parameter 2.
        base.OnOpen(param);
        InitData();

        ArenaDataManager.GetInstance().arenaUpdateEvent += HandlearenaUpdateEvent;

        if(GameRolePlayer.GetInstance().roleName.Equals(string.Empty))
        {
            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.TeamInfo, 2));
        }
    }

    /// <summary>
    /// Rank and BestRank display the event value, while LeftTimes and FightPower ignore it and
    /// re-read ArenaDataManager. ResetTime treats the value as the new cooldown, clamped to 0 if
    /// negative, restarts or stops the timer and redraws with a time of 0 until the next tick.
    /// </summary>
    void HandlearenaUpdateEvent(ArenaDataManager.ArenaDataUpdateType type, int value)
    {
        switch (type)
        {
            case ArenaDataManager.ArenaDataUpdateType.Rank:
                _myRankLabel.text = value.ToString();
                break;
            case ArenaDataManager.ArenaDataUpdateType.BestRank:
                _historyRankLabel.text = value.ToString();
                break;
            case ArenaDataManager.ArenaDataUpdateType.LeftTimes:
                leftTimes = ArenaDataManager.GetInstance().leftTimes;
                RefreshLeftChallengeTimes(ArenaDataManager.GetInstance().countDownTime);
                break;
            case ArenaDataManager.ArenaDataUpdateType.UpdatePlayerList:
                RefreshPlayerList();
                break;
            case ArenaDataManager.ArenaDataUpdateType.UpdateHeroList:
                RefreshTeam();
                break;
            case ArenaDataManager.ArenaDataUpdateType.ResetTime:
                float resetCurrent = value <= 0? 0 : value;
                ResetTimer(resetCurrent);
                RefreshLeftChallengeTimes(0);
                UpdateLeftTime();
                break;
            case ArenaDataManager.ArenaDataUpdateType.FightPower:
                _fightPowerLabel.text = ArenaDataManager.GetInstance().fightPower.ToString();
                break;
        }
    }

    /// <summary>
    /// Every displayed value comes from ArenaDataManager. A cooldown of 0 or less is clamped to 0
    /// so ResetTimer stops rather than starts the timer, and the same clamped value goes to the
    /// counter text.
    /// </summary>
    void InitData()
    {
        _myRankLabel.text = ArenaDataManager.GetInstance().myRank.ToString();
        _historyRankLabel.text = ArenaDataManager.GetInstance().myBestRank.ToString();
        _fightPowerLabel.text = ArenaDataManager.GetInstance().fightPower.ToString();
        leftTimes = ArenaDataManager.GetInstance().leftTimes;
        float currentResetTime = ArenaDataManager.GetInstance().countDownTime;
        float countDownTime = currentResetTime <= 0? 0 : currentResetTime;
        ResetTimer(countDownTime);
        RefreshLeftChallengeTimes(countDownTime);
        RefreshTeam();

        RefreshPlayerList();
    }
    public override void OnClose(object param)
    {
        base.OnClose(param);

        // Removes the data subscription and the timer handler so this screen's labels get no
        // further updates after closing.
        ArenaDataManager.GetInstance().arenaUpdateEvent -= HandlearenaUpdateEvent;

        if (_timer != null)
        {
            _timer.OnSteinTimerEvent -= HandleOnSteinTimerEvent;
            _timer = null;
        }
    }

    public override void OnUIStackShow()
    {
        base.OnUIStackShow();
        // Rebuilds the hero list from pvpTeam whenever the UI stack shows this screen again, so
        // arena team changes made while it was hidden appear.
        RefreshTeam();
    }

    public override void OnOpenComplete(object param)
    {
        base.OnOpenComplete(param);

        // Runs after opening completes, when InitData has already filled the player container the
        // guide looks into.
        TryToThrowChallengeGuide();
    }




    /// <summary>
    /// On a FightPower change the label shows the sum from CalcFightPower over pvpTeam rather than
    /// ArenaDataManager.fightPower; PropertyChange does nothing.
    /// </summary>
    void HandlebasePropertyUpdateEvt(HeroBasePropertyUpdateType type, int oldValue, int newValue)
    {
        switch (type)
        {
            case HeroBasePropertyUpdateType.FightPower:
                _fightPowerLabel.text = CalcFightPower().ToString();
                break;
            case HeroBasePropertyUpdateType.PropertyChange:
                break;
        }
    }

    public void RefreshPlayerList()
    {
        // Replaces the container's whole contents on every call; TryToThrowChallengeGuide later
        // looks up the third item of this list.
        _playerContainer.SetContents(ArenaDataManager.GetInstance().playerList.ToArray());
    }

    /// <summary>
    /// Shows the heroes of the arena defence team.
    /// </summary>
    void RefreshTeam()
    {
        // Heroes are drawn by DefensiveHeroItem prefabs, which accept GameHero content; the array
        // shown is kept in defensiveTeam.
        defensiveTeam = pvpTeam.ToArray();
        _heroContainer.SetContents(defensiveTeam);
    }

    /// <summary>
    /// Sums fightPower over the team; for example, heroes of 1200, 950 and 800 give 2950, and an
    /// empty team gives 0.
    /// </summary>
    int CalcFightPower()
    {
        GameHero[] heroes = pvpTeam.ToArray();
        int power = 0;
        foreach(GameHero hero in heroes)
        {
            power = power + hero.fightPower;
        }
        return power;
    }


    void ShowDiamond(int numbers)
    {
        _diamondNumbersLabel.text = numbers.ToString();
    }

    /// <summary>
    /// Picks one of three states in priority order. With exactly 0 attempts left and buying
    /// unlocked, it shows the buy button and the next purchase price. Otherwise, while counting
    /// down with reset unlocked, it shows the reset button and the current reset price. Otherwise
    /// neither button nor the diamond background is shown.
    /// </summary>
    void UpdateLeftTime()
    {
        if(leftTimes == 0 && canBuyChallengeTimes)
        {
            NGUITools.SetActive(_resetTimeBtn.gameObject, false);
            NGUITools.SetActive(_buyChallengeTimesBtn.gameObject, true);
            NGUITools.SetActive(_diamondBg, true);
            buyChallengeTimesNeedDiamond = CalcBuyChallengeTimes();
            _diamondNumbersLabel.text = buyChallengeTimesNeedDiamond.ToString();
        }
        else if(inCountDown && canResetTime)
        {
            NGUITools.SetActive(_resetTimeBtn.gameObject, true);
            NGUITools.SetActive(_buyChallengeTimesBtn.gameObject, false);
            NGUITools.SetActive(_diamondBg, true);
            resetTimeNeedDiamond = CalcResetTimeNeedDiamond();
            _diamondNumbersLabel.text = resetTimeNeedDiamond.ToString();
        }
        else
        {
            NGUITools.SetActive(_resetTimeBtn.gameObject, false);
            NGUITools.SetActive(_buyChallengeTimesBtn.gameObject, false);
            NGUITools.SetActive(_diamondBg, false);
        }
    }

    /// <summary>
    /// Bands on the remaining countDownTime with exclusive bounds: above 480 costs 50, above 360
    /// costs 40, above 240 costs 30, above 120 costs 20, anything else 10. For example, 300 costs
    /// 30 and exactly 480 costs 40.
    /// </summary>
    int CalcResetTimeNeedDiamond()
    {
        int needDiamond = 0;
        float currentTime = ArenaDataManager.GetInstance().countDownTime;
        if (currentTime > 8 * 60)
        {
            needDiamond = 50;
        }
        else if (currentTime > 6 * 60)
        {
            needDiamond = 40;
        }
        else if (currentTime > 4 * 60)
        {
            needDiamond = 30;
        }
        else if (currentTime > 2 * 60)
        {
            needDiamond = 20;
        }
        else
        {
            needDiamond = 10;
        }
        return needDiamond;
    }


    int CalcBuyChallengeTimes()
    {
        // Keyed by haveBuyTimes + 1, the next purchase; after two purchases the price comes from
        // row 3.
        CommonPriceData data = (CommonPriceData)CommonPriceDataForm.GetInstance().GetData(ArenaDataManager.GetInstance().haveBuyTimes+1);
        int price = data.arenaBuyChallengeTimesPrice;
        return price;
    }
    #endregion

    void BuyTimes()
    {
        // The text is formatted with the cached price, the purchases made so far and the unlock's
        // max count as arguments 0, 1 and 2; the checks happen only on confirm in
        // BuyChallengeTimesConfirm.
        string str = ManualLangCommon.GetString(33003);
        int maxBuyTimes = FunctionStateManager.GetInstance().GetMaxCount(FunctionID.Times_BuyArena);
        str = string.Format(str, buyChallengeTimesNeedDiamond, ArenaDataManager.GetInstance().haveBuyTimes, maxBuyTimes);
        string confirmButtonStr = ManualLangCommon.GetString(208);
        AlertHelper.ShowAlert(str, null, BuyChallengeTimesConfirm, null, confirmButtonStr);
    }

    void ResetTime()
    {
        // Shows the reset price cached by the last UpdateLeftTime; ResetTimeAlertConfirmHandle
        // does the checks on confirm.
        string str = ManualLangCommon.GetString(33004);
        str = string.Format(str, resetTimeNeedDiamond);
        string confirmButtonStr = ManualLangCommon.GetString(208);
        AlertHelper.ShowAlert(str, null, ResetTimeAlertConfirmHandle, null, confirmButtonStr);
    }

    #region ui message

    //刷新对方
    void RefreshPlayer()
    {
        // These handlers only forward to ArenaModule or open other modules; none of them changes
        // this screen's state.
        ArenaModule.SendRefreshPlayerMessage();
    }

    void Rank()
    {
        ArenaModule.SendRankMessage();
    }

    void FightHistory()
    {
        ArenaModule.SendFightHistoryMessage();
    }

    void ExchangeAward()
    {
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Shop, 2));
    }

    void RulesInfo()
    {
        ArenaModule.OpenUI((int)ArenaModule.ArenaRegistUIIndex.Rules);
    }

    void AdjustTeam()
    {
        // Unlike a challenge, which passes the opponent's roleId, adjusting opens the team screen
        // with no target.
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, 
            SteinModuleId.Team, 0, new TeamParamData(TeamSelectType.AdjustArenaTeam, null) ));
    }

    /// <summary>
    /// Rechecks at confirm time, in order: the reset unlock (otherwise the VIP alert), enough
    /// Gold-type money for the cached resetTimeNeedDiamond (otherwise an alert whose confirm opens
    /// recharge), and a still-running countdown, which may have ended while the alert was open.
    /// Only then is the reset request sent.
    /// </summary>
    void ResetTimeAlertConfirmHandle(object data)
    {
        bool canReset = FunctionStateManager.GetInstance().IsUnLockUse(FunctionID.ArenaCD_Reset);
        bool diamondEnough = resetTimeNeedDiamond <= GameRolePlayer.GetInstance().moneyManager.GetMoneyValueByType(MoneyType.Gold);
        string strContent = string.Empty;
        if (!canReset)
        {
            AlertHelper.CheckVip(2);
            return;
        }
        if (!diamondEnough)
        {
            strContent = ManualLangCommon.GetString(203);
            string confirmButtonContent = ManualLangCommon.GetString(206);
            AlertHelper.ShowAlert(strContent, 
                null, 
                SteinPlayerCommon.OnShowRechargeUI, 
                null, 
                confirmButtonContent);

            return;
        }
        if(!inCountDown)
        {
            strContent = ManualLangCommon.GetString(33005);
            AlertHelper.ShowTextAlert(strContent, 2f);
            return;
        }
        ArenaModule.SendResetTimeMessage();
    }

    void CannotResetTimeHandle(object data)
    {
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.VIP));
    }

    void DiamondNotEnoughHandle(object data)
    {
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.VIP));
    }

    /// <summary>
    /// Follows the same order as the reset confirm: unlock, then money against the cached price. A
    /// purchase is allowed only when the manager reports exactly 0 attempts left. If IsCountOk
    /// returns true for haveBuyTimes, an alert is shown whose confirm opens the VIP module.
    /// Otherwise the request is sent with the price.
    /// </summary>
    void BuyChallengeTimesConfirm(object data)
    {
        bool canBuyTime = FunctionStateManager.GetInstance().IsUnLockUse(FunctionID.Times_BuyArena);
        bool diamondEnough = buyChallengeTimesNeedDiamond <= GameRolePlayer.GetInstance().moneyManager.GetMoneyValueByType(MoneyType.Gold);
        string strContent = string.Empty;
        if (!canBuyTime)
        {
            AlertHelper.CheckVip(FunctionID.Times_BuyArena);
            return;
        }
        if (!diamondEnough)
        {
            strContent = ManualLangCommon.GetString(203);
            string confirmButtonContent = ManualLangCommon.GetString(206);
            AlertHelper.ShowAlert(strContent,
                null,
                SteinPlayerCommon.OnShowRechargeUI,
                null,
                confirmButtonContent);
            return;
        }
        if(ArenaDataManager.GetInstance().leftTimes != 0)
        {
            strContent = ManualLangCommon.GetString(33006);
            AlertHelper.ShowTextAlert(strContent, 2f);
            return;
        }
        if (FunctionStateManager.GetInstance().IsCountOk(FunctionID.Times_BuyArena, ArenaDataManager.GetInstance().haveBuyTimes))
        {
            strContent = ManualLangCommon.GetString(33007);
            string confirmContent = ManualLangCommon.GetString(3415);
            AlertHelper.ShowAlert(strContent, null, DiamondNotEnoughHandle, null, confirmContent);
            
            return;
        }
        ArenaModule.SendBuyChallengeTimesMessage(buyChallengeTimesNeedDiamond);
    }
    #endregion


    /// <summary>
    /// Passes the chosen player item to the guide's OnUIOpenComplete event; nothing is raised when
    /// the container holds fewer than three items.
    /// </summary>
    void TryToThrowChallengeGuide()
    {
        ArenaPlayerItem item = null;
        int index = FindOKItem_Challenget(ref item);
        if(item != null)
        {
            GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.OnUIOpenComplete, new UIGuideEventData(item, SteinModuleId.Arena));
        }
    }
    /// <summary>
    /// Always targets index 2, the third opponent; with a count of 2 or fewer it returns -1 and
    /// leaves listItem unchanged.
    /// </summary>
    int FindOKItem_Challenget(ref ArenaPlayerItem listItem)
    {
        int index = 2;
        if (_playerContainer.Count > index) 
        {
            ArenaPlayerItem target =  _playerContainer.GetItem(index) as ArenaPlayerItem;
            listItem = target;
            return index;
        }
        return -1;

    }


    /// <summary>
    /// Node names matched in OnAutoWidgetAssebled and ManualAssembleUI, plus the prefab names
    /// loaded in InitUI; a node renamed without updating its constant leaves its field null.
    /// </summary>
    public class ComponentName
    {
        public const string FightPower = "fight_power_value_label";
        public const string LeftChallengeTimes = "left_times_today_value";
        public const string DiamondNumbers = "diamond_value";
        public const string MyRank = "my_rank_value";
        public const string HistoryRank = "history_rank_value";

        public const string HeroContainer = "hero_list";
        public const string PlayerContainer = "play_container";

        public const string HeroItem = "hero_item";
        public const string PlayerItem = "player_item";

        public const string ResetTimeBtn = "reset_time_btn";
        public const string BuyChallengeTimesBtn = "buy_challenge_times_btn";

        public const string DiamondBg = "diamond_bg";
    }
}
