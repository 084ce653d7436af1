/*
 * Drives the main-screen menu bar. It shows the player's head icon, name, level, coin, gold and
 * energy, an energy-recovery tip panel and red-dot pending markers, and it opens other modules
 * from its buttons. Widgets are bound by name in OnAutoWidgetAssebled and InitUI creates the two
 * pending containers. OnOpen fills the labels and subscribes to player, popup-stack, quest and tip
 * events, and OnClose removes those subscriptions. After that, player events keep the labels
 * current and play a short scale pulse on each change. Opening and closing the menu goes through
 * Switch, which simulates a click on the menu button and reports the toggle state to GuideSystem.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

public class FunctionMenuUI : AStein2DUIBase
{
    #region 组件定义
    protected UIIcon _headIcon;
    
    UILabel _name;
    UILabel _level;

    UILabel _coin;
    UILabel _gold;
    UILabel _maxEnergy;
    UILabel _curEnergy;

    UILabel _buyEnergyTimes;

    UILabel _dateTimeNow;

    UILabel _recoverAllEnergyTime;

    UILabel _recoverEnergyGap;

    UILabel _recoverNextEnergyTimes;

    UIButton _iconBtn;
    UIButton _onBtnListner;
    UIButton _menuBtn;
    UIToggle _menuToggle;
    UISprite dailySigninPending;

    //主菜单按钮下整合的待领取奖励
    PendingContainer mainPendingContainer;
    /// <summary>
    /// This container feeds the present button's marker and holds only the daily quest and activity
    /// sources.
    /// </summary>
    PendingContainer dailyQuestPendingContainer;
    #endregion



    #region 组件树名字
    private static Dictionary<string, int> ds = new Dictionary<string, int>()
    {
        {"coin_value"    ,0},
        {"gold_value"    ,0},
        {"energy_value_cur"  ,0},
    };
    private static Dictionary<string, int> dt = new Dictionary<string, int>()
	{
		{"buy_energy_times"    ,0},
        {"date_time_now"    ,0},
        {"recover_all_energy_time"    ,0},
        {"recover_energy_gap"    ,0},
        {"recover_next_energy_time"    ,0},
	};
    private static Dictionary<string, int> du = new Dictionary<string, int>()
	{
		{"seach_magicparts"    ,0}
	};
    private static Dictionary<string, int> dv = new Dictionary<string, int>()
	{
		{"seach_magicparts_red"    ,0}
	};

    //红点
    PendingNode mainPendingNode;
    PendingNode heroPendingNode;
    PendingNode bagPendingNode ;
    PendingNode fragmentPendingNode; 
    PendingNode questPendingNode; 
    PendingNode dailyQuestPendingNode;

    #endregion

    /// <summary>
    /// Casts the base module reference, and the result is null when the module is not a
    /// FunctionMenuModule.
    /// </summary>
    private FunctionMenuModule Module
	{
		get
		{
 			return _module as FunctionMenuModule;
		}
	}

    public override SteinUILayer ownerLayer
    {
        get
        {
            return SteinUILayer.Main;
        }
    }

    public override float Thickness 
    { 
        get { return 10; } 
    }

    protected override int OpenSound
    {
        get
        {
            return -1;
        }
    }
    protected override int CloseSound
    {
        get
        {
            return -1;
        }
    }
	
    protected override void ManualAssembleUI()
    {

    }

    /// <summary>
    /// Widgets are matched by GameObject name within each widget type, and unknown names are
    /// ignored. OnOpen and InitData dereference the labels, pending nodes, _menuToggle and
    /// _onBtnListner. The layout must therefore contain each of those names before the UI opens.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget lableWidget = (SUILableWidget)widget;
                    switch (lableWidget.lable.name)
                    {
                        case "name":
                            _name = lableWidget.lable;
                            break;
                        case "level":
                            _level = lableWidget.lable;
                            break;
                        case "coin_value":
                            _coin = lableWidget.lable;
                            break;
                        case "gold_value":
                            _gold = lableWidget.lable;
                            break;
                        case "energy_value":
                            _maxEnergy = lableWidget.lable;
                            break;
                        case "energy_value_cur":
                            _curEnergy = lableWidget.lable;
                            break;
                        case "buy_energy_times":
                            _buyEnergyTimes = lableWidget.lable;
                            break;
                        case "date_time_now":
                            _dateTimeNow = lableWidget.lable;
                            break;
                        case "recover_all_energy_time":
                            _recoverAllEnergyTime = lableWidget.lable;
                            break;
                        case "recover_energy_gap":
                            _recoverEnergyGap = lableWidget.lable;
                            break;
                        case "recover_next_energy_time":
                            _recoverNextEnergyTimes = lableWidget.lable;
                            break;
                }
                break;
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget spriteWidget = (SUISpriteWidget)widget;
                    switch (spriteWidget.sprite.name)
                    {
                        case "head_icon":
                            // The UIIcon component is kept instead of the sprite, and its loading
                            // display is turned off.
                            _headIcon = spriteWidget.sprite.GetComponent<UIIcon>();
                            _headIcon.UseLoading(false);
                            break;

                        case "main_pending":
                        // Each pending node is created when its sprite is assembled and is bound
                        // to that sprite. SetPending in OnOpen later supplies the source that
                        // decides whether the dot shows.
                        mainPendingNode = new PendingNode();
                        mainPendingNode.SetSprite(spriteWidget.sprite);
                            break;
                        case "hero_pending":
                        heroPendingNode = new PendingNode();
                        heroPendingNode.SetSprite(spriteWidget.sprite);
                            break;
                        case "bag_pending":
                        bagPendingNode = new PendingNode();
                        bagPendingNode.SetSprite(spriteWidget.sprite);
                            break;
                        case "fragment_pending":
                        fragmentPendingNode = new PendingNode();
                        fragmentPendingNode.SetSprite(spriteWidget.sprite);
                            break;  
                        case "quest_pending":
                        questPendingNode =new PendingNode();
                        questPendingNode.SetSprite(spriteWidget.sprite);
                            break;
                        case "present_pending":
                        dailyQuestPendingNode = new PendingNode(); 
                        dailyQuestPendingNode.SetSprite(spriteWidget.sprite);
                            break; 

                        case "dailysignin_pending":
                            dailySigninPending = spriteWidget.sprite;
                            break;
                }
                break;
            case DynamicUIControlData.WidgetType.Button:
                SUIButtonWidget buttonWidget = (SUIButtonWidget)widget;
                    switch (buttonWidget.button.name)
                    {
                        case "head_icon_bg":
                            _iconBtn = buttonWidget.button;
                            break;
                        // The name menu_btn is matched here and again under Toggle. The same
                        // GameObject supplies _menuBtn for simulated clicks and _menuToggle for
                        // reading the menu state.
                        case "menu_btn":
                            _menuBtn = buttonWidget.button;
                            break;
                        case "energy_icon_btn":
                            _onBtnListner = buttonWidget.button;
                            break;
                    }
                break;
            case DynamicUIControlData.WidgetType.Toggle:
                SUIToggleWidget toggleWidget = (SUIToggleWidget)widget;
                    switch (toggleWidget.toggle.name)
                    {
                        case "menu_btn":
                            _menuToggle = toggleWidget.toggle;
                            // The toggle is forced off when it is assembled, so the menu starts in
                            // the off state.
                            _menuToggle.value = false;
                            break;
                    }
                break;
        }
    }

    /// <summary>
    /// OnOpen registers sources in these containers, so they must exist before OnOpen runs.
    /// </summary>
    protected override void InitUI()
    {
        mainPendingContainer = new PendingContainer();
        dailyQuestPendingContainer = new PendingContainer();
    }

    /// <summary>
    /// Labels are filled by InitData before the player listeners are attached. The icon button's
    /// visibility is set once for the current popup stack count and is then kept in step through
    /// OnStackChange. Each container registers its child sources before InitPending is called, and
    /// only after that are the containers handed to the nodes.
    /// </summary>
    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        InitData();
        RegistPlayerListener();
        TipModule.AddTipEventListner(_onBtnListner.gameObject, OnBtn_Press);
        UpdateIconState(PopupUIStack.GetInstance().Count);
        PopupUIStack.GetInstance().OnStackChange += UpdateIconState;
        
        // The main marker combines the hero, quest, daily quest and activity sources, so it can
        // light when any one of them has something pending.
        mainPendingContainer.RegistChildPending(GameRolePlayer.GetInstance().heroManager); 
        mainPendingContainer.RegistChildPending(QuestList.GetInstance());
        mainPendingContainer.RegistChildPending(DailyQuest.GetInstance());
        mainPendingContainer.RegistChildPending(ActivityGoals.GetInstance().GetActivityPendingObj());
        mainPendingContainer.InitPending();

        dailyQuestPendingContainer.RegistChildPending(DailyQuest.GetInstance());
        dailyQuestPendingContainer.RegistChildPending(ActivityGoals.GetInstance().GetActivityPendingObj());
        dailyQuestPendingContainer.InitPending();


        mainPendingNode.SetPending(mainPendingContainer);
        heroPendingNode.SetPending(GameRolePlayer.GetInstance().heroManager);
        // The bag and fragment markers get a NonePendingObject as their source.
        bagPendingNode.SetPending(new NonePendingObject());
        fragmentPendingNode.SetPending(new NonePendingObject());
        dailyQuestPendingNode.SetPending(dailyQuestPendingContainer);
        questPendingNode.SetPending(QuestList.GetInstance());
        GuideSystem.IsOpened_Menu = _menuToggle.value;

        QuestList.GetInstance().OnPendingStateChange += HandleOnPendingStateChange;
    }


    /// <summary>
    /// Undoes the work of OnOpen. Containers and nodes are cleared, every subscription made in
    /// OnOpen and in SetTipsData is removed, and base.OnClose runs last. The menu state is written
    /// to GuideSystem once more as the UI closes.
    /// </summary>
    public override void OnClose(object param)
    {
        mainPendingContainer.Clear();
        dailyQuestPendingContainer.Clear();

        heroPendingNode.Clear();
        bagPendingNode.Clear();
        fragmentPendingNode.Clear();
        dailyQuestPendingNode.Clear();
        questPendingNode.Clear();
        mainPendingNode.Clear();

        PopupUIStack.GetInstance().OnStackChange -= UpdateIconState;
        GuideSystem.IsOpened_Menu = _menuToggle.value;
        QuestList.GetInstance().OnPendingStateChange -= HandleOnPendingStateChange;
        TipModule.RemoveTipEventListner(_onBtnListner.gameObject, OnBtn_Press);
        ClearPlayerListener();
        base.OnClose(param);
    }
    
     #region RegistPlayerListener

    private void RegistPlayerListener()
    {
        GameRolePlayer.GetInstance().OnIconChange += HandleOnIconChange;
        GameRolePlayer.GetInstance().OnLevelChange += HandleOnLevelChange;
        GameRolePlayer.GetInstance().OnEnergyChange += HandleOnEnergyChange;
        GameRolePlayer.GetInstance().AddMoneyChangeEvent(MoneyValueChangeHandle);

        GameRolePlayer.GetInstance().OnDailysigninStateChange += HandleOnDailysigninStateChange;
        GameRolePlayer.GetInstance().OnPayenergyTimesChange += HandleOnPayenergyTimesChange;

    }

    private void ClearPlayerListener()
    {
        GameRolePlayer.GetInstance().OnIconChange -= HandleOnIconChange;
        GameRolePlayer.GetInstance().OnLevelChange -= HandleOnLevelChange;
        GameRolePlayer.GetInstance().OnEnergyChange -= HandleOnEnergyChange;
        GameRolePlayer.GetInstance().RemoveMoneyChangeEvent(MoneyValueChangeHandle);

        GameRolePlayer.GetInstance().OnDailysigninStateChange -= HandleOnDailysigninStateChange;
        GameRolePlayer.GetInstance().OnPayenergyTimesChange -= HandleOnPayenergyTimesChange;
        // This removes the recover-timer handler that SetTipsData adds, which is not part of
        // RegistPlayerListener.
        GameRolePlayer.GetInstance().energyManager.OnRecoverTimeEvent -= HandleOnRecoverTimeEvent;
    }
    #endregion

    /// <summary>
    /// Release removes the player listeners too, so they are dropped on this path as well as in
    /// OnClose.
    /// </summary>
    public override void Release()
    {
        base.Release();
        ClearPlayerListener();
    }

    public void OpenChapter()
    {
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Switch, SteinModuleId.Chapter, 0));
    }

    public void OpenPVETeamBuilder()
    {
    }

    /// <summary>
    /// Below level 12, as checked by IsUnlockFunction, a 1.5-second alert shows language string 215
    /// with 12 inserted. At level 12 or above the module opens UI 3.
    /// </summary>
    private void OnAddCoinBtnHandle()
    {
        if (!IsUnlockFunction())
        {
            AlertHelper.ShowTextAlert(string.Format(ManualLangCommon.GetString(215), 12), 1.5f);
        }
        else
        {
            Module.OpenUI(3, null);
        }
    }

    private void OnAddGoldBtnHandle()
    {
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.VIP, 2));
    }

	private void OnAddEnergy()
	{
		Module.OpenUI(2, null);
	}

    private void OnCheckInBtnHandle()
    {
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.DailySignin, 0));
    }

    private void OnChargeBtnHandle()
    {
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.VIP, 2));
    }

    /// <summary>
    /// Shows the energy_time_related child while the button is held and hides it on release. OnOpen
    /// registers this handler for the energy_icon_btn button, and AddTipEventListner lets other
    /// objects use the same handler.
    /// </summary>
    void OnBtn_Press(GameObject go , bool isPressed)
    {
        var show = base.GetGameObjectInChildren("energy_time_related");
        if (isPressed)
        {
            show.gameObject.SetActive(true);
        }
        else
        {
            show.gameObject.SetActive(false);
        }
    }
    //对外开放的提示接口
    public void AddTipEventListner(GameObject go)
    {
        TipModule.AddTipEventListner(go, OnBtn_Press);
    }
    /// <summary>
    /// 查看英雄信息
    /// </summary>
    public void OpenHeroInfo()
    {

        // The guide click event is raised and both guide flags are reset to -1 before the menu
        // switches and the hero list opens.
        GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.GuideTargetClick,new WidgetGuideEventData(this, DynamicUIControlData.WidgetType.Button, "0_hero"));
        GuideSystem.GetInstance().Flag_Equip = -1;
        GuideSystem.GetInstance().Flag_WayToGet = -1;

        Switch();

        GameFunctionManager.GetInstance().ExecuteFunction(GameFunctionType.HeroList);
    }
    /// <summary>
    /// 查看背包
    /// </summary>
    public void OpenBag()
    {
        // The menu is switched before the target function runs, and the other Open methods follow
        // the same order.
        Switch();
        GameFunctionManager.GetInstance().ExecuteFunction(GameFunctionType.ItemBag);
    }
    /// <summary>
    /// 查看碎片信息
    /// </summary>
    public void OpenFragmentsBag()
    {
        Switch();
        GameFunctionManager.GetInstance().ExecuteFunction(GameFunctionType.FragmentBag);
    }
    /// <summary>
    /// 打开任务界面
    /// </summary>
    public void OpenQuest()
    {

        GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.GuideTargetClick, new WidgetGuideEventData(this, DynamicUIControlData.WidgetType.Button, "3_quest"));

        Switch();
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.DailyGoals, 5));
    }

    public void OpenPresent()
    {
        Switch();
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.DailyGoals, 0));
    }

    /// <summary>
    /// 开启或关闭菜单
    /// </summary>
    public void Switch()
    {
        // SendMessage calls the OnClick handler on the menu button's GameObject synchronously. The
        // toggle value is therefore read only after the simulated click has been handled.
        _menuBtn.SendMessage("OnClick");
        GuideSystem.IsOpened_Menu = _menuToggle.value;
        ThrowGuideEvt();
    }

    /// <summary>
    /// Unlike Switch, this sends no click. It records a first-press footprint and reports the
    /// toggle's current value.
    /// </summary>
    public void OnPressedMenuBtn()
    {
        UserFootprintHelper.SetFootprint(UserFootprintType.FirstPressMenu);
        GuideSystem.IsOpened_Menu = _menuToggle.value;
        ThrowGuideEvt();
    }

    /// <summary>
    /// Raises two guide events in order: a click on menu_btn, then an open-complete event for the
    /// FunctionMenu module.
    /// </summary>
    private void ThrowGuideEvt()
    {
        GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.GuideTargetClick, new WidgetGuideEventData(this, DynamicUIControlData.WidgetType.Button, "menu_btn"));
        GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.OnUIOpenComplete, new UIGuideEventData(this, SteinModuleId.FunctionMenu, 0));
    }
    /// <summary>
    /// 查看队伍配置
    /// </summary>
    public void OpenTeamConfig()
    {
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Switch, SteinModuleId.TeamInfo, 0));
    }


    /// <summary>
    /// Decides from another UI's event whether to flip the menu, and does nothing at level 1 or
    /// below. isno asks for a switch only when the toggle is off, and isyes only when it is on.
    /// Each case sets one flag and clears the other. For example, Chapter UI 1 sending event 2
    /// calls Switch while the toggle is on, and the same event does nothing while the toggle is
    /// off.
    /// </summary>
    public void OtherUIEventHanler(UIEventData_Menu data)
    {
        if (GameRolePlayer.GetInstance().level <= 1)
          return;

        bool isno=false;
        bool isyes = false; 
        switch (data.ModuleId)
        {
            case SteinModuleId.FunctionMenu:
                if (data.EventID == 1)
                {
                    // This request is made only when a quest, daily quest or activity reward is
                    // waiting.
                    if (IsHavePendingQuestOrActivity())
                    {
                        isno = true;
                        isyes = false;
                    }
                }
                break;
            case SteinModuleId.HeroInfo:
                if (data.UIID == 0)
                {
                    if (data.EventID == 1 || data.EventID == 3 ||  data.EventID == 2)
                    {
                        isyes = true;
                        isno = false;
                    }
                }
                break;
            case SteinModuleId.Chapter:
                if (data.UIID == 0)
                {
                    if (data.EventID == 1)
                    {
                        if (IsHavePendingQuestOrActivity())
                        {
                            isno = true;
                            isyes = false; 
                        }
                    }
                }
                else if (data.UIID == 1)
                {
                    if (data.EventID == 1 || data.EventID == 3||data.EventID == 2)
                    {
                        isyes = true;
                        isno = false;
                    }
                }
                break;
        }
        if ((isno && !_menuToggle.value) || (isyes && _menuToggle.value))
        {
            Switch();
        }
    }


    /// <summary>
    /// 有没有要领取的东西
    /// </summary>
    /// <returns></returns>
    private bool IsHavePendingQuestOrActivity()
    {
        // Checks the three sources in order and returns true at the first one with HavePending. It
        // returns false only when none of them has anything pending.
        if (QuestList.GetInstance().HavePending) return true;
        if (DailyQuest.GetInstance().HavePending) return true;
        if (ActivityGoals.GetInstance().GetActivityPendingObj().HavePending) return true;
        return false;
    }

    /// <summary>
    /// Reads every value straight from GameRolePlayer and is also called from OnOpen.
    /// ShowDailySignin and SetTipsData then set the red dot and the tip panel.
    /// </summary>
    public void InitData()
    {
        _coin.text = StringUtils.GetWestenNumStr(GameRolePlayer.GetInstance().moneyManager.GetMoneyValueByType(MoneyType.Coin));
        _gold.text = StringUtils.GetWestenNumStr(GameRolePlayer.GetInstance().moneyManager.GetMoneyValueByType(MoneyType.Gold));

		// Max energy is written with a leading slash so that it reads after the current value, for
		// example "/100".
		_maxEnergy.text = "/" + GameRolePlayer.GetInstance().maxEnergy;
		_curEnergy.text = StringUtils.GetCurEnergyStr_Color(GameRolePlayer.GetInstance().energy, GameRolePlayer.GetInstance().maxEnergy);

        _headIcon.IconID = GameRolePlayer.GetInstance().RoleIconId;
        
		_name.text = GameRolePlayer.GetInstance().roleName;
		_level.text = GameRolePlayer.GetInstance().level.ToString();
       

        ShowDailySignin();
        SetTipsData();

    }

    /// <summary>
    /// Ignores curValue and recomputes remaining purchases as the third entry of the VIP function
    /// set minus payEnergyTimes, shown as remaining/total. With a third entry of 10 and 3
    /// purchases, the label reads "7/10".
    /// </summary>
    void HandleOnPayenergyTimesChange(int curValue)
    {


        GameUserVipData userVipData = VIP.GetInstance().CurVipData;
        int[] costEnergyFunSet = userVipData.GetFunSet(501);
         _buyEnergyTimes.text = (costEnergyFunSet[2] - GameRolePlayer.GetInstance().payEnergyTimes).ToString() + "/" + costEnergyFunSet[2];

    }

    /// <summary>
    /// A dailySigninState of 0 shows the sign-in red dot, and any other value hides it.
    /// HandleOnDailysigninStateChange applies the same rule to the value it receives.
    /// </summary>
    void ShowDailySignin()
    {
        if(GameRolePlayer.GetInstance().dailySigninState == 0)
        {
            dailySigninPending.gameObject.SetActive(true);
            
        }
        else
        {
            dailySigninPending.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the not_recovering panel when energy is full and the recovering panel otherwise. The
    /// next-recovery label starts as a clock time converted from energyRecoverTime, and
    /// HandleOnRecoverTimeEvent later overwrites it with a countdown.
    /// </summary>
    private void SetTipsData()
    {
        GameObject notRecovering=GetGameObjectInChildren("not_recovering");
        GameObject recovering=GetGameObjectInChildren("recovering");

        if (GameRolePlayer.GetInstance().energyManager.IsFull)
        {
            recovering.gameObject.SetActive(false);
            notRecovering.gameObject.SetActive(true);
        }
        else
        {
            notRecovering.gameObject.SetActive(false);
            recovering.gameObject.SetActive(true);
        }


        // Subscribes to the recover timer each time this runs; ClearPlayerListener unsubscribes
        // it.
        GameRolePlayer.GetInstance().energyManager.OnRecoverTimeEvent += HandleOnRecoverTimeEvent;

        GameUserVipData userVipData = VIP.GetInstance().CurVipData;
        int[] costEnergyFunSet = userVipData.GetFunSet(501);

        _dateTimeNow.text = SteinTime.Now.ToLongTimeString();
        _recoverNextEnergyTimes.text = SteinTime.JavaTimeStampToDate(GameRolePlayer.GetInstance().energyRecoverTime).ToLongTimeString();

        _buyEnergyTimes.text = (costEnergyFunSet[2] - GameRolePlayer.GetInstance().payEnergyTimes).ToString() + "/" + costEnergyFunSet[2];
        _recoverEnergyGap.text = string.Format(ManualLangCommon.GetString(25000), EnergyManager.ENERGY_RECOVER_TIME); 

    }

    /// <summary>
    /// Only TimeUpdate changes anything, and paramArray[0] is used as the time left on the current
    /// recovery tick. TimeUp does nothing.
    /// </summary>
    private void HandleOnRecoverTimeEvent(SteinTimerEvent eventType, float[] paramArray)
    {
        if (eventType == SteinTimerEvent.TimeUpdate)
        {
            _recoverNextEnergyTimes.text = StringUtils.GetTimeStr(paramArray[0], false, false, true, true);
            // The full-recovery time adds one gap of ENERGY_RECOVER_TIME*60 for each missing
            // energy point to the time left on the current tick. With a gap of 5, maxEnergy 100,
            // energy 97 and 30 left, this gives 5*60*3+30 = 930.
            _recoverAllEnergyTime.text = StringUtils.GetTimeStr(EnergyManager.ENERGY_RECOVER_TIME * 60 * (GameRolePlayer.GetInstance().maxEnergy - GameRolePlayer.GetInstance().energy) + paramArray[0], false, true, true, true);
        }
        else if (eventType == SteinTimerEvent.TimeUp)
        { 
        }
    }


    void HandleOnDailysigninStateChange(int curValue)
    {
        if (curValue == 0)
        {
            dailySigninPending.gameObject.SetActive(true);
        }
        else
        {
            dailySigninPending.gameObject.SetActive(false);
        } 

    }


	/// <summary>
	/// 界面的显示和隐藏受状态栈控制
	/// </summary>
	public void UpdateIconState(int num)
	{
		// The head icon button is hidden while any popup is on the stack and shown when the stack
		// is empty, and a guide entry point is then recorded.
		if (num > 0)
		{
			_iconBtn.gameObject.SetActive(false);
		}
		else
		{
			_iconBtn.gameObject.SetActive(true);
		}

        ThrowGuideEnterMenuEvent(num);
	}

    /// <summary>
    /// Only the first FunctionMenuUI to reach this is stored as Sourece2D, and later calls leave it
    /// unchanged. num is not read.
    /// </summary>
    private void ThrowGuideEnterMenuEvent( int num)
    {
        if (GuideSystem.EnterMenuData.Sourece2D == null)
        {
            GuideSystem.EnterMenuData.Sourece2D = this;
        }
    }
    /// <summary>
    /// 判断商店，背包，道具转换器是否已经开发，如果未开发，提示用户达到12级
    /// </summary>
    /// <returns></returns>
    private bool IsUnlockFunction()
    {
        // Level 12 and above counts as unlocked, so level 11 returns false and level 12 returns
        // true.
        if (GameRolePlayer.GetInstance().level < 12)
        {
            return false;
        }

        return true;
    }

	/// <summary>
	/// 返回上一个界面
	/// </summary>
	public void BackToLastUI()
	{
   		PopupUIStack.GetInstance().PopUI();
	}

	/// <summary>
	/// A level change also refreshes both energy labels, since maxEnergy is read from the player
	/// again here.
	/// </summary>
	void HandleOnLevelChange(int curValue)
	{
		_level.text = curValue.ToString();
		_maxEnergy.text = "/" + GameRolePlayer.GetInstance().maxEnergy;
		_curEnergy.text = StringUtils.GetCurEnergyStr_Color(GameRolePlayer.GetInstance().energy,GameRolePlayer.GetInstance().maxEnergy);
	}

	void HandleOnIconChange(int iconId)
	{
        _headIcon.IconID = iconId;

	}

	/// <summary>
	/// Updates both energy labels, then scales the current-energy label to 1.3 over 0.25 s. A
	/// one-shot onFinished callback scales it back to 1 and is removed after it runs. The
	/// recovering and not_recovering panels are then switched by IsFull, as in SetTipsData.
	/// </summary>
	void HandleOnEnergyChange(sbyte evt, int curValue)
	{
		_maxEnergy.text = "/" + GameRolePlayer.GetInstance().maxEnergy;
		_curEnergy.text = StringUtils.GetCurEnergyStr_Color(GameRolePlayer.GetInstance().energy,GameRolePlayer.GetInstance().maxEnergy);
		TweenScale ts = TweenScale.Begin(_curEnergy.gameObject, 0.25f, new Vector3(1.3f, 1.3f, 1.3f));
		
		EventDelegate.Add(ts.onFinished, OnEnergyScaleFinished, true);
        
    
        GameObject notRecovering = GetGameObjectInChildren("not_recovering");
        GameObject recovering = GetGameObjectInChildren("recovering");

        if (GameRolePlayer.GetInstance().energyManager.IsFull)
        {
            recovering.gameObject.SetActive(false);
            notRecovering.gameObject.SetActive(true);
        }
        else
        {
            notRecovering.gameObject.SetActive(false);
            recovering.gameObject.SetActive(true);
        }

	}

    /// <summary>
    /// Only Coin and Gold update labels, and other money types are ignored. Each change writes the
    /// new value and plays the same scale-up and scale-back pulse used for energy.
    /// </summary>
    void MoneyValueChangeHandle(MoneyType type, int value)
    {
        switch (type)
        {
            case MoneyType.Coin:
                {
                    _coin.text = StringUtils.GetWestenNumStr(value);
                    TweenScale ts = TweenScale.Begin(_coin.gameObject, 0.25f, new Vector3(1.3f, 1.3f, 1.3f));
                    EventDelegate.Add(ts.onFinished, OnCoinScaleFinished, true);
                    break;
                }
                
            case MoneyType.Gold:
                {
                    _gold.text = StringUtils.GetWestenNumStr(value);
                    TweenScale ts = TweenScale.Begin(_gold.gameObject, 0.25f, new Vector3(1.3f, 1.3f, 1.3f));
                    EventDelegate.Add(ts.onFinished, OnGoldScaleFinished, true);
                    break;
                }
                
        }
    }

    void OnEnergyScaleFinished()
    {
        TweenScale.Begin(_curEnergy.gameObject, 0.25f, Vector3.one);
    }

    void OnGoldScaleFinished()
    {
        TweenScale.Begin(_gold.gameObject, 0.25f, Vector3.one);
    }

    void OnCoinScaleFinished()
    {
        TweenScale.Begin(_coin.gameObject, 0.25f, Vector3.one);
    }

    /// <summary>
    /// The clock label is refreshed on every OnUpdate call, separately from the recovery timer.
    /// </summary>
    protected override void OnUpdate()
    {
        base.OnUpdate();
        _dateTimeNow.text = SteinTime.Now.ToLongTimeString();
    }

    /// <summary>
    /// Raises the CanGetQuestReward guide event only when the quest list reports a pending reward
    /// and no popup UI is on the stack.
    /// </summary>
    void HandleOnPendingStateChange(bool curValue)
    {
        bool nonePopupUI = PopupUIStack.GetInstance().Count <= 0;
        if (nonePopupUI && curValue)
        {
            GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.CanGetQuestReward, new EnterFunctionMenuGuideEventData(this));
        }
    }
}
