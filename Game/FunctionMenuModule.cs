/*
 * Runs the function menu module: it registers four UIs under ids 0 to 3, routes custom commands by
 * operation number to whichever of those UIs is open, and handles coin purchases over the network.
 * RoleBuyCoinTimes sends message 70 with a count, and OnMessage claims only incoming message 70.
 * That reply is parsed into RoleBuyResult entries appended to a shared list, and each appended
 * entry triggers operation 2 so an open coin purchase UI can refresh from that list.
 */
using System.Collections.Generic;

public class FunctionMenuModule : ASteinUIModuleBase
{
	public const int SwitchMenu = 0;

	public const int RefreshData = 1;

	public const int BoughtCoin = 2;

	public const int UIEvent = 3;

	/// <summary>
	/// Grows with every successful purchase reply. The shown code only appends to it, and
	/// roleBuyResult returns this same list instead of a copy.
	/// </summary>
	protected List<RoleBuyResult> _roleBuyResult = new List<RoleBuyResult>();

	public override SteinModuleId ModuleID
	{
		get
		{
			return SteinModuleId.FunctionMenu;
		}
	}

	public override bool UseUICache
	{
		get
		{
			return true;
		}
	}

	public FunctionMenuModule()
	{
	}

	protected override void ProcessCustomCommand(CustomModuleCommand command)
	{
		// Each case looks up its UI by registry id and does nothing when that UI is not open;
		// unknown operations are ignored.
		switch (command.operation)
		{
		case 0:
		{
			FunctionMenuUI functionMenuUI = this.GetOpennedUi(0) as FunctionMenuUI;
			if (functionMenuUI != null)
			{
				functionMenuUI.Switch();
			}
			break;
		}
		case 1:
		{
			FunctionMenuUI functionMenuUI = this.GetOpennedUi(0) as FunctionMenuUI;
			if (functionMenuUI != null)
			{
				functionMenuUI.InitData();
			}
			break;
		}
		case 2:
		{
			BoughtCoinUI boughtCoinUI = this.GetOpennedUi(3) as BoughtCoinUI;
			if (boughtCoinUI != null)
			{
				boughtCoinUI.SetProcessCustomData();
			}
			break;
		}
		case 3:
		{
			FunctionMenuUI functionMenuUI = this.GetOpennedUi(0) as FunctionMenuUI;
			if (functionMenuUI != null)
			{
				// param is cast with as, so a param of any other type reaches the UI as null.
				UIEventData_Menu eventData = command.param as UIEventData_Menu;
				functionMenuUI.OtherUIEventHanler(eventData);
			}
			break;
		}
		}
	}

	protected override void RegistUIs()
	{
		base.UIRegist.Add(0, new UIRegisttryData("function_menu", typeof(FunctionMenuUI)));
		base.UIRegist.Add(1, new UIRegisttryData("function_menu_back", typeof(FunctionMenuBackToLastUI)));
		base.UIRegist.Add(2, new UIRegisttryData("buy_energy_ui", typeof(BoughtEnergyUI)));
		base.UIRegist.Add(3, new UIRegisttryData("buy_coin_ui", typeof(BoughtCoinUI)));
	}

	public override bool OnMessage(MessageBase message)
	{
		bool result = true;
		short commandId = message.commandId;
		// Returning false leaves every message other than 70 unhandled by this module.
		if (commandId != 70)
		{
			result = false;
		}
		else
		{
			this.ProcessRoleBuyCoinMessage(message);
		}
		return result;
	}

	public void RoleBuyCoinTimes(int BoughtTimes)
	{
		MessageBase message = NetworkManager.GetInstance().GetMessage(70);
		message.writeShort((short)BoughtTimes);
		NetworkManager.GetInstance().SendMessage(message);
	}

	public List<RoleBuyResult> roleBuyResult
	{
		get
		{
			return this._roleBuyResult;
		}
	}

	private void ProcessRoleBuyCoinMessage(MessageBase message)
	{
		// Fields are read in a fixed order: a state byte, then either an int error id, or the pay
		// count, the entry count and the per-entry data.
		int state = message.readByte();
		if (state != 1)
		{
			int errorId = message.readInt();
			AlertHelper.ShowAlert(errorId, null, new AlertDelegate(SteinPlayerCommon.OnShowVIP), null, ManualLangCommon.GetString(207), null, null);
			UnityEngine.Debug.LogError(string.Concat(new object[]
			{
				"ProcessRoleBuyResultMessage [",
				message.commandId,
				"] Error[",
				errorId,
				"]"
			}));
		}
		else
		{
			short payCoinTimes = message.readShort();
			GameRolePlayer.GetInstance().payCoinTimes = payCoinTimes;
			short buyCount = message.readShort();
			// Counts down so the price index steps upward. Example: with payCoinTimes 12 and
			// buyCount 3, the loop reads price rows 10, 11 and 12 for i = 3, 2 and 1.
			for (int i = buyCount; i > 0; i--)
			{
				RoleBuyResult roleBuyResult = new RoleBuyResult();
				roleBuyResult.GetCoinCount = message.readInt();
				roleBuyResult.GetCoinCrit = message.readShort();
				// Once payCoinTimes reaches 30, every entry uses the price row for 30.
				if (GameRolePlayer.GetInstance().payCoinTimes >= 30)
				{
					CommonPriceData data = CommonPriceDataForm.GetInstance().GetData(30);
					roleBuyResult.costPrice = data.coinPrice;
				}
				else
				{
					CommonPriceData data = CommonPriceDataForm.GetInstance().GetData(GameRolePlayer.GetInstance().payCoinTimes - i + 1);
					roleBuyResult.costPrice = data.coinPrice;
				}
				// Ids run 1, 2, 3 in the order entries are added to the list.
				roleBuyResult.id = this._roleBuyResult.Count + 1;
				this._roleBuyResult.Add(roleBuyResult);
				SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.FunctionMenu, 2, null));
			}
		}
	}

	public event FunctionMenuModule.RoleBuyResultDel OnRoleBuyResultChange;

	/// <summary>
	/// Ids 0, 2 and 3 match the keys used in RegistUIs.
	/// </summary>
	public class UIID
	{
		public const int FUNC_MENU_MAIN = 0;

		public const int BOUGHT_ENERGY_UI = 2;

		public const int BOUGHT_COIN_UI = 3;

		public const int RECHARGE_UI = 4;
	}

	public delegate void RoleBuyResultDel(RoleBuyResult curResult);
}
