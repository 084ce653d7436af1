/*
 * Shows the stamina purchase popup and asks the player object to buy stamina. OnOpen runs
 * SetboughtData, which reads VIP function set 501 for the limit and the powerPrice column of
 * CommonPriceDataForm for the price. It fills the labels and chooses between the buy-info view and
 * the no-purchases view. While buys remain it subscribes HandleOnPayenergyTimesChange, which
 * redoes the price and count text after each change, and OnClose removes that handler. OnBtnBought
 * checks Gold against the current row before calling RoleBuy.
 */
using UnityEngine;

/// <summary>
/// Popup on the ThirdPopup layer for buying stamina with Gold; each buy shows 120.
/// </summary>
public class BoughtEnergyUI : AStein2DUIBase
{
	/// <summary>
	/// Bound by object name: the Gold price, the stamina gained and the remaining-versus-limit
	/// text. goldenHand is the UIIcon on the popup's sprite.
	/// </summary>
	private UILabel buyEnergyNeedMoney;
	private UILabel buyEnergy;
	private UILabel buyEnergyTimes;
	private UIIcon goldenHand;
	
	private FunctionMenuModule Module { get {return _module as FunctionMenuModule; } }
	
	public BoughtEnergyUI()
		:base()
	{
		
	}

	#region override AStein2DUIBase
	
	public override SteinUILayer ownerLayer
	{
		get {return SteinUILayer.ThirdPopup;}
	}

	protected override void InitUI()
	{

	}
	
	protected override void ManualAssembleUI()
	{

	}

	public override float Thickness
	{
		get { return 10.0f; }
	}
	
	/// <summary>
	/// Every sprite widget is taken as goldenHand, so if there are several, the last one assembled
	/// wins.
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
			case "bought_give_energy":
				buyEnergy = labelwidget.lable;
				break;
			case "bought_need_money":
				buyEnergyNeedMoney = labelwidget.lable;
				break;
			case "bought_energy_times":
				buyEnergyTimes = labelwidget.lable;
				break;
			}
			break;
		case DynamicUIControlData.WidgetType.Sprite:
			SUISpriteWidget sprite = widget as SUISpriteWidget;
			goldenHand = sprite.sprite.GetComponent<UIIcon>();
			break;
		}
	}
	#endregion

	public override void OnOpen(object param)
	{
		base.OnOpen(param);
		SetboughtData();
	}

	/// <summary>
	/// funcdata[2] is used as the purchase limit. Reaching it exactly shows the no-purchases view
	/// with only the count text filled.
	/// </summary>
	private void SetboughtData()
	{
		// Fixed icon id for the golden hand sprite.
		goldenHand.IconID = 3000007;
		GameUserVipData vipdata = VIP.GetInstance().CurVipData;
		int[] funcdata = vipdata.GetFunSet(501);
		GameObject buyTimesNotEnough = GetGameObjectInChildren("bought_times_not_enough");
		GameObject buyinfo = GetGameObjectInChildren("bought_info");
		if(GameRolePlayer.GetInstance().payEnergyTimes == funcdata[2])
		{
			buyTimesNotEnough.gameObject.SetActive(true);
			buyinfo.gameObject.SetActive(false);
			buyEnergyTimes.text = string.Format(ManualLangCommon.GetString(43028),funcdata[2] - GameRolePlayer.GetInstance().payEnergyTimes,funcdata[2]);
		}
		else
		{
			// Subscribed only when buys remain. OnClose's -= does nothing if the handler was never
			// added.
			GameRolePlayer.GetInstance().OnPayenergyTimesChange += HandleOnPayenergyTimesChange;

			buyEnergyTimes.text = string.Format(ManualLangCommon.GetString(43028),funcdata[2] - GameRolePlayer.GetInstance().payEnergyTimes,funcdata[2]);
			buyEnergy.text = 120.ToString();

			// Price row is payEnergyTimes + 1, capped at 30, using the powerPrice column, e.g. 4
			// buys reads row 5.
			if(GameRolePlayer.GetInstance().payEnergyTimes >= 30)
			{
				CommonPriceData temp = CommonPriceDataForm.GetInstance().GetData(30);
				buyEnergyNeedMoney.text = temp.powerPrice.ToString();
			}
			else
			{
				CommonPriceData temp = CommonPriceDataForm.GetInstance().GetData(GameRolePlayer.GetInstance().payEnergyTimes + 1);
				buyEnergyNeedMoney.text = temp.powerPrice.ToString();
			}			
			buyTimesNotEnough.gameObject.SetActive(false);
			buyinfo.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// curValue is not read, and payEnergyTimes is fetched again. This handler can switch to the
	/// no-purchases view but never switches back.
	/// </summary>
	private void HandleOnPayenergyTimesChange(int curValue)
	{
		// VIP data is read again on each change, so the shown limit follows the current VIP level.
		GameUserVipData vipdata = VIP.GetInstance().CurVipData;
		int[] funcdata = vipdata.GetFunSet(501);
		GameObject buyTimesNotEnough = GetGameObjectInChildren("bought_times_not_enough");
		GameObject buyinfo = GetGameObjectInChildren("bought_info");
		if(GameRolePlayer.GetInstance().payEnergyTimes == funcdata[2])
		{
			buyTimesNotEnough.gameObject.SetActive(true);
			buyinfo.gameObject.SetActive(false);
		}
		if(GameRolePlayer.GetInstance().payEnergyTimes >= 30)
		{
			CommonPriceData temp = CommonPriceDataForm.GetInstance().GetData(30);
			buyEnergyNeedMoney.text = temp.powerPrice.ToString();
		}
		else
		{
			CommonPriceData temp = CommonPriceDataForm.GetInstance().GetData(GameRolePlayer.GetInstance().payEnergyTimes + 1);
			buyEnergyNeedMoney.text = temp.powerPrice.ToString();
		}
		// E.g. a limit of 8 after 5 buys formats 3 and 8.
		buyEnergyTimes.text = string.Format(ManualLangCommon.GetString(43028),funcdata[2] - GameRolePlayer.GetInstance().payEnergyTimes,funcdata[2]);
	}
	
	
	private void OnBtnBought()
	{
		//达到最大值
		if(GameRolePlayer.GetInstance().payEnergyTimes >= 30)
		{
			// Both branches differ only in the table row. RoleBuy is requested only after the Gold
			// check passes.
			CommonPriceData temp = CommonPriceDataForm.GetInstance().GetData(30);
			if(!HaveEnoughMoney(temp.powerPrice))
			{
				AlertHelper.ShowAlert(ManualLangCommon.GetString(203),null,SteinPlayerCommon.OnShowRechargeUI,null,ManualLangCommon.GetString(206));
				return;
			}
			GameRolePlayer.GetInstance().RoleBuy(RolePropertyType.RoleEnergy);
		}else
		{
			CommonPriceData temp = CommonPriceDataForm.GetInstance().GetData(GameRolePlayer.GetInstance().payEnergyTimes + 1);
			if(!HaveEnoughMoney(temp.powerPrice))
			{
				AlertHelper.ShowAlert(ManualLangCommon.GetString(203),null,SteinPlayerCommon.OnShowRechargeUI,null,ManualLangCommon.GetString(206));
				return;
			}
			GameRolePlayer.GetInstance().RoleBuy(RolePropertyType.RoleEnergy);
		}
	}
		
	/// <summary>
	/// Gold must be at least the price; an equal amount passes.
	/// </summary>
	private bool HaveEnoughMoney(int buyEnergyMoney)
	{
		return GameRolePlayer.GetInstance().moneyManager.GetMoneyValueByType(MoneyType.Gold) >= buyEnergyMoney;
	}
	
	/// <summary>
	/// Both the cancel button and the mask close the popup with a null parameter.
	/// </summary>
	private void OnBtnCancel()
	{
		Close(null);
	}
	
	/// <summary>
	/// Opens the VIP module with parameter 0 and closes this popup.
	/// </summary>
	private void OnShowVip()
	{
		SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open,SteinModuleId.VIP,0));
		Close(null);
	}
	
	private void OnBtnMask()
	{
		Close(null);
	}
	
	/// <summary>
	/// Removes the handler added in SetboughtData so it stops updating labels after the popup
	/// closes.
	/// </summary>
	public override void OnClose(object param)
	{
		base.OnClose(param);
		GameRolePlayer.GetInstance().OnPayenergyTimesChange -= HandleOnPayenergyTimesChange;
	}
}
