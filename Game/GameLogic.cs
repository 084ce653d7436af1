/*
 * Receives server messages through NetworkManager's listener list and passes each one, by command
 * id, either to a private handler here or to another manager's singleton. Startup registers the
 * single shared instance and Terminate removes it, so OnMessage receives messages only between
 * those two calls. The login handler checks the client version against the server's before it acts
 * on the login command. The join-game handler resends cached messages and runs a one-shot callback
 * stored by SendJoinGameMessage. Server notifications choose a localized string and an alert type,
 * and their confirm button can restart the game. Each handler reads the message fields in a fixed
 * order that must match what the server writes.
 */
using UnityEngine;
/// <summary>
/// Singleton that routes incoming server messages by command id to the managers that handle them.
/// </summary>
public class GameLogic: IMessageListener
{

	/// <summary>
	/// Created lazily by GetInstance; because the constructor is private, GetInstance is the only
	/// way to obtain an object.
	/// </summary>
	protected static GameLogic _instance;


	/// <summary>
	/// The server cm d_donothing.
	/// </summary>
	private const byte SERVER_CMD_DONOTHING = 0;
	/// <summary>
	/// The server cm d_resetgame.
	/// </summary>
	private const byte SERVER_CMD_RESETGAME = 1;


	/// <summary>
	/// 用于进入游戏后的回调
	/// </summary>
	private SteinSimpleDele OnJoinGameMessage;


	private GameLogic ()
	{
	}

	public static GameLogic GetInstance ()
	{
		// The first call creates the instance and later calls return the same object.
		if (_instance == null) {

			_instance = new GameLogic ();
		}
		return _instance;
	}

	/// <summary>
	/// Registers the shared instance so NetworkManager delivers messages to OnMessage until
	/// Terminate is called.
	/// </summary>
	public void Startup ()
	{
		NetworkManager.GetInstance ().AddMessageListener (this);
	}

	public void Terminate ()
	{
		NetworkManager.GetInstance ().RemoveMessageListener (this);
	}

    private sbyte _oldVipLv;
	/// <summary>
	/// Returns false only for command ids this listener does not handle.
	/// </summary>
	public bool OnMessage (MessageBase message)
	{
		bool res = true;
        
		// Each case casts a MessageId to int to match commandId and passes the message to one
		// handler, which reads the rest of its body.
		switch (message.commandId) {
            case (int)MessageId.USER_LOGIN:
                 ProcessLoginMessage(message);
                 break;
            case (int)MessageId.ROLE_DATA:
                 ProcessRoldDataMessage(message);
                 break;
            case (int)MessageId.JOIN_GAME_BACK:
                 ProcessJoinGameMessage(message);
                 break;
            case (int)MessageId.HERO_PROPERTY:
                 ProcessHeroInfoMessage(message);
                 break;


            #region item
            case (int)MessageId.ITEM_LIST:
                GameRolePlayer.GetInstance().ProcessItemListMessage(message);
                break;
            case (int)MessageId.UPDATE_ITEM:
                GameRolePlayer.GetInstance().ProcessItemUpdateMessage(message);
                break;
            case (int)MessageId.USE_ITEM:
                GameRolePlayer.GetInstance().ProcessUseItemMessage(message);
                break;
            case (int)MessageId.ASSEMBLE_ITEM:
                GameRolePlayer.GetInstance().ProcessAssembleItemMessage(message);
                break;
            case (int)MessageId.ICON_LIST:
                GameRolePlayer.GetInstance().ProcessIconListMessage(message);
                break;
            #endregion

            #region plot
            case (int)MessageId.PLOT_LIST:
                GameChapterManager.GetInstance().ReadRolePlotList(message);
                break;
            case (int)MessageId.CLEAR_ELITE_PLOT:
                 GameChapterManager.GetInstance().ClearElitePlotJoinTimes(message);
                break;
            #endregion

            #region hero
            case (int)MessageId.HERO_EXP_UPGRADE:
                // The reads run in argument order, left to right, so the server must send int,
                // short, int in that order.
                GameRolePlayer.GetInstance().heroManager.UpdateHeroExp(message.readInt(), message.readShort(), message.readInt());
                 break;
            case (int)MessageId.HERO_SUMMON:
                // One int is read and passed to AddToMyHeroList.
                GameRolePlayer.GetInstance().heroManager.AddToMyHeroList(message.readInt());
                break;
            #endregion

            #region function
            case (int)MessageId.VIP_DEGREE:
                 ProcessVIPMessage(message);
                 break;
            case (int)MessageId.EXTRA_FUNCTION:
                 ProcessExterFunctionMessage(message);
                 break;
            case (int)MessageId.EXTRA_FUNCTION_UPDATE:
                 ProcessExtraFunctionUpdateMessage(message);
                 break;
            #endregion


            #region activity

            case (int)MessageId.ACTIVITY_LIST:
                 ActivityGoals.GetInstance().ProcessActivityListMessage(message);
                 break;
            case (int)MessageId.SHUT_DOWN_ACTIVITY:
                 ActivityGoals.GetInstance().ProcessShutDownMessage(message);
                 break;
            case (int)MessageId.RECEIVE_ACTIVITY_REWARD:
                 ActivityGoals.GetInstance().ProcessReceiveActivityReward(message);
                 break;
                
            #endregion

            #region arena
            case (int)MessageId.ARENA_RECORD_LIST:
                 ArenaDataManager.GetInstance().Init(message);
                 break;
            #endregion

            #region quest
            case (int)MessageId.DAILY_QUESTS_LIST:
                 DailyQuest.GetInstance().ProcessDailyQuestListMessage(message);
                 break;
            case (int)MessageId.DAILY_QUESTS_DELIVER:
                 DailyQuest.GetInstance().ProcessDailyQuestDeliverMessage(message);
                 break;
            case (int)MessageId.DAILY_QUESTS_UPDATE:
                 DailyQuest.GetInstance().ProcessDailyQuestUpdateMessage(message);
                 break;

            case (int)MessageId.QUEST_LIST:
                 QuestList.GetInstance().ProcessQuestListMessage(message);
                 break;
            case (int)MessageId.QUEST_DELIVER:
                 QuestList.GetInstance().ProcessQuestDeliverMessage(message);
                 break;
            case (int)MessageId.ADD_QUEST:
                 QuestList.GetInstance().ProcessAddQuestMessage(message);
                 break;
            case (int)MessageId.QUEST_UPDATE:
                 QuestList.GetInstance().ProcessQuestUpdateMessage(message);
                 break;

            #endregion

            #region mail
            case (int)MessageId.MAIL_LIST:
                 GameEmailManager.GetInstance().ProcessMailListMessage(message);
                 break;
            #endregion    

            case (int)MessageId.TIMING:
                // The server time arrives as a single long and is passed to SetServerTime
                // unchanged.
                SteinTime.SetServerTime(message.readLong());
                break;

            #region Enchant
                
            case (int)MessageId.ITEM_INCHANT: 
                EnchantManager.GetInstance().ProcessEnchorMessage(message);
                 break;
                
            case (int)MessageId.ITEM_ONE_KEY_INCHANT: 
                EnchantManager.GetInstance().ProcessOneKeyEnchorMessage(message);
                 break;
            #endregion

            case (int)MessageId.EXPEDITION:
                ExpeditionDataManager.GetInstance().InitExpeditionInfo(message);
                break;

            #region Recharge

            case (int)MessageId.BOUGHT_DIAMOND_LIST:
                RechargeDiamondManager.GetInstance().ProcessRechargeListMessage(message);
                break;
            case (int)MessageId.BOUGHT_DIAMOND_RESULT:
                RechargeDiamondManager.GetInstance().ProcessBoughtDiamondResultMessage(message);
                break;

            #endregion

            case (int)MessageId.SERVER_NOTIFICATION:
                ProcessServerNotification(message);
                break;
            case (int)MessageId.PHONE_INFO:
                ProcessPhoneInfoMessage(message);
                break;
            case (int)MessageId.GIFT_PACKAGE_REWARD_LIST:
                DailySigninHelper.GetInstance().ProcessGetDailySigninInfo(message);
                break;
            default:
                res = false;
                break;
		}	
		return res;
	}

    protected void ProcessPhoneInfoMessage(MessageBase message)
    {
        // Replies to the server's request with the device model, type, memory, GPU, screen size
        // and OS, written in that order.
        MessageBase msg = NetworkManager.GetInstance().GetMessage((short)MessageId.PHONE_INFO);
        msg.writeUTF(SystemInfo.deviceModel);
        msg.writeUTF(SystemInfo.deviceType.ToString());
        msg.writeInt(SystemInfo.systemMemorySize);
        msg.writeUTF(SystemInfo.graphicsDeviceName);
        msg.writeInt(SystemInfo.graphicsMemorySize);
        msg.writeInt(Screen.currentResolution.width);
        msg.writeInt(Screen.currentResolution.height);
        msg.writeUTF(SystemInfo.operatingSystem);
        NetworkManager.GetInstance().SendMessage(msg);
    }
	/// <summary>
	/// 处理登录消息
	/// </summary>
	/// <param name="message">Message.</param>
	protected void ProcessLoginMessage (MessageBase message)
	{
		// A result of 1 means success. Any other value is followed by an int error code that is
		// shown to the player.
		sbyte result = message.readSbyte ();
		if (result == 1) {
			// On success, three fields follow the result byte in this order: command byte, version
			// string, server type sbyte.
			byte cmd = message.readByte ();
			string versionStr=message.readUTF();
            //本地设置服务器类型
            GateKeeper.GetInstance().CurUserData.serverType=(UserData.ServerType)message.readSbyte();
			// The server type is already stored by this point, so it stays set even when the
			// version check below returns early.
			UnityEngine.Debug.Log("versionStr["+versionStr+"]serverType["+GateKeeper.GetInstance().CurUserData.serverType+"]");


			// A negative value means the client is older. If parsing throws, for example on a
			// non-numeric segment or a null server string, the failure is reported to
			// ExceptionCollector and the value is forced to -1, so the login is treated like an
			// older client.
			int compareResult = 0;
			try {
				//客户端版本
				int[] curVersionNumArray = ParseVersionNum(SteinGameConfiger.GetInstance().VersionString);
				//服务器端版本
				int[] versionNumArray = ParseVersionNum(versionStr);

				//比较版本情况
				compareResult = CompareVersionNum (curVersionNumArray, versionNumArray);
			} catch (System.Exception) {
				ExceptionCollector.CollectException(new System.Exception("CompareVersionNum Fail ServerVersion["+versionStr+"]LocalVersion["+SteinGameConfiger.GetInstance().VersionString+"]"));
				compareResult = -1;
			}
            Debug.Log("ProcessLoginMessage versionStr[" + versionStr + "]result[" + compareResult + "]");
			// An older client never reaches the cmd handling. From the main menu it only shows an
			// alert; elsewhere it restarts the game.
			if (compareResult < 0) {
				//客户端,版本号比服务器低
				if (string.IsNullOrEmpty (versionStr)) {
					// A null server version reaches this branch because ParseVersionNum throws on
					// it and the catch sets -1. In the main menu this branch only shows the alert
					// and then falls through to the cmd handling below; in any other state it
					// restarts the game and returns.
					if (SteinGameCore.GetInstance ().GameMainStateMachine.currentState is SClientStateMainMenu) {
						AlertHelper.ShowTextAlert ("Current version is [" + SteinGameConfiger.GetInstance ().VersionString + "],Server version is[" + versionStr+"]", 2);
							
					} else {
						SteinGameCore.GetInstance ().RestartGame ();
							
						return;
					}
				} else {
		
					// With a non-empty server version the method returns in both states, after
					// either the alert or the restart.
					if (SteinGameCore.GetInstance ().GameMainStateMachine.currentState is SClientStateMainMenu) {
						AlertHelper.ShowTextAlert ("Current version is [" + SteinGameConfiger.GetInstance ().VersionString + "],Server version is[" + versionStr+"]", 2);
					} else {
						SteinGameCore.GetInstance ().RestartGame ();
					}
					return;
				}
			}

            // Runs for every accepted login before the cmd switch, including cmd values that the
            // switch ignores.
            SDKConnecterRoot.UpdateLocalNotification();

			// Values other than 0, 1 and 2 match no case and do nothing further.
			switch (cmd) {
				case 0:
					    //重新登录成功切状态为游戏主状态
						SteinGameCore.GetInstance ().OnReconnect ();
						break;
				case 1:
						SteinGameCore.GetInstance ().OnDifferDeviceLogin ();
						break;
				case 2:
						//帐号被封
						SteinGameCore.GetInstance ().OnDifferDeviceLogin ();
						break;

			}

		} else {
			// On failure the rest of the body is one int error code, passed straight to the alert.
			AlertHelper.ShowSingleBtnAlert (message.readInt(), null, null);
		}
	}

	/// <summary>
	/// Parses the version number.
	/// </summary>
	/// <returns>The version number.</returns>
	/// <param name="versionNumStr">Version number string.</param>
	protected int[] ParseVersionNum (string versionNumStr)
	{
		// Empty segments are dropped, so "1..2" parses as [1, 2]. A non-numeric part throws
		// FormatException.
		string[] strArray = versionNumStr.Split (new char[]{'.'}, System.StringSplitOptions.RemoveEmptyEntries);
		// Element i holds segment i, so "2.10.3" becomes [2, 10, 3], and 10 compares as a number,
		// above 9.
		int[] intArray = new int[strArray.Length];

		for (int i=0; i<strArray.Length; i++) {
			// int.Parse also throws OverflowException for a segment outside the int range;
			// ProcessLoginMessage catches either failure.
			intArray [i] = int.Parse (strArray [i]);
		}


		return intArray;



	}

	/// <summary>
	/// Compares the version number.
	/// </summary>
	/// <returns>The version number.</returns>
	/// <param name="versionNumArray">Version number array.</param>
	int CompareVersionNum (int[] curVersionNumArray, int[] versionNumArray)
	{
		// Returns the result of the first segment that differs, negative when the current version
		// is older. Missing server segments count as 0, so client 1.4.2 against server 1.4
		// compares 2 with 0 and returns a positive value. Server segments beyond the client's
		// length are never read, so client 1.2 against server 1.2.5 returns 0.
		int result = 0;

		//客户端版本低于服务器端
		for (int i=0; i<curVersionNumArray.Length; i++) {

			// Example: client [1,3,0] against server [1,4] gives 0 at index 0, then
			// 3.CompareTo(4), a negative value that is returned at once.
			result = curVersionNumArray [i].CompareTo (i < versionNumArray.Length ? versionNumArray [i] : 0);

			if (result != 0) {
				return result;
			}


		}

		// An empty client array skips the loop and returns 0, which counts as equal.
		return result;


	}







	/// <summary>
	/// 处理角色信息消息
	/// </summary>
	/// <param name="message">Message.</param>
	private void ProcessRoldDataMessage (MessageBase message)
	{
		GameRolePlayer.GetInstance ().ReadFromMessage (message);
	}

	/// <summary>
	/// A null callback keeps any earlier one still pending, rather than clearing it.
	/// </summary>
	public void SendJoinGameMessage(SteinSimpleDele callback){
		if(callback!=null){
			OnJoinGameMessage=callback;
		}
		
		// Nothing is written into the message before it is sent.
		MessageBase message = NetworkManager.GetInstance ().GetMessage ((short)MessageId.JOIN_GAME);
		NetworkManager.GetInstance ().SendMessage (message);
	}

	public void SendJoinGameMessage ()
	{
		// Leaves any stored callback in place, so one set by an earlier call still runs on the
		// next successful join.
		MessageBase message = NetworkManager.GetInstance ().GetMessage ((short)MessageId.JOIN_GAME);
		NetworkManager.GetInstance ().SendMessage (message);
	}

	/// <summary>
	/// 处理进入游戏反馈
	/// </summary>
	/// <param name="message">Message.</param>
	private void ProcessJoinGameMessage (MessageBase message)
	{
		// Zero is the only failure value; any other byte counts as success.
		byte valid = message.readByte();

		if (valid == 0) {
			//valid==0时，为异常状态，具体原因见服务端返回代码
			AlertHelper.ShowAlert(message.readInt());
		
		} else {
			
			// Messages cached while out of game are resent only after the server confirms the
			// join.
			GateKeeper.GetInstance ().ResendCachedMessage ();//切换至游戏状态成功，发送缓存消息

			// Runs after the cached messages are resent and before the stored callback.
			SDKConnecterRoot.Connecter.CallSDKUpdateUserInfo();

			if (OnJoinGameMessage != null) {
				OnJoinGameMessage ();
				// The callback is one-shot and is cleared after it runs.
				OnJoinGameMessage = null;
			}
		}
	}

		/// <summary>
		/// 处理英雄改变消息
		/// </summary>
		/// <param name="message">Message.</param>
	private void ProcessHeroInfoMessage (MessageBase message)
	{
		GameRolePlayer.GetInstance ().ReadHeroPropertyMessage(message);
	}

	public void ProcessVIPMessage(MessageBase message)
	{
        // The level is set on every message, even when no function keys follow.
        sbyte vipLv=message.readSbyte();//VIP等级
        string functionKeys=message.readUTF();//对应功能
        VIP.GetInstance().Level = vipLv;

		if (!string.IsNullOrEmpty (functionKeys)) {
			// A null or empty key string leaves the VIP function states as they were.
			FunctionStateManager.GetInstance ().UpdateVIPFunctionState (functionKeys);
		}
	}


	//功能开放处理

	public void ProcessExterFunctionMessage(MessageBase message)
	{

		// Field order: two unlock prices as ints, a short count, then that many id and state
		// pairs.
		GameShopManager.GetInstance ().goblinShopUnlockMoney = message.readInt ();
		GameShopManager.GetInstance ().blackMarketUnlockMoney = message.readInt ();

        short funCount = message.readShort();
        // A count of zero or less skips the loop. Here each state is updated with the last
        // argument false, while the single-update handler below passes true and then notifies.
        for (int i = 0; i < funCount; i++)
        {
            int eventId = message.readInt();
            sbyte state = message.readSbyte();
            FunctionStateManager.GetInstance().Update(eventId, state, -1, false);
        }
		
		// Init runs only after every pair has been applied, so it sees the full set of states.
		GameFunctionManager.GetInstance ().Init ();
	}

	
	public void ProcessExtraFunctionUpdateMessage(MessageBase message)
	{		
		
		int key = message.readInt();

		sbyte state = message.readSbyte();
		
		// The state returned by Update is passed straight to NotifyFunctionOpen.
		FunctionState newState=FunctionStateManager.GetInstance ().Update (key, state, -1, true);

        FunctionStateManager.GetInstance().NotifyFunctionOpen(newState);
	}
	
	protected void ProcessServerNotification(MessageBase message)
	{

        // Body order: alert type byte, notification code int, action byte, then one more int for
        // some codes.
        AlertHelper.AlertType alertType = (AlertHelper.AlertType)message.readByte();
        int value = message.readInt();
        // The action byte is boxed into the alert and comes back to
        // HandleServerNotificationConfirm when the button is pressed.
        byte dataObj=message.readByte();
        string content = string.Empty;
        // Codes 601, 603 and 605 carry one extra int that fills the format string. Other codes
        // read nothing more. Unknown codes leave content empty.
        switch (value)
        {
            case 600:
            case 602:
            case 604:
                content = (GameUILangDataForm.GetInstance() as GameLangDataForm).GetString(value);
                break;
            case 601:
            case 603:
            case 605:
                content = string.Format((GameUILangDataForm.GetInstance() as GameLangDataForm).GetString(value), message.readInt());
                break;
        }
        // None shows nothing, and so does any type not listed, although the action byte has
        // already been read. Text alerts take no callback, so their action byte never reaches the
        // confirm handler.
        switch (alertType)
        {
            case AlertHelper.AlertType.None:
                break;
            case AlertHelper.AlertType.Text:
                AlertHelper.ShowTextAlert(content, 2f);
                break;
            case AlertHelper.AlertType.SingleBtn:
                // For SingleBtn and TwoBtn the action byte travels with the confirm handler; the
                // TwoBtn alert passes null as its second callback.
                AlertHelper.ShowSingleBtnAlert(content, dataObj, new AlertDelegate(HandleServerNotificationConfirm));
                break;
            case AlertHelper.AlertType.TwoBtn:
                AlertHelper.ShowAlert(content, dataObj, new AlertDelegate(HandleServerNotificationConfirm), null);
                break;
        }
        
	}
    protected void HandleServerNotificationConfirm(object data)
    {
        // The value boxed at line 1205 is a byte, so this cast must stay byte. Unboxing it as
        // another type throws.
        byte dataObj = (byte)data;
        // Only action 1 restarts the game; 0 and any unlisted value do nothing.
        switch (dataObj)
        {
            case SERVER_CMD_DONOTHING:
                break;
            case SERVER_CMD_RESETGAME:
                SteinGameCore.GetInstance().RestartGame();
                break;
        }
    }
}
