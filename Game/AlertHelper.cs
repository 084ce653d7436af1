/*
 * Turns alert requests into commands for the Alert UI module. Each Show method wraps text,
 * payload, button names and callbacks in an AlertData and sends an Open UIControlCommand for one
 * UIID_Alert view, and each Close method sends the matching Close command. Integer overloads look
 * the text up in GameUILangDataForm and pass it to the string overloads. The network handlers map
 * connection events onto the loading view and a reconnect prompt. The Check methods test money,
 * VIP and level requirements, and when one is not met they show a prompt and return false.
 */
using System.Text;

public static class AlertHelper
{
    public enum AlertType
    {
        None = 0,
        Text = 1,
        SingleBtn = 2,
        TwoBtn = 3,
    }

    /// <summary>
    /// Set by ShowLoadingAlert and cleared only by CloseLoadingAlert, so repeated BeginWaiting
    /// events open the loading view once. It records calls made through this class, not the view's
    /// own state.
    /// </summary>
    private static bool loadingAlertOpen = false;

    /// <summary>
    /// Negative ids are ignored before any lookup. An id whose text comes back null or empty is
    /// then dropped by the string overload, so nothing opens.
    /// </summary>
    public static void ShowAlert(int alertId, object data = null, AlertDelegate okHandler = null, AlertDelegate cancelHandler = null, string okName = null, string cancelName = null, AlertDelegate maskHandler = null)
    {
        if (alertId < 0)
        {
            return;
        }
        string alert = GameUILangDataForm.GetInstance().GetString(alertId);
        ShowAlert(alert, data, okHandler, cancelHandler, okName, cancelName, maskHandler);
    }

    public static void ShowAlert(string alert, object data = null, AlertDelegate okHandler = null, AlertDelegate cancelHandler = null, string okName = null, string cancelName = null, AlertDelegate maskHandler = null)
    {
        if (string.IsNullOrEmpty(alert))
        {
            return;
        }

        AlertData alertData = new AlertData();
        alertData.AlertContent = alert;
        alertData.Data = data;
        alertData.BtnName_Ok = okName;
        alertData.BtnName_Cancel = cancelName;
        alertData.OnOkHandler = okHandler;
        alertData.OnCancelHandler = cancelHandler;
        alertData.OnMaskHandler = maskHandler == null ? cancelHandler : maskHandler;//默认点外面是取消

        // The AlertData becomes the open parameter of NeedResponseAlertUI.OnOpen, which copies the
        // handlers into the view; a null button name falls back to that view's default label.
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Alert, (int)AlertModule.UIID_Alert.NeedResponseAlert, alertData));
    }

    public static void ShowSingleBtnAlert(int alertId, object data = null, AlertDelegate okHandler = null, string okName = null)
    {
        if (alertId < 0)
        {
            return;
        }
        string alert = GameUILangDataForm.GetInstance().GetString(alertId);
        ShowSingleBtnAlert(alert, data, okHandler, okName);
    }

    /// <summary>
    /// Single-button variant: no cancel or mask handler is set, and the data goes to
    /// NeedResponseSingleAlertUI, where OK is the only response.
    /// </summary>
    public static void ShowSingleBtnAlert(string alert, object data = null, AlertDelegate okHandler = null, string okName = null)
    {
        if (string.IsNullOrEmpty(alert))
        {
            return;
        }

        AlertData alertData = new AlertData();
        alertData.AlertContent = alert;
        alertData.Data = data;
        alertData.BtnName_Ok = okName;
        alertData.OnOkHandler = okHandler;
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Alert, (int)AlertModule.UIID_Alert.NeedResponseAlertSingle, alertData));
    }

    public static void ShowTextAlert(int textId, float lastTime = 2.0f)
    {
        if (textId < 0)
        {
            return;
        }

        string alert = GameUILangDataForm.GetInstance().GetString(textId);
        ShowTextAlert(alert, lastTime);
    }

    /// <summary>
    /// Sends the text as given, with lastTime as the length of the TextAlertUI timer (2 by
    /// default).
    /// </summary>
    public static void ShowTextAlert(string alert, float lastTime = 2.0f)
    {
        AlertData alertData = new AlertData();
        alertData.AlertContent = alert;
        alertData.lastTime = lastTime;

        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Alert, (int)AlertModule.UIID_Alert.TextAlert, alertData));
    }

    /// <summary>
    /// Only lastTime is set; HackAlertUI reads nothing else and closes itself when that timer ends.
    /// </summary>
    public static void ShowHackAlert(float lastTime = 2.0f)
    {
        AlertData alertData = new AlertData();
        alertData.lastTime = lastTime;

        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Alert, (int)AlertModule.UIID_Alert.HackFixAlert, alertData));
    }

    public static void ShowLoadingAlert(float lastTime = 2.0f)
    {
        if (loadingAlertOpen)
        {
            return;
        }
        loadingAlertOpen = true;

        AlertData alertData = new AlertData();
        alertData.lastTime = lastTime;

        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.Alert, (int)AlertModule.UIID_Alert.LoadingAlert, alertData));
    }


    public static void CloseLoadingAlert()
    {
        loadingAlertOpen = false;
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Close, SteinModuleId.Alert, (int)AlertModule.UIID_Alert.LoadingAlert, null));
    }


    /// <summary>
    /// Socket events: BeginWaiting shows the loading view with lastTime 5 and EndWaiting closes it.
    /// SendError replaces the loading view with the reconnect prompt, and MissConnection reconnects
    /// at once with no prompt. TcpInitError, received messages and any other event do nothing.
    /// </summary>
    public static void HandleNetworkEvent(NetworkEventType eventType, string msg)
    {
        switch (eventType)
        {
            case NetworkEventType.BeginWaiting:
                {
                    ShowLoadingAlert(5.0f);
                    break;
                }
            case NetworkEventType.EndWaiting:
                {
                    CloseLoadingAlert();
                    break;
                }
            case NetworkEventType.TcpInitError:
                {
                    break;
                }
            case NetworkEventType.SendError:
                {
                    CloseLoadingAlert();
                    ShowReconnectAlert();
                    break;
                }
            case NetworkEventType.Network_ReceiveMessage:
                {
                    break;
                }
            case NetworkEventType.MissConnection:
                {
                    GateKeeper.GetInstance().ReConnect();
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// HTTP counterpart with the same loading handling. On SendError the single-button prompt uses
    /// the same texts, but its OK callback resends the failed request through the WWW network
    /// instead of reconnecting through GateKeeper.
    /// </summary>
    public static void HandleHttpNetworkEvent(NetworkEventType eventType, string msg)
    {
        switch (eventType)
        {
            case NetworkEventType.BeginWaiting:
                {
                    ShowLoadingAlert(5.0f);
                    break;
                }
            case NetworkEventType.EndWaiting:
                {
                    CloseLoadingAlert();
                    break;
                }
            case NetworkEventType.SendError:
                {
                    CloseLoadingAlert();
                    ShowSingleBtnAlert(GameUILangDataForm.GetInstance().GetString(31004), null, OnHttpReconnect, GameUILangDataForm.GetInstance().GetString(31005));
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    private static void OnHttpReconnect(object data)
    {
        NetworkManager.GetInstance().GetNetwork(NetworkConfig.MessageType.WWWMessage).ResendErrorMessage();
    }

    /// <summary>
    /// OK calls OnReconnect, which ignores its data and asks GateKeeper to reconnect.
    /// </summary>
    public static void ShowReconnectAlert()
    {
        ShowSingleBtnAlert(GameUILangDataForm.GetInstance().GetString(31004), null, OnReconnect, GameUILangDataForm.GetInstance().GetString(31005));
    }

    private static void OnReconnect(object data)
    {
        GateKeeper.GetInstance().ReConnect();
    }

    /// <summary>
    /// Targets the NeedResponseAlertSingle UI id, so it closes whichever single-button alert is
    /// open, including the HTTP resend prompt.
    /// </summary>
    public static void CloseReconnectAlert()
    {
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Close, SteinModuleId.Alert, (int)AlertModule.UIID_Alert.NeedResponseAlertSingle, null));
    }


    /// <summary>
    /// 检查货币数量，如果人民币不足，则提示充值
    /// </summary>
    /// <param name="value">
    /// 检查数量
    /// </param>
    public static bool CheckMoney(MoneyType type, int value)
    {
        //此处判断人民币铜钱
        if (GameRolePlayer.GetInstance().moneyManager.HaveEnoughMoney(type, value))
        {
            return true;
        }
        // Reached only when the player lacks value of type. Coin and gold shortages show a
        // two-button prompt whose OK opens the coin purchase or recharge UI. Arena and expedition
        // shortages show a short text alert, and other types are only logged. Every shortage path
        // returns false.
        switch (type)
        {
            //代金券
            case MoneyType.Coin:
                AlertHelper.ShowAlert(ManualLangCommon.GetString(204), null, SteinPlayerCommon.OnShowBoughtCoinUI);
                break;

            //人民币
            case MoneyType.Gold:
                AlertHelper.ShowAlert(ManualLangCommon.GetString(203), null, SteinPlayerCommon.OnShowRechargeUI, null, ManualLangCommon.GetString(206));
                break;
            //竞技场次数
            case MoneyType.Arena:
                AlertHelper.ShowTextAlert(ManualLangCommon.GetString(2903));
                break;
            //远征次数
            case MoneyType.Expedition:
                AlertHelper.ShowTextAlert(ManualLangCommon.GetString(2904));
                break;
            default:
                {
                    UnityEngine.Debug.Log("CheckMoney UnHandled type [" + type + "]");
                    break;
                }
        }
        return false;
    }

    /// <summary>
    /// data must be a boxed byte, because unboxing any other type throws. Every type falls to the
    /// default branch, which only logs.
    /// </summary>
    private static void HandleNotEnoughMoneyOK(object data)
    {
        MoneyType type = (MoneyType)((byte)data);
        switch (type)
        {
            default:
                {
                    UnityEngine.Debug.Log("HandleNotEnoughMoneyOK UnHandled type [" + (MoneyType)((byte)data) + "]");
                    break;
                }
        }
    }

    /// <summary>
    /// Returns true when the function is unlocked. Otherwise it passes the level from
    /// GetVipLevel_OkState as the single format argument of message 3414 and shows a prompt whose
    /// OK opens the VIP module. Example: if that call returns 5, the message is formatted with 5.
    /// </summary>
    public static bool CheckVip(int functionId)
    {
        if (FunctionStateManager.GetInstance().IsUnLockUse(functionId))
        {
            return true;
        }

        sbyte vipChanged = FunctionStateManager.GetInstance().GetVipLevel_OkState(functionId, 2);

        string lang = string.Format(GameUILangDataForm.GetInstance().GetString(3414), vipChanged);
        // No cancel handler is given, so the mask handler is null as well, and dismissing the
        // prompt only closes it.
        AlertHelper.ShowAlert(lang, null, HandleNotEnoughVipAlertOK, null, ManualLangCommon.GetString(207), null);
        return false;
    }

    /// <summary>
    ///  提示会跳转到VIP等级界面
    /// </summary>
    private static void HandleNotEnoughVipAlertOK(object data)
    {
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.VIP));
        UIFuncAudioManager.GetInstance().Play(1002);
    }

    public static void ShowAlert_UpVipLevel(string alert)
    {
        ShowAlert(alert, null, HandleNotEnoughVipAlertOK, null, ManualLangCommon.GetString(207));
    }

    /// <summary>
    /// Looks the text up in ManualLangCommon rather than GameUILangDataForm and has no negative-id
    /// check; an empty result is still dropped by ShowAlert.
    /// </summary>
    public static void ShowAlert_UpVipLevel(int wordId)
    {
        string alert = ManualLangCommon.GetString(wordId);
        ShowAlert(alert, null, HandleNotEnoughVipAlertOK, null, ManualLangCommon.GetString(207));
    }

    /// <summary>
    /// An unknown function id returns false without a prompt. Shop and Level functions compare the
    /// player's level with the unlock level and differ only in the message used, VIP functions
    /// defer to CheckVip, and any other type passes.
    /// </summary>
    public static bool CheckLevel_UnLockFunction(int functionId)
    {
        FunctionState functionState = FunctionStateManager.GetInstance().Find(functionId);
        if (functionState == null)
        {
            return false;
        }
        bool flag = true;
        switch ((int)functionState.type)
        {
            case (int)FunctionState.FunctionType.Shop:
                {
                    // Example: unlock level 20 and player level 15 give a text alert formatted
                    // with 20 and a false result; level 20 or above passes.
                    int level = FunctionStateManager.GetInstance().GetUnLockLevel(functionId);
                    if (GameRolePlayer.GetInstance().level < level)
                    {
                        //提示玩家功能解锁等级要求
                        string lang = string.Format(ManualLangCommon.GetString(228), level);//等级不足
                        AlertHelper.ShowTextAlert(lang);
                        flag = false;
                    }
                    break;
                }
            case (int)FunctionState.FunctionType.Level:
                {
                    int level = FunctionStateManager.GetInstance().GetUnLockLevel(functionId);
                    if (GameRolePlayer.GetInstance().level < level)
                    {
                        //提示玩家功能解锁等级要求
                        string lang = string.Format(ManualLangCommon.GetString(215), level);//等级不足
                        AlertHelper.ShowTextAlert(lang);
                        flag = false;
                    }
                    break;
                }
            case (int)FunctionState.FunctionType.VIP:
                {
                    // The VIP branch checks the function id passed in.
                    flag = AlertHelper.CheckVip(functionId);
                    break;
                }
        }
        return flag;
    }
}
