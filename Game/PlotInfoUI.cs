/*
 * Shows a stage's detail popup and drives its actions. Widgets are bound by their object names as
 * they are assembled. SetContentImpl then fills the name, description, energy cost, remaining
 * daily entries, ticket count, enemies, rewards and stars from the LoopPlotData held in viewData.
 * OnOpen passes its parameter to SetContentImpl, while OnUIStackShow reuses the stored viewData,
 * so coming back redraws the same stage. Entering a fight sets up the battle and then opens the
 * team screen; sweeping checks energy, tickets (item 8) and VIP level before sending a sweep
 * command or offering a gold sweep. Sweep clicks share a half-second cooldown counted down in
 * OnUpdate.
 */
using System;

using UnityEngine;

public partial class PlotInfoUI : AStein2DUIBase
{
	/// <summary>
	/// Caps how many distinct enemy heroes GetEnemyList returns; any past this count are skipped.
	/// </summary>
	private const int MaxNum_Monstor = 5;

	/// <summary>
	/// Item id of the sweep ticket, the same id that GetTicketNum, SetContentImpl and
	/// OnTicketNumChangedHandler query.
	/// </summary>
	public const int ItemId_Ticket = 8;

	private const int TicketID = 8;

	/// <summary>
	/// Sweep count ceiling for plotType 0 stages; ticket counts above it, or zero, are shown and
	/// swept as this value.
	/// </summary>
	private const int MAX_SWEEP_NUM = 10;

	/// <summary>
	/// Half a second, the same length StartCD writes into CDtime.
	/// </summary>
	private const float PopUpInterval = 0.5f;

	private UILabel plotName;

	private UILabel ploatInfo;

	private UILabel plotCost;

	private UIButton EnterPlotBtn;

	private UIButton sweep;

	private UIButton sweep10;

	private UIButton buy;

	private UILabel ticketNum;

	private UILabel remaining;

	private UILabel ticketNum_Btn;

	/// <summary>
	/// Parent object of the remaining-entries label, shown only for plotType 1 stages.
	/// </summary>
	private GameObject eliteGo;

	private SUIFactoryContainer enemyList;

	private SUIFactoryContainer rewardList;

	private SUIFactoryContainer startList;

	private GameObject _sweepRoot;

	/// <summary>
	/// Stage currently shown; it is kept across SetContentImpl calls whose argument is not a
	/// LoopPlotData.
	/// </summary>
	private LoopPlotData viewData;

	/// <summary>
	/// Sweep click cooldown in seconds: StartCD sets it to 0.5, OnUpdate subtracts frame time, and
	/// Sweep and Sweep10 act only once it is below zero.
	/// </summary>
	private float CDtime;

	/// <summary>
	/// Owning module cast to ChapterModule; the cast gives null if the module is of another type.
	/// </summary>
	private ChapterModule Module
	{
		get
		{
			return _module as ChapterModule;
		}
	}

	public override SteinUILayer ownerLayer
	{
		get
		{
			return SteinUILayer.FirstPopup;
		}
	}

	public override bool UseUIStack
	{
		get
		{
			return true;
		}
	}

	public override float Thickness
	{
		get
		{
			return 10f;
		}
	}

	public override void OnOpen(object param)
	{
		//打开主菜单的RightMenu
		UIEventData_Menu eventData2 = new UIEventData_Menu(1, SteinModuleId.Chapter, 1);
		SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.FunctionMenu, 3, eventData2));
		// Content is filled before base.OnOpen runs, from the parameter the popup was opened with.
		SetContentImpl(param);
		base.OnOpen(param);
	}

	public override void OnClose(object param)
	{
		if (viewData != null)
		{
			// Detaches from the stage's update delegate so a closed popup stops redrawing
			// remaining entries; SetContentImpl attaches it only for plotType 1.
			viewData.UpdateDele -= OnUpdateJoineTimes;
		}
		base.OnClose(param);
	}

	public override void OnOpenComplete(object param)
	{
		base.OnOpenComplete(param);
		GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.OnUIOpenComplete, new UIGuideEventData(this, SteinModuleId.Chapter, 1));
	}

	public override void OnUIStackShow()
	{
		//打开主菜单的RightMenu
		UIEventData_Menu eventData2 = new UIEventData_Menu(1, SteinModuleId.Chapter, 1);
		SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.FunctionMenu, 3, eventData2));
		// Passes the stored viewData, so the popup is redrawn for the same stage it showed before.
		SetContentImpl(viewData);
		base.OnUIStackShow();
		GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.OnUIOpenComplete, new UIGuideEventData(this, SteinModuleId.Chapter, 1));
	}

	protected override void InitUI()
	{
	}

	/// <summary>
	/// Runs for each assembled widget. Labels, containers and the sweep root sprite are matched by
	/// GameObject name and kept in fields, and any other names are ignored. SetContentImpl writes
	/// to these fields, so they must be bound first.
	/// </summary>
	public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
	{
		base.OnAutoWidgetAssebled(widgetType, widget);
		switch (widgetType)
		{
		case DynamicUIControlData.WidgetType.Lable:
		{
			SUILableWidget sUILableWidget = widget as SUILableWidget;
			if (((UnityEngine.Object)sUILableWidget.lable).name == "label_plotName")
			{
				plotName = sUILableWidget.lable;
			}
			else if (((UnityEngine.Object)sUILableWidget.lable).name == "label_plotInfo")
			{
				ploatInfo = sUILableWidget.lable;
			}
			else if (((UnityEngine.Object)sUILableWidget.lable).name == "label_cost_value")
			{
				plotCost = sUILableWidget.lable;
			}
			else if (((UnityEngine.Object)sUILableWidget.lable).name == "label_ticket_value")
			{
				ticketNum = sUILableWidget.lable;
			}
			else if (((UnityEngine.Object)sUILableWidget.lable).name == "label_remaining_value")
			{
				remaining = sUILableWidget.lable;
				// The elite section is the remaining label's parent, so the whole section can be
				// toggled by stage type.
				eliteGo = ((UnityEngine.Component)((UnityEngine.Component)remaining).transform.parent).gameObject;
			}
			else if (((UnityEngine.Object)sUILableWidget.lable).name == "Label_sweep_times")
			{
				ticketNum_Btn = sUILableWidget.lable;
			}
			break;
		}
		case DynamicUIControlData.WidgetType.Container:
		{
			SUIContainerWidget sUIContainerWidget = widget as SUIContainerWidget;
			if (((UnityEngine.Object)sUIContainerWidget.container).name == "enemylist")
			{
				enemyList = sUIContainerWidget.container;
				// Each list container gets its item prefab name and item class, bound to the
				// chapter module.
				this.SetPrefab<PlotEnemyItem>(enemyList, "listitem_enemy", Module);
			}
			else if (((UnityEngine.Object)sUIContainerWidget.container).name == "rewardlist")
			{
				rewardList = sUIContainerWidget.container;
				this.SetPrefab<ListItem_Reward_PlotInfoUI>(rewardList, "listitem_reward", Module);
			}
			else if (((UnityEngine.Object)sUIContainerWidget.container).name == "plotinfo_starcontainer")
			{
				startList = sUIContainerWidget.container;
				this.SetPrefab<ListItem_UISwitch>(startList, "startitem_plotInfo", Module);
			}
			break;
		}
		case DynamicUIControlData.WidgetType.Sprite:
		{
			SUISpriteWidget sUISpriteWidget = widget as SUISpriteWidget;
			if (((UnityEngine.Object)sUISpriteWidget.sprite).name == "sweep_root")
			{
				_sweepRoot = ((UnityEngine.Component)sUISpriteWidget.sprite).gameObject;
			}
			break;
		}
		}
	}

	protected override void ManualAssembleUI()
	{
	}

	/// <summary>
	/// Enter-fight handler: records first-press footprints for stages 1 and 2 and reports the click
	/// to the guide system. It then blocks plotType 1 stages with no entries left, prepares the PVE
	/// battle with the stage and team, checks energy, and finally opens the team screen.
	/// </summary>
	private void OnEnterPlot()
	{
		//第一次进入碎片印记
		if (viewData.source.plotId == 1)
		{
			UserFootprintHelper.SetFootprint(UserFootprintType.FirstPressPlot1Continue);
		}
		if (viewData.source.plotId == 2)
		{
			UserFootprintHelper.SetFootprint(UserFootprintType.FirstPressPlot2Continue);
		}
		GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.GuideTargetClick, new WidgetGuideEventData(this, DynamicUIControlData.WidgetType.Button, "btn_enterFight"));
		// A plotType 1 stage with no entries left shows alert 73 with a VIP shortcut instead of
		// starting a battle.
		if (viewData.source.plotType == 1 && viewData.LastJoinTimes <= 0)
		{
			AlertHelper.ShowAlert(73, null, SteinPlayerCommon.OnShowVIP, null, ManualLangCommon.GetString(207), null, null);
			return;
		}
		GameBattleManager.GetInstance().RefreshBattle(BattleType.NormalPVE);
		PVEBattle pVEBattle = GameBattleManager.GetInstance().CurBattle as PVEBattle;
		pVEBattle.Init(viewData.source);
		TeamParamData teamParam = GetTeamParam();
		// The team id follows the stage type; e.g. plotType 4 gives Trial_Mo_Mian and team 4.
		byte teamType = GetTeamType(teamParam.selectType);
		pVEBattle.InitChanllenger(GameRolePlayer.GetInstance().teamManager.GetTeam(teamType));
		if (pVEBattle.BattlePlot != null)
		{
			// Entering costs both energy fields; e.g. 6 + 0 needs at least 6 energy, otherwise
			// FunctionMenu UI 2 opens instead of the team screen.
			int num = pVEBattle.BattlePlot.joinEnergyCost + pVEBattle.BattlePlot.energyCost;
			if (num > GameRolePlayer.GetInstance().energyManager.Count)
			{
				SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.FunctionMenu, 2, null, null));
				return;
			}
		}
		SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Team, 0, GetTeamParam(), null));
	}

	/// <summary>
	/// Maps a team selection type to a team id byte; any type not listed falls back to 1, the PVE
	/// value.
	/// </summary>
	private byte GetTeamType(TeamSelectType type)
	{
		byte result = 1;
		switch (type)
		{
		case TeamSelectType.PVE:
			result = 1;
			break;
		case TeamSelectType.AdjustArenaTeam:
			result = 3;
			break;
		case TeamSelectType.SelectArenaTeam:
			result = 2;
			break;
		case TeamSelectType.Trial_Femal:
			result = 6;
			break;
		case TeamSelectType.Trial_Mo_Mian:
			result = 4;
			break;
		case TeamSelectType.Trial_Wuli_Mian:
			result = 5;
			break;
		case TeamSelectType.Expedition:
			result = 7;
			break;
		}
		return result;
	}

	/// <summary>
	/// plotType 6, 4 and 5 select the three trial teams; every other stage type selects PVE.
	/// </summary>
	private TeamParamData GetTeamParam()
	{
		TeamSelectType type = TeamSelectType.PVE;
		if (viewData.source.plotType == 6)
		{
			type = TeamSelectType.Trial_Femal;
		}
		if (viewData.source.plotType == 4)
		{
			type = TeamSelectType.Trial_Mo_Mian;
		}
		if (viewData.source.plotType == 5)
		{
			type = TeamSelectType.Trial_Wuli_Mian;
		}
		TeamParamData result = new TeamParamData(type, null);
		return result;
	}

	/// <summary>
	/// Fills every widget from the stage. A non-LoopPlotData argument keeps the previous viewData,
	/// and with none stored nothing is drawn. It writes to the bound labels and containers, so
	/// widget assembly must have happened first.
	/// </summary>
	public void SetContentImpl(object content)
	{
		if (content is LoopPlotData)
		{
			viewData = (content as LoopPlotData);
		}
		if (viewData == null)
		{
			return;
		}
		//第一次打开碎片印记
		if (viewData.plotId == 3)
		{
			UserFootprintHelper.SetFootprint(UserFootprintType.FirstOpenPlot3Detail);
		}
		if (viewData.plotId == 4)
		{
			UserFootprintHelper.SetFootprint(UserFootprintType.FirstOpenPlot4Detail);
		}
		if (viewData.plotId == 5)
		{
			UserFootprintHelper.SetFootprint(UserFootprintType.FirstOpenPlot5Detail);
		}
		GameObject gameObjectInChildren = GetGameObjectInChildren("btn_buy", null);
		// The buy button shows only when no daily entries remain, as reported by GetDayJoinTimes.
		if (int.Parse(GetDayJoinTimes(viewData)) == 0)
		{
			gameObjectInChildren.gameObject.SetActive(true);
		}
		else
		{
			gameObjectInChildren.gameObject.SetActive(false);
		}
		PlotData source = viewData.source;
		plotName.text = viewData.chapterName + " -" + source.PlotName;
		ploatInfo.text = source.plotDesc;
		plotCost.text = (source.energyCost + source.joinEnergyCost).ToString();
		// plotType 1 stages track daily entries: the label is drawn now, and removing before
		// adding the handler keeps a single subscription when content is set again.
		if (source.plotType == 1)
		{
			OnUpdateJoineTimes(viewData);
			viewData.UpdateDele -= OnUpdateJoineTimes;
			viewData.UpdateDele += OnUpdateJoineTimes;
			UpdateSweepWidgets();
		}
		else
		{
			// Other stages show the ticket count capped at MAX_SWEEP_NUM, with zero also shown as
			// 10; e.g. 4 tickets show 4, 25 show 10.
			if (GetTicketNum() > MAX_SWEEP_NUM || GetTicketNum() == 0)
			{
				ticketNum_Btn.text = "10";
			}
			else
			{
				ticketNum_Btn.text = GetTicketNum().ToString();
			}
			NGUITools.SetActive(_sweepRoot, IsShowSeepRoot());
		}
		SetTicketNum(GameRolePlayer.GetInstance().itemManager.HaveItem(8));
		NGUITools.SetActive(eliteGo, source.plotType == 1);
		enemyList.SetContents(GetEnemyList(), -1);
		enemyList.Reposition();
		rewardList.SetContents(GetRewardsList(source), -1);
		rewardList.Reposition();
		SetStartLevel();
		// Removing first keeps a single item-change subscription however many times content is
		// set.
		AddListner_TicketNum(false);
		AddListner_TicketNum(true);
	}

	/// <summary>
	/// Shows three star slots only if the stage has star levels; e.g. a best of 2 stars fills them
	/// as true, true, false.
	/// </summary>
	private void SetStartLevel()
	{
		bool flag = viewData.IsHaveStartLevel();
		NGUITools.SetActive(((UnityEngine.Component)startList).gameObject, flag);
		if (flag)
		{
			int historyMaxStartNum = viewData.HistoryMaxStartNum;
			startList.SetContents(GetPlotItemStartData(3, historyMaxStartNum), -1);
			startList.Reposition();
		}
	}

	/// <summary>
	/// Redraws remaining entries as remaining/max, red when zero (NGUI colour markup), toggles the
	/// buy button, and sets the sweep count label. For plotType 1 the chained checks reduce to: no
	/// entries left gives 3; otherwise no tickets gives the remaining count; otherwise the smaller
	/// of tickets and remaining. E.g. 1 ticket with 3 left shows 1; 5 tickets with 2 left shows 2.
	/// </summary>
	private void OnUpdateJoineTimes(LoopPlotData pData)
	{
		remaining.text = ((int.Parse(GetDayJoinTimes(viewData)) <= 0) ? ("[FF0000]0[-]/" + pData.source.maxJoinTimes) : (GetDayJoinTimes(viewData) + "/" + pData.source.maxJoinTimes));
		GameObject gameObjectInChildren = GetGameObjectInChildren("btn_buy", null);
		if (int.Parse(GetDayJoinTimes(viewData)) == 0)
		{
			gameObjectInChildren.gameObject.SetActive(true);
		}
		else
		{
			gameObjectInChildren.gameObject.SetActive(false);
		}
		if (pData.source.plotType == 0)
		{
			if (GetTicketNum() > MAX_SWEEP_NUM || GetTicketNum() == 0)
			{
				ticketNum_Btn.text = "10";
			}
			else
			{
				ticketNum_Btn.text = GetTicketNum().ToString();
			}
			return;
		}
		if (GetTicketNum() < int.Parse(GetDayJoinTimes(viewData)) && GetTicketNum() == 0)
		{
			ticketNum_Btn.text = GetDayJoinTimes(viewData);
		}
		else if (GetTicketNum() >= int.Parse(GetDayJoinTimes(viewData)) && int.Parse(GetDayJoinTimes(viewData)) != 0)
		{
			ticketNum_Btn.text = GetDayJoinTimes(viewData);
		}
		if (GetTicketNum() != 0 && GetTicketNum() < int.Parse(GetDayJoinTimes(viewData)))
		{
			ticketNum_Btn.text = GetTicketNum().ToString();
		}
		if (GetTicketNum() == 0 && int.Parse(GetDayJoinTimes(viewData)) == 0)
		{
			ticketNum_Btn.text = "3";
		}
		else if (GetTicketNum() >= int.Parse(GetDayJoinTimes(viewData)) && int.Parse(GetDayJoinTimes(viewData)) == 0)
		{
			ticketNum_Btn.text = "3";
		}
	}

	/// <summary>
	/// Sweeps num times after checks. Zero does nothing, and too little energy for num runs opens
	/// FunctionMenu UI 2. Without enough tickets, VIP 1 and above get a gold sweep offer through
	/// SweepbyGold, while lower levels get a VIP shortcut. When the checks pass, dayJoinTimes is
	/// raised locally, level-up popups are held back, and the command goes to the Sweep module.
	/// </summary>
	private void InternalSweep(int num)
	{
		if (num == 0)
		{
			return;
		}
		if (!HaveEnoughSweepEnergy(num))
		{
			SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.FunctionMenu, 2, null, null));
			return;
		}
		if (!HaveEnoughTickets(num))
		{
			if (VIP.GetInstance().Level >= 1)
			{
				if (viewData.source.plotType == 0)
				{
					string str = string.Format(ManualLangCommon.GetString(1002), num);
					AlertHelper.ShowAlert(str, (object)num, SweepbyGold, null, null, null);
					return;
				}
				if (viewData.source.plotType == 1)
				{
					if (num == 1)
					{
						string str2 = string.Format(ManualLangCommon.GetString(1002), num);
						AlertHelper.ShowAlert(str2, (object)num, SweepbyGold, null, null, null);
						return;
					}
					// A multi-sweep on plotType 1 offers gold for the entries left out of 3; e.g.
					// 1 used gives 2, and none left shows no alert.
					int num2 = 3 - viewData.dayJoinTimes;
					if (num2 <= 0)
					{
						return;
					}
					string str3 = string.Format(ManualLangCommon.GetString(1002), num2);
					AlertHelper.ShowAlert(str3, (object)num2, SweepbyGold, null, null, null);
					return;
				}
			}
			else
			{
				string notice = ManualLangCommon.GetString(1200);
				AlertHelper.ShowAlert(notice, null, ShowVip, null, ManualLangCommon.GetString(207));
				return;
			}
		}
		viewData.dayJoinTimes += num;
		SweepCmdData sweepCmdData = new SweepCmdData();
		sweepCmdData.plotId = viewData.source.plotId;
		sweepCmdData.plotType = viewData.source.plotType;
		sweepCmdData.num = num;
		GameRolePlayer.GetInstance().CanShowLevelUpUI = false;
		SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.Sweep, 0, sweepCmdData));
	}

	/// <summary>
	/// Alert callback taking the sweep count as a boxed int. If gold is below that count it offers
	/// recharge; otherwise it sends the same sweep command as InternalSweep and then raises
	/// dayJoinTimes.
	/// </summary>
	private void SweepbyGold(object num)
	{
		if (!HaveEnoughMoney((int)num))
		{
			AlertHelper.ShowAlert(ManualLangCommon.GetString(203), null, SteinPlayerCommon.OnShowRechargeUI, null, ManualLangCommon.GetString(206));
			return;
		}
		SweepCmdData sweepCmdData = new SweepCmdData();
		sweepCmdData.plotId = viewData.source.plotId;
		sweepCmdData.plotType = viewData.source.plotType;
		sweepCmdData.num = (int)num;
		GameRolePlayer.GetInstance().CanShowLevelUpUI = false;
		SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.Sweep, 0, sweepCmdData));
		viewData.dayJoinTimes += (int)num;
	}

	private bool HaveEnoughSweepEnergy(int sweepNum)
	{
		// Energy for several sweeps is the per-run cost times the count; e.g. a cost of 6 for 3
		// sweeps needs 18.
		int num = (viewData.source.energyCost + viewData.source.joinEnergyCost) * sweepNum;
		return GameRolePlayer.GetInstance().energy >= num;
	}

	private bool HaveEnoughMoney(int sweepMoney)
	{
		return GetsweepMoney() >= sweepMoney;
	}

	private int GetsweepMoney()
	{
		return GameRolePlayer.GetInstance().moneyManager.GetMoneyValueByType(MoneyType.Gold);
	}

	private bool HaveEnoughTickets(int sweepNum)
	{
		return GetTicketNum() >= sweepNum;
	}

	private int GetTicketNum()
	{
		return GameRolePlayer.GetInstance().itemManager.HaveItem(8);
	}

	private void SetTicketNum(int num)
	{
		// Formats the ticket label as a colon followed by the count.
		ticketNum.text = string.Format(":{0}", num);
	}

	/// <summary>
	/// Refreshes the sweep count label with the same rules as OnUpdateJoineTimes, except that
	/// non-type-1 stages treat counts of zero or below as 10. It then updates the ticket label and
	/// sweep root visibility, and runs on content set and on every ticket count change.
	/// </summary>
	private void UpdateSweepWidgets()
	{
		// Read once for the ticket label; the checks below query the count again each time.
		int ticketNum = GetTicketNum();
		if (viewData.source.plotType == 1)
		{
			if (GetTicketNum() < int.Parse(GetDayJoinTimes(viewData)) && GetTicketNum() == 0)
			{
				ticketNum_Btn.text = GetDayJoinTimes(viewData);
			}
			else if (GetTicketNum() >= int.Parse(GetDayJoinTimes(viewData)) && int.Parse(GetDayJoinTimes(viewData)) != 0)
			{
				ticketNum_Btn.text = GetDayJoinTimes(viewData);
			}
			if (GetTicketNum() != 0 && GetTicketNum() < int.Parse(GetDayJoinTimes(viewData)))
			{
				ticketNum_Btn.text = GetTicketNum().ToString();
			}
			if (GetTicketNum() == 0 && int.Parse(GetDayJoinTimes(viewData)) == 0)
			{
				ticketNum_Btn.text = "3";
			}
			else if (GetTicketNum() >= int.Parse(GetDayJoinTimes(viewData)) && int.Parse(GetDayJoinTimes(viewData)) == 0)
			{
				ticketNum_Btn.text = "3";
			}
		}
		else if (GetTicketNum() > MAX_SWEEP_NUM || GetTicketNum() <= 0)
		{
			ticketNum_Btn.text = "10";
		}
		else
		{
			ticketNum_Btn.text = GetTicketNum().ToString();
		}
		SetTicketNum(ticketNum);
		NGUITools.SetActive(_sweepRoot, IsShowSeepRoot());
	}

	/// <summary>
	/// Sweeping is offered only after a 3-star best on a loop stage of plotType 0 or 1.
	/// </summary>
	private bool IsShowSeepRoot()
	{
		return viewData.HistoryMaxStartNum >= 3 && viewData.source.isLoopPlot && (viewData.source.plotType == 1 || viewData.source.plotType == 0);
	}

	/// <summary>
	/// Run count for Sweep10. plotType 0: the ticket count, or 10 when tickets are zero or at least
	/// 10. plotType 1: the smaller of entries left (not below zero) and tickets, or the daily
	/// maximum when that is zero; e.g. max 3, 1 used, 5 tickets gives 2. Other types give 0, which
	/// InternalSweep ignores.
	/// </summary>
	private int GetCanSweepTimes(LoopPlotData pData, int ticketCount)
	{
		if (pData.source.plotType == 0)
		{
			return (ticketCount <= 0 || ticketCount >= MAX_SWEEP_NUM) ? MAX_SWEEP_NUM : ticketCount;
		}
		if (pData.source.plotType == 1)
		{
			int val = pData.source.maxJoinTimes - pData.dayJoinTimes;
			if (val < 0)
			{
				val = 0;
			}
			int num = Mathf.Min(val, ticketCount);
			return (num <= 0) ? pData.source.maxJoinTimes : num;
		}
		return 0;
	}

	private void AddListner_TicketNum(bool isAdd)
	{
		if (isAdd)
		{
			GameRolePlayer.GetInstance().itemManager.OnItemNumChange += OnTicketNumChangedHandler;
		}
		else
		{
			GameRolePlayer.GetInstance().itemManager.OnItemNumChange -= OnTicketNumChangedHandler;
		}
	}

	/// <summary>
	/// Only the ticket item refreshes the sweep widgets; changes to other items are ignored.
	/// </summary>
	private void OnTicketNumChangedHandler(int itemId, int num)
	{
		if (itemId == 8)
		{
			UpdateSweepWidgets();
		}
	}

	/// <summary>
	/// Remaining daily entries as text, never below zero; e.g. max 3 with 1 used gives "2", and 4
	/// used gives "0". Callers parse it back to int.
	/// </summary>
	private string GetDayJoinTimes(LoopPlotData pData)
	{
		int val = pData.source.maxJoinTimes - pData.dayJoinTimes;
		return (val <= 0) ? "0" : val.ToString();
	}

	/// <summary>
	/// Looks up item data for each drop id in order; an empty drop list gives an empty array.
	/// </summary>
	private object[] GetRewardsList(PlotData plotData)
	{
		int num = plotData.dropItemIds.Length;
		object[] array = new object[num];
		for (int i = 0; i < num; i++)
		{
			int itemId = plotData.dropItemIds[i];
			ItemData data = ItemDataForm.GetInstance().GetData(itemId);
			array[i] = data;
		}
		return array;
	}

	/// <summary>
	/// The stage's enemies in fight order, one per hero template and at most MaxNum_Monstor: each
	/// has its monster group's level, quality and stars with its template's name, head and type.
	/// </summary>
	private object[] GetEnemyList()
	{
		System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>();
		System.Collections.Generic.HashSet<int> listed = new System.Collections.Generic.HashSet<int>();
		foreach (int monsterId in viewData.source.monsterIdArray)
		{
			foreach (HeroSimpleData simple in MonsterDataForm.GetInstance().GetData(monsterId).heroList)
			{
				// The cap is checked first, and HashSet.Add returns false for a hero already
				// listed, so each hero appears once across all monster groups.
				if (list.Count >= MaxNum_Monstor || !listed.Add(simple.heroId))
				{
					continue;
				}
				HeroData template = GameHeroDataForm.GetInstance().GetData(simple.heroId);
				PlotEnemyData enemy = new PlotEnemyData();
				enemy.heroData = new PlotEnemyHeroData(simple.heroId);
				enemy.heroData.level = simple.level;
				enemy.heroData.quality = simple.quality;
				enemy.heroData.starLevel = simple.starLevel;
				enemy.heroData.heroName = template.heroName;
				enemy.heroData.heroType = template.heroType;
				enemy.heroData.heroHeadId = template.heroHeadId;
				enemy.heroData.desc = template.desc;
				enemy.isBoss = template.heroType == 4;
				list.Add(enemy);
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// One bool per slot, true for the first num slots; e.g. (3, 1) gives true, false, false.
	/// </summary>
	private object[] GetPlotItemStartData(int totleNum, int num)
	{
		object[] array = new object[totleNum];
		for (int i = 0; i < totleNum; i++)
		{
			array[i] = i < num;
		}
		return array;
	}

	/// <summary>
	/// Offers an extra entry for a plotType 1 stage once at least 3 have been used today. It needs
	/// VIP function 503, stops at that function's max count with a VIP upgrade alert, and prices
	/// the next purchase from the price table.
	/// </summary>
	private void Buy()
	{
		if (viewData.dayJoinTimes < 3 || viewData.source.plotType != 1)
		{
			return;
		}
		bool flag = AlertHelper.CheckVip(503);
		if (!flag)
		{
			return;
		}
		int maxCount = FunctionStateManager.GetInstance().GetMaxCount(503);
		if (viewData.boughtJoinTimes >= maxCount)
		{
			AlertHelper.ShowAlert_UpVipLevel(73);
			return;
		}
		int num = viewData.boughtJoinTimes + 1;
		// The price tier is the next purchase number kept within 1 to 30; e.g. 2 bought gives tier
		// 3.
		int bossPlotBuildTimes = Mathf.Clamp(num, 1, 30);
		CommonPriceData data = CommonPriceDataForm.GetInstance().GetData(bossPlotBuildTimes);
		string str = string.Format(ManualLangCommon.GetString(1007), data.bossPlotPrice, viewData.boughtJoinTimes);
		AlertHelper.ShowAlert(str, viewData, BoughtTimes, null, null, null);
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		// Counts the sweep cooldown down every frame; it keeps going negative, which Sweep and
		// Sweep10 treat as ready.
		CDtime -= Time.deltaTime;
	}

	/// <summary>
	/// Single sweep, ignored while the cooldown runs. A plotType 1 stage with exactly 3 entries
	/// used offers an entry purchase priced at tier boughtJoinTimes + 1, held at 30 once 30 are
	/// bought; otherwise one run goes through InternalSweep.
	/// </summary>
	private void Sweep()
	{
		if (!(CDtime >= 0f))
		{
			StartCD(sweep);
			if (viewData.dayJoinTimes == 3 && viewData.source.plotType == 1)
			{
				if (viewData.boughtJoinTimes >= 30)
				{
					CommonPriceData data = CommonPriceDataForm.GetInstance().GetData(30);
					string str = string.Format(ManualLangCommon.GetString(1007), data.bossPlotPrice, viewData.boughtJoinTimes);
					AlertHelper.ShowAlert(str, viewData, BoughtTimes, null, null, null);
				}
				else
				{
					CommonPriceData data2 = CommonPriceDataForm.GetInstance().GetData(viewData.boughtJoinTimes + 1);
					string str2 = string.Format(ManualLangCommon.GetString(1007), data2.bossPlotPrice, viewData.boughtJoinTimes);
					AlertHelper.ShowAlert(str2, viewData, BoughtTimes, null, null, null);
				}
			}
			else
			{
				InternalSweep(1);
			}
		}
	}

	/// <summary>
	/// Multi-sweep, needing VIP 4 or above, with the same cooldown and purchase offer as Sweep;
	/// otherwise the run count comes from GetCanSweepTimes.
	/// </summary>
	private void Sweep10()
	{
		if (!(CDtime >= 0f))
		{
			StartCD(sweep10);
			if (VIP.GetInstance().Level >= 4)
			{
				if (viewData.dayJoinTimes == 3 && viewData.source.plotType == 1)
				{
					if (viewData.boughtJoinTimes >= 30)
					{
						CommonPriceData data = CommonPriceDataForm.GetInstance().GetData(30);
						string str = string.Format(ManualLangCommon.GetString(1007), data.bossPlotPrice, viewData.boughtJoinTimes);
						AlertHelper.ShowAlert(str, viewData, BoughtTimes, null, null, null);
					}
					else
					{
						CommonPriceData data2 = CommonPriceDataForm.GetInstance().GetData(viewData.boughtJoinTimes + 1);
						string str2 = string.Format(ManualLangCommon.GetString(1007), data2.bossPlotPrice, viewData.boughtJoinTimes);
						AlertHelper.ShowAlert(str2, viewData, BoughtTimes, null, null, null);
					}
				}
				else
				{
					if (GetTicketNum() == 0)
					{
						InternalSweep(int.Parse(GetDayJoinTimes(viewData)));
					}
					InternalSweep(GetCanSweepTimes(viewData, GetTicketNum()));
				}
			}
			else
			{
				string notice = string.Format(ManualLangCommon.GetString(3414), 4);
				AlertHelper.ShowAlert(notice, null, ShowVip, null, ManualLangCommon.GetString(207));
			}
		}
	}

	/// <summary>
	/// Restarts the shared 0.5 second cooldown used by both sweep buttons.
	/// </summary>
	private void StartCD(UIButton button)
	{
		CDtime = 0.5f;
	}

	/// <summary>
	/// Purchase confirm callback: sends message 62 with the stage's plotType as a byte, then its id
	/// as an int. The parameter shadows the viewData field, so the stage comes from the alert's
	/// argument.
	/// </summary>
	private void BoughtTimes(object viewData)
	{
		LoopPlotData loopPlotData = viewData as LoopPlotData;
		MessageBase message = NetworkManager.GetInstance().GetMessage(62);
		message.writeByte(loopPlotData.source.plotType);
		message.writeInt(loopPlotData.plotId);
		NetworkManager.GetInstance().SendMessage(message);
	}

	/// <summary>
	/// Alert callback that opens the VIP window; its argument is not used.
	/// </summary>
	private void ShowVip(object obj)
	{
		SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.VIP, 0, null, null));
	}
}
