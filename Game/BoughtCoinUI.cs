/*
 * Shows the coin purchase popup and sends coin purchase requests. OnOpen runs SetboughtData, which
 * reads the next price row from CommonPriceDataForm, caches the VIP limit in _funcData and the
 * price in _needMoney, fills the labels and subscribes HandleOnPayCoinTimesChange. That handler
 * repeats the same label math whenever payCoinTimes changes. The single and five-times buttons
 * check the limit, Gold and the coin ceiling before asking FunctionMenuModule for 1 or 5 buys.
 * SetProcessCustomData then lists the module's roleBuyResult entries, newest first, as
 * BoughtResultItem rows.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Popup on the SecondPopup layer for buying coins with Gold, once or five times.
/// </summary>
public class BoughtCoinUI : AStein2DUIBase
{
	/// <summary>
	/// These three labels are bound by object name in OnAutoWidgetAssebled: the coins the next buy
	/// gives, its Gold price, and the remaining-versus-limit text.
	/// </summary>
	private UILabel getCoinCount;
	private UILabel needDiamondCount;
	private UILabel critCount;

	/// <summary>
	/// Rows of purchase results. Its prefab is set when the container widget is assembled, so
	/// SetProcessCustomData needs assembly to have run first.
	/// </summary>
	private SUIFactoryContainer critInfoContainer;

	/// <summary>
	/// Cached in SetboughtData. The handler and both buttons read index 2 from it, so OnOpen must
	/// run before any of them.
	/// </summary>
	private int[] _funcData;
	/// <summary>
	/// Price row of the next single buy. Both SetboughtData and the change handler refresh it.
	/// </summary>
	private CommonPriceData _needMoney;
	/// <summary>
	/// Running total for the five-times buy. OnBtnFiveTimes resets it to 0 before each sum.
	/// </summary>
	private int money;
	
	/// <summary>
	/// The as cast gives null when _module is not a FunctionMenuModule.
	/// </summary>
	private FunctionMenuModule Module { get {return _module as FunctionMenuModule; } }

	public BoughtCoinUI()
		:base()
	{
		
	}

	#region override AStein2DUIBase
	
	public override SteinUILayer ownerLayer
	{
		get {return SteinUILayer.SecondPopup;}
	}

	protected override void InitUI()
	{

	}
	
	protected override void ManualAssembleUI()
	{
	}

	public override bool UseUIStack 
	{
		get {return true;}
	}

	public override float Thickness
	{
		get { return 10.0f; }
	}
	
	/// <summary>
	/// Labels are matched by object name, and names not listed are ignored. Every container widget
	/// is taken as critInfoContainer, so if there are several, the last one assembled wins.
	/// </summary>
	public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
	{
		base.OnAutoWidgetAssebled(widgetType,widget);
		switch(widgetType)
		{
		case DynamicUIControlData.WidgetType.Lable:
			SUILableWidget labelwidget = widget as SUILableWidget;
			switch(labelwidget.lable.name)
			{
			case "bought_give_coin":
				getCoinCount = labelwidget.lable;
				break;
			case "bought_need_money":
				needDiamondCount = labelwidget.lable;
				break;
			case "bought_coin_times":
				critCount = labelwidget.lable;
				break;
			}
			break;
		case DynamicUIControlData.WidgetType.Container:
			SUIContainerWidget contentcontainerwidget = widget as SUIContainerWidget;
			critInfoContainer = contentcontainerwidget.container;
			critInfoContainer.SetPrefab(LoadGameObject("coin_once_info").EnsureComponent<BoughtResultItem>());
			break;

		}
	}
	#endregion
	
	public override void OnOpen(object param)
	{
		base.OnOpen(param);
		SetboughtData();
	}

	private void SetboughtData()
	{
		GameObject buyTimesNotEnough = GetGameObjectInChildren("bought_times_not_enough");
		GameObject buyinfo = GetGameObjectInChildren("bought_info");
		// Added on each open, so later changes to payCoinTimes refresh the labels through
		// HandleOnPayCoinTimesChange.
		GameRolePlayer.GetInstance().OnPayCoinTimesChange += HandleOnPayCoinTimesChange;
		//表格中最大值
		if(GameRolePlayer.GetInstance().payCoinTimes >= 30)
		{
			// The price table is read at row 30 at most. Otherwise the next buy is the
			// (payCoinTimes + 1)th, e.g. 12 buys so far reads row 13.
			CommonPriceData temp = CommonPriceDataForm.GetInstance().GetData(30);
			_needMoney = temp;
		}
		else
		{
			CommonPriceData temp = CommonPriceDataForm.GetInstance().GetData(GameRolePlayer.GetInstance().payCoinTimes + 1);
			_needMoney = temp;
		}
		GameUserVipData vipdata = VIP.GetInstance().CurVipData;
		// funcdata[2] from VIP function set 502 is the purchase limit. Reaching it exactly
		// switches to the no-purchases-left view.
		int[] funcdata = vipdata.GetFunSet(502);
		_funcData = funcdata;
		if(GameRolePlayer.GetInstance().payCoinTimes == funcdata[2])
		{
			buyTimesNotEnough.gameObject.SetActive(true);
			buyinfo.gameObject.SetActive(false);
			// Formatted with remaining and limit, e.g. limit 10 after 3 buys shows 7 and 10.
			critCount.text = string.Format(ManualLangCommon.GetString(43028),funcdata[2] - GameRolePlayer.GetInstance().payCoinTimes,funcdata[2]);
		}
		else
		{
			buyTimesNotEnough.gameObject.SetActive(false);
			buyinfo.gameObject.SetActive(true);
			// The price label is written only here, when buys remain.
			needDiamondCount.text = _needMoney.coinPrice.ToString();
			critCount.text = string.Format(ManualLangCommon.GetString(43028),funcdata[2] - GameRolePlayer.GetInstance().payCoinTimes,funcdata[2]);
			// Coins = 20000 + level*100 + (800 + 4*level)*payCoinTimes. For level 50 after 3 buys:
			// 20000 + 5000 + 1000*3 = 28000.
			getCoinCount.text = (20000+GameRolePlayer.GetInstance().level*100 + (800 + 4*GameRolePlayer.GetInstance().level)*GameRolePlayer.GetInstance().payCoinTimes).ToString();
		}
	}

	/// <summary>
	/// curValue is not read; payCoinTimes is fetched again instead. The limit comes from the
	/// _funcData cached at open. This method can switch to the no-purchases view but never switches
	/// back.
	/// </summary>
	private void  HandleOnPayCoinTimesChange(int curValue)
	{
		GameObject buyTimesNotEnough = GetGameObjectInChildren("bought_times_not_enough");
		GameObject buyinfo = GetGameObjectInChildren("bought_info");
		if(GameRolePlayer.GetInstance().payCoinTimes == _funcData[2])
		{
			buyTimesNotEnough.gameObject.SetActive(true);
			buyinfo.gameObject.SetActive(false);
		}
		if(GameRolePlayer.GetInstance().payCoinTimes >= 30)
		{
			CommonPriceData temp = CommonPriceDataForm.GetInstance().GetData(30);
			_needMoney = temp;
			needDiamondCount.text = temp.coinPrice.ToString();
		}
		else
		{
			CommonPriceData temp = CommonPriceDataForm.GetInstance().GetData(GameRolePlayer.GetInstance().payCoinTimes + 1);
			_needMoney = temp;
			needDiamondCount.text = temp.coinPrice.ToString();
		}
		critCount.text = string.Format(ManualLangCommon.GetString(43028),_funcData[2] - GameRolePlayer.GetInstance().payCoinTimes,_funcData[2]);
		getCoinCount.text = (20000+GameRolePlayer.GetInstance().level*100 + (800 + 4*GameRolePlayer.GetInstance().level)*GameRolePlayer.GetInstance().payCoinTimes).ToString();
	}
	//单次购买
	private void OnBtnUse()
	{
		// Checks run in order: limit, then Gold for one buy, then the coin ceiling. Each failure
		// returns before any request is sent.
		GameObject buyTimesNotEnough = GetGameObjectInChildren("bought_times_not_enough");
		GameObject buyinfo = GetGameObjectInChildren("bought_info");
		if(GameRolePlayer.GetInstance().payCoinTimes == _funcData[2])
		{
			buyTimesNotEnough.gameObject.SetActive(true);
			buyinfo.gameObject.SetActive(false);
			return;
		}
		// Gold is checked against the price of the next single buy only.
		if(!HaveEnoughMoney(_needMoney.coinPrice))
		{
			AlertHelper.ShowAlert(ManualLangCommon.GetString(203),null,SteinPlayerCommon.OnShowRechargeUI,null,ManualLangCommon.GetString(206));
			return;
		}
		//大于10亿则不能购买
		if(IscoinFull())
		{
			AlertHelper.ShowAlert(ManualLangCommon.GetString(43027));
			return;
		}
		// Asks the module for one buy, then shows the buy-info view again.
		Module.RoleBuyCoinTimes(1);
		buyTimesNotEnough.gameObject.SetActive(false);
		buyinfo.gameObject.SetActive(true);
	}
	
	//VIP功能 点击购买回调数据
	public void SetProcessCustomData()
	{
		// List.Sort reorders the module's own list in place, and the sorted copy then fills the
		// container.
		List<RoleBuyResult> temp = Module.roleBuyResult;
		// Sorted by descending id, newest purchase first.
		temp.Sort(new RoleBuyResultCompare());
		critInfoContainer.SetContents(temp.ToArray());
	}
	
	//5次购买
	private void OnBtnFiveTimes()
	{
		// At the limit this button only logs. The view does not change.
		if(GameRolePlayer.GetInstance().payCoinTimes == _funcData[2])
		{
			Debug.Log("Times not enough ===== Hide_Show");
			return;
		}
		// First gate uses the single-buy price. The full five-buy total is checked again once it
		// is summed.
		if(!HaveEnoughMoney(_needMoney.coinPrice))
		{
			AlertHelper.ShowAlert(ManualLangCommon.GetString(203),null,SteinPlayerCommon.OnShowRechargeUI,null,ManualLangCommon.GetString(206));
			return;
		}
		if(IscoinFull())
		{
			AlertHelper.ShowAlert(ManualLangCommon.GetString(43027));
			return;
		}
		// The five-times buy needs at least 5 buys left under the limit.
		if(_funcData[2] - GameRolePlayer.GetInstance().payCoinTimes < 5)
		{
			AlertHelper.ShowAlert(58,null,SteinPlayerCommon.OnShowVIP,null,ManualLangCommon.GetString(207));
			return;
		}
		// Sum of the five next prices. From payCoinTimes 25 on, all five use row 30. At 10, rows
		// 11 to 15 are summed.
		money = 0;
		for (int i = 0; i < 5; i++) 
		{
			if(GameRolePlayer.GetInstance().payCoinTimes + 5 >= 30  || GameRolePlayer.GetInstance().payCoinTimes >= 30)
			{
				CommonPriceData temp = CommonPriceDataForm.GetInstance().GetData(30);
				money = money + temp.coinPrice;
			}else
			{
				CommonPriceData temp = CommonPriceDataForm.GetInstance().GetData(GameRolePlayer.GetInstance().payCoinTimes + i + 1);
				money = money + temp.coinPrice;
			}
		}
		if(!HaveEnoughMoney(money))
		{
			AlertHelper.ShowAlert(ManualLangCommon.GetString(203),null,SteinPlayerCommon.OnShowRechargeUI,null,ManualLangCommon.GetString(206));
			return;
		}
		// The request is sent only if the player confirms the total.
		AlertHelper.ShowAlert(string.Format(ManualLangCommon.GetString(43026),money),null,SendBoughtFiveTimes);
	}
	//购买5次
	private void SendBoughtFiveTimes(object obj)
	{
		// obj from the alert callback is ignored. The module is asked for five buys.
		Module.RoleBuyCoinTimes(5);
	}
	
	/// <summary>
	/// Passes on an exact match, e.g. 50 Gold against a price of 50.
	/// </summary>
	private bool HaveEnoughMoney(int boughtDiamond)
	{
		return  GetBoughtDiamond() >= boughtDiamond;
	}
	
	private int GetBoughtDiamond()
	{
		return GameRolePlayer.GetInstance().moneyManager.GetMoneyValueByType(MoneyType.Gold);
	}
	
	private bool IscoinFull()
	{
		// Buying is blocked only above 1,000,000,000 coins; exactly that amount still passes.
		return GetCurCoin() > 1000000000;
	}
	
	private int GetCurCoin()
	{
		return GameRolePlayer.GetInstance().moneyManager.GetMoneyValueByType(MoneyType.Coin);
	}
	
	/// <summary>
	/// Opens the VIP module with parameter 0.
	/// </summary>
	private void OnShowVip()
	{
		SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open,SteinModuleId.VIP,0));
	}
}

/// <summary>
/// Orders RoleBuyResult by id, largest first. For ids 3 and 7, Compare(3,7) returns 7 - 3 = 4,
/// which is positive, so 3 sorts after 7.
/// </summary>
public class RoleBuyResultCompare : IComparer<RoleBuyResult>
{
	public int Compare (RoleBuyResult resultX, RoleBuyResult resultY)
	{
		return resultY.id - resultX.id;
	}
}
