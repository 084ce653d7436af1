/*
 * Keeps the client's shop state and exchanges shop messages with the server. Buy, refresh and
 * unlock requests are sent through NetworkManager. Replies arrive through OnMessage after Startup
 * registers the listener, and OnMessage dispatches them by command id to the Process methods. Shop
 * info replies fill shopMap by shop type and may start the goblin (type 4) or black market (type
 * 5) countdown timers, whose tick handlers keep countDownTimeGob and countDownTime up to date.
 * _shopType holds the shop of the last buy or refresh request, so the refresh reply knows which UI
 * or alert to show.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton reached through GetInstance; Startup must be called before server replies are routed
/// here, and Terminate unregisters it.
/// </summary>
public class GameShopManager : IMessageListener
{
	public delegate void ShopDataChangeDel(bool boughtResult);

	/// <summary>
	/// Raised after a successful purchase reply, always with true in this class.
	/// </summary>
	public event GameShopManager.ShopDataChangeDel OnShopDataChange;

	public event SteinSimpleDele OnGobShopDataRefresh;

	public event SteinSimpleDele OnBlackMarketDataRefresh;

	public event IntChangeDele OnTimeUpdate;

	private static GameShopManager _instance;

	/// <summary>
	/// Seconds left on the black market countdown, exposed as countDownTime and refreshed on each
	/// timer tick.
	/// </summary>
	private float _countDownTime;

	/// <summary>
	/// Seconds left on the goblin shop countdown, exposed as countDownTimeGob.
	/// </summary>
	private float _countDownTimeGod;

	private SteinTimer _blackMraketTimer;

	private SteinTimer _goblinTimer;

	private bool inCountDown;

	public ShopModule ShopModule
	{
		get;
		set;
	}

	/// <summary>
	/// One ShopInfo per shop type; a newer info reply for a type replaces the old entry.
	/// </summary>
	private Dictionary<byte, ShopInfo> shopMap = new Dictionary<byte, ShopInfo>();

	/// <summary>
	/// Shop type of the most recent buy or refresh request; ProcessRefreshResult reads it to choose
	/// the UI or alert.
	/// </summary>
	private byte _shopType;

	public int goblinShopUnlockMoney;

	public int blackMarketUnlockMoney;

	private GameShopManager()
	{
	}

	public static GameShopManager GetInstance()
	{
		if (GameShopManager._instance == null)
		{
			GameShopManager._instance = new GameShopManager();
		}
		return GameShopManager._instance;
	}

	public void Startup()
	{
		NetworkManager.GetInstance().AddMessageListener(this);
	}

	public void Terminate()
	{
		NetworkManager.GetInstance().RemoveMessageListener(this);
	}

	/// <summary>
	/// Returns true for command ids 40, 41, 42 and 53, which this class handles, and false for any
	/// other.
	/// </summary>
	public bool OnMessage(MessageBase message)
	{
		bool result = true;
		switch (message.commandId)
		{
		case 40:
			this.ProcessBoughtResult(message);
			break;
		case 41:
			this.ProcessRefreshResult(message);
			break;
		case 42:
			this.ProcessShopInfoMessage(message);
			break;
		case 53:
			this.ProcessShopUnlock(message);
			break;
		default:
			result = false;
			break;
		}
		return result;
	}

	public float countDownTime
	{
		get
		{
			return this._countDownTime;
		}
		set
		{
			this._countDownTime = value;
		}
	}

	public float countDownTimeGob
	{
		get
		{
			return this._countDownTimeGod;
		}
		set
		{
			this._countDownTimeGod = value;
		}
	}

	public void SetCountDownTime(float time)
	{
		this._countDownTime = time;
	}

	public void SetCountDownTimeGob(float time)
	{
		this._countDownTimeGod = time;
	}

	/// <summary>
	/// Both timers are created and subscribed on the first call only, so later calls reuse them
	/// without adding handlers again. A positive time starts the timer for shop 4 or 5; zero, a
	/// negative time or another shop type instead clears inCountDown and toggles pause on both
	/// timers.
	/// </summary>
	private void StartCountDown(float time, byte shoptype)
	{
		if (this._blackMraketTimer == null)
		{
			this._blackMraketTimer = new SteinTimer();
			this._blackMraketTimer.OnSteinTimerEvent += new TimerEvent(this.HandleOnSteinTimerEventBlack);
		}
		if (this._goblinTimer == null)
		{
			this._goblinTimer = new SteinTimer();
			this._goblinTimer.OnSteinTimerEvent += new TimerEvent(this.HandleOnSteinTimerEventGob);
		}
		if (time > 0f && shoptype == 4)
		{
			this._goblinTimer.StartTimer(time, 1f);
			// Seeds the countdown from the timer straight away, so it is correct before the first
			// tick.
			this.countDownTimeGob = this._goblinTimer.leftTime;
		}
		else if (time > 0f && shoptype == 5)
		{
			this._blackMraketTimer.StartTimer(time, 1f);
			this.countDownTime = this._blackMraketTimer.leftTime;
		}
		else
		{
			this.inCountDown = false;
			this._goblinTimer.TogglePause();
			this._blackMraketTimer.TogglePause();
		}
	}

	/// <summary>
	/// TimeUpdate copies the goblin timer's remaining time into countDownTimeGob; TimeUp clears
	/// inCountDown.
	/// </summary>
	private void HandleOnSteinTimerEventGob(SteinTimerEvent eventType, float[] paramArray)
	{
		switch (eventType)
		{
		case SteinTimerEvent.TimeUp:
			this.inCountDown = false;
			break;
		case SteinTimerEvent.TimeUpdate:
			this.SetCountDownTimeGob(this._goblinTimer.leftTime);
			break;
		}
	}

	/// <summary>
	/// Same as the goblin handler, but for the black market timer and countDownTime.
	/// </summary>
	private void HandleOnSteinTimerEventBlack(SteinTimerEvent eventType, float[] paramArray)
	{
		switch (eventType)
		{
		case SteinTimerEvent.TimeUp:
			this.inCountDown = false;
			break;
		case SteinTimerEvent.TimeUpdate:
			this.SetCountDownTime(this._blackMraketTimer.leftTime);
			break;
		}
	}

	/// <summary>
	/// Reads a count byte, then that many shop records in a fixed wire order. Each field must be
	/// read in sequence, because a skipped read shifts every field after it.
	/// </summary>
	private void ProcessShopInfoMessage(MessageBase message)
	{
		byte b = message.readByte();
		for (int i = 0; i < (int)b; i++)
		{
			ShopInfo shopInfo = new ShopInfo();
			shopInfo.shopType = message.readByte();
			shopInfo.refreshTime = SteinTime.JavaTimeStampToDate(message.readLong());
			shopInfo.refreshCount = message.readByte();
			shopInfo.moneyType = message.readByte();
			shopInfo.moneyCount = message.readShort();
			shopInfo.hideTimeFlag = message.readLong();
			shopInfo.hideTime = SteinTime.JavaTimeStampToDate(shopInfo.hideTimeFlag);
			// An extra totalHideTime long follows only when hideTimeFlag is not -1 and the shop
			// type is 4 or 5; other types read no extra field.
			if (shopInfo.hideTimeFlag != -1L)
			{
				switch (shopInfo.shopType)
				{
				case 4:
					shopInfo.totalHideTime = message.readLong();
					Debug.Log(shopInfo.totalHideTime + "[GoblinShop]");
					// totalHideTime is in milliseconds; for example, 90000 becomes a 90-second
					// countdown.
					this.countDownTimeGob = (float)shopInfo.totalHideTime / 1000f;
					this.StartCountDown(this.countDownTimeGob, 4);
					break;
				case 5:
					shopInfo.totalHideTime = message.readLong();
					Debug.Log(shopInfo.totalHideTime + "[blackmarketshop]");
					this.countDownTime = (float)shopInfo.totalHideTime / 1000f;
					this.StartCountDown(this.countDownTime, 5);
					break;
				}
			}
			// A goods count of zero or less leaves list null rather than empty.
			short num = message.readShort();
			if (num > 0)
			{
				shopInfo.list = new List<ShopGoodsData>();
				for (int j = 0; j < (int)num; j++)
				{
					ShopGoodsData shopGoodsData = new ShopGoodsData();
					shopGoodsData.GoodsPos = message.readByte();
					shopGoodsData.goodsId = message.readInt();
					shopGoodsData.GoodsCount = message.readByte();
					shopGoodsData.MoneyType = (MoneyType)message.readByte();
					shopGoodsData.SellPrice = message.readInt();
					shopGoodsData.CanBought = message.readByte();
					// Each goods entry records its owning shop type.
					shopGoodsData.shopType = shopInfo.shopType;
					shopInfo.list.Add(shopGoodsData);
				}
			}
			// The whole ShopInfo for a type is replaced, so earlier goods objects and their event
			// subscribers are no longer reachable through the map.
			if (this.shopMap.ContainsKey(shopInfo.shopType))
			{
				this.shopMap[shopInfo.shopType] = shopInfo;
			}
			else
			{
				this.shopMap.Add(shopInfo.shopType, shopInfo);
			}
			// Refresh events are raised after the map is updated, so handlers read the new data.
			if (shopInfo.shopType == 4 && this.OnGobShopDataRefresh != null)
			{
				this.OnGobShopDataRefresh();
			}
			if (shopInfo.shopType == 5 && this.OnBlackMarketDataRefresh != null)
			{
				this.OnBlackMarketDataRefresh();
			}
		}
	}

	/// <summary>
	/// A status byte of 1 means success and is followed by the shop type and slot position; any
	/// other status is followed by an alert id, which is then shown.
	/// </summary>
	private void ProcessBoughtResult(MessageBase message)
	{
		byte b = message.readByte();
		if (b == 1)
		{
			byte b2 = message.readByte();
			byte shopPos = message.readByte();
			ShopInfo shopInfoByShopType = this.GetShopInfoByShopType(b2);
			// The slot is found by its position within the shop's goods list.
			ShopGoodsData shopGoodsData = shopInfoByShopType.list.Find((ShopGoodsData X) => X.GoodsPos == shopPos);
			// Changing CanBought to 0 raises that goods entry's OnBoughtStateChange with true
			// before the manager-level OnShopDataChange fires.
			shopGoodsData.CanBought = 0;
			if (this.OnShopDataChange != null)
			{
				this.OnShopDataChange(true);
			}
			// The ShopInfo came from the map, so this stores the same object back under its type.
			if (this.shopMap.ContainsKey(b2))
			{
				this.shopMap[b2] = shopInfoByShopType;
			}
			else
			{
				this.shopMap.Add(b2, shopInfoByShopType);
			}
		}
		else
		{
			int alertInfoId = message.readInt();
			AlertHelper.ShowAlert(alertInfoId, null, null, null, null, null, null);
		}
	}

	/// <summary>
	/// On success the shop UI for _shopType is reopened to show the refreshed goods. On failure,
	/// shops 1, 4 and 5 show the recharge prompt, while shops 2 and 3 show short text alerts.
	/// </summary>
	private void ProcessRefreshResult(MessageBase message)
	{
		byte b = message.readByte();
		if (b == 1)
		{
			this.OpenShopUI(this._shopType);
		}
		else
		{
			int alertInfoId = message.readInt();
			switch (this._shopType)
			{
			case 1:
			case 4:
			case 5:
				AlertHelper.ShowAlert(203, null, new AlertDelegate(SteinPlayerCommon.OnShowRechargeUI), null, ManualLangCommon.GetString(206), ManualLangCommon.GetString(209), null);
				break;
			case 2:
				AlertHelper.ShowTextAlert(ManualLangCommon.GetString(2903), 2f);
				break;
			case 3:
				AlertHelper.ShowTextAlert(ManualLangCommon.GetString(2904), 2f);
				break;
			}
		}
	}

	/// <summary>
	/// Maps shop types to Shop module page indexes: 1 to 0, 2 to 2, 3 to 5, 4 to 4 and 5 to 3; any
	/// other type opens nothing.
	/// </summary>
	private void OpenShopUI(byte shopType)
	{
		switch (shopType)
		{
		case 1:
			SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Shop, 0, -1, null));
			break;
		case 2:
			SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Shop, 2, -1, null));
			break;
		case 3:
			SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Shop, 5, -1, null));
			break;
		case 4:
			SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Shop, 4, -1, null));
			break;
		case 5:
			SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Shop, 3, -1, null));
			break;
		}
	}

	public void BuyItem(byte shopType, byte shopPos, int goodsID)
	{
		// Stored before sending, so the reply handlers can tell which shop the request was for.
		this._shopType = shopType;
		this.SendBuyItemMessage(shopType, shopPos, goodsID);
	}

	/// <summary>
	/// The request fields are written in order: shop type byte, slot byte, goods id int.
	/// </summary>
	public void SendBuyItemMessage(byte shopType, byte shopPos, int goodsID)
	{
		MessageBase message = NetworkManager.GetInstance().GetMessage(40);
		message.writeByte(shopType);
		message.writeByte(shopPos);
		message.writeInt(goodsID);
		NetworkManager.GetInstance().SendMessage(message);
	}

	/// <summary>
	/// Returns null when no info has been received for that shop type.
	/// </summary>
	public ShopInfo GetShopInfoByShopType(byte shopType)
	{
		ShopInfo result = null;
		this.shopMap.TryGetValue(shopType, out result);
		return result;
	}

	/// <summary>
	/// The argument must be a boxed byte; unboxing any other type, such as a boxed int, throws
	/// InvalidCastException.
	/// </summary>
	public void RefreshShopInfo(object shopType)
	{
		this._shopType = (byte)shopType;
		MessageBase message = NetworkManager.GetInstance().GetMessage(41);
		message.writeByte(this._shopType);
		NetworkManager.GetInstance().SendMessage(message);
	}

	/// <summary>
	/// Compares only the day of month of refreshTime with SteinTime.Now: equal days pick string
	/// 32001 and a later day picks 32002. An earlier day logs an error and formats with a null
	/// prefix.
	/// </summary>
	public string GetRefreshString(DateTime refreshTime)
	{
		string text = null;
		if (refreshTime.Day == SteinTime.Now.Day)
		{
			text = GameUILangDataForm.GetInstance().GetString(32001);
		}
		else if (refreshTime.Day > SteinTime.Now.Day)
		{
			text = GameUILangDataForm.GetInstance().GetString(32002);
		}
		else
		{
			Debug.LogError("Invalid refreshTime[" + refreshTime + "]");
		}
		return string.Format(GameUILangDataForm.GetInstance().GetString(32000), text, refreshTime.ToShortTimeString());
	}

	/// <summary>
	/// Chooses the price by shop type (1 uses shopPrice, 4 uses goblinShopPrice, 5 uses
	/// blackMarketPrice) and formats it with the refresh count; other types return null.
	/// </summary>
	public string GetRefreshMoneyString(CommonPriceData data, ShopInfo shopInfo)
	{
		byte shopType = shopInfo.shopType;
		if (shopType != 1)
		{
			if (shopType != 4)
			{
				if (shopType != 5)
				{
					return null;
				}
				return string.Format(GameUILangDataForm.GetInstance().GetString(2900), data.blackMarketPrice, shopInfo.refreshCount);
			}
		}
		else
		{
			return string.Format(GameUILangDataForm.GetInstance().GetString(2900), data.shopPrice, shopInfo.refreshCount);
		}
		return string.Format(GameUILangDataForm.GetInstance().GetString(2900), data.goblinShopPrice, shopInfo.refreshCount);
	}

	public void SaySomething(int min, int max, UILabel sentence, UISprite sentenceBG)
	{
		sentence.transform.gameObject.SetActive(true);
		sentenceBG.transform.gameObject.SetActive(true);
		// UnityEngine.Random.Range with int arguments excludes max, so the string id falls in
		// [min, max).
		sentence.text = ManualLangCommon.GetString(UnityEngine.Random.Range(min, max));
		sentenceBG.transform.GetComponent<TweenAlpha>().Play();
		sentenceBG.transform.GetComponent<TweenAlpha>().ResetToBeginning();
		// The background is made 60 units wider than the text label.
		sentenceBG.width = sentence.width + 60;
	}

	/// <summary>
	/// Like RefreshShopInfo, this needs a boxed byte argument.
	/// </summary>
	public void SendBoughtshopUnlockMessage(object shopType)
	{
		MessageBase message = NetworkManager.GetInstance().GetMessage(53);
		message.writeByte((byte)shopType);
		NetworkManager.GetInstance().SendMessage(message);
	}

	/// <summary>
	/// On success it opens the unlocked shop's UI using the shop type from the reply. On failure it
	/// reads an alert id and shows the recharge prompt.
	/// </summary>
	private void ProcessShopUnlock(MessageBase message)
	{
		byte b = message.readByte();
		if (b == 1)
		{
			byte shopType = message.readByte();
			this.OpenShopUI(shopType);
		}
		else
		{
			int alertInfoId = message.readInt();
			AlertHelper.ShowAlert(203, null, new AlertDelegate(SteinPlayerCommon.OnShowRechargeUI), null, ManualLangCommon.GetString(206), null, null);
		}
	}
}
