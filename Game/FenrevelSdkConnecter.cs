/*
 * Implements the same SDK surface for iOS by calling native functions declared with DllImport on
 * "__Internal". Most overrides forward directly, some have empty bodies, and level tracking first
 * turns a level number into one of a few fixed tokens. Messages coming back from the native side
 * are parsed by ProcessIosMessage and raised through the base-class events.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class FenrevelSdkConnecter : SDKConnecterBase
{
    public FenrevelSdkConnecter()
    {
    }
    public override void CallSDKInit()
    {
        UnityCallSDKInit();
    }

    public override void CallSDKTerminate()
    {
        UnityCallSDKTerminate();
    }

    /// <summary>
    /// The show flag is not forwarded, because the native function takes no arguments.
    /// </summary>
    public override void CallShowSDKUI(bool show)
    {
        UnityCallShowSDKUI();
    }

    public override void CallSetSDKMenuPos(int pos)
    {
      // NOT SUPPORT IN  IOS;
    }

    public override void CallSDKQuickLogin()
    {
        UnityCallSDKQuickLogin();
    }

    /// <summary>
    /// googleValue is not forwarded; the other five values go to the native purchase call.
    /// </summary>
    public override void CallSDKBuyProduct(string productId, double amount, string serverId, string roleId, string extend, float googleValue)
    {
        UnityCallSDKBuyProduct(productId, amount, serverId, roleId, extend);
    }

    /// <summary>
    /// Only levels 2, 3, 7, 10 and 15 produce a token. Level 7 sends "LV7", while level 5 leaves
    /// the token empty and returns after logging.
    /// </summary>
    public override void CallSDKTrackLevelUpEvent(int newLevel)
    {
        Debug.Log("UnityCallSDKTrackLevelUpEvent [" + newLevel + "]");

        string token = string.Empty;

        switch(newLevel)
        {
            case 2:
                token = "LV2";
                break;
            case 3:
                token = "LV3";
                break;
            case 7:
                token = "LV7";
                break;
            case 10:
                token = "LV10";
                break;
            case 15:
                token = "LV15";
                break;
        }

        if(string.IsNullOrEmpty(token))
        {
            return;
        }

        UnityCallSDKTrackLevelUpEvent(token);
    }


    /// <summary>
    /// Sends the given token directly, without the level filter above.
    /// </summary>
    protected override void CallSDKTrackLevelUpEvent(string token)
    {
        UnityCallSDKTrackLevelUpEvent(token);
    }

    public override void CallSDKUpdateUserInfo()
    {
        //NOT SUPPORT
    }

    public override void CallSDKClearLocalNoti()
    {
        UnityCallClearLocalNotification();
    }

    /// <summary>
    /// Text ids are resolved to localized strings first. fireTime goes to the native side as a
    /// string parameter, and the notification id is not passed.
    /// </summary>
    public override void CallSDKRegistLocalNoti(LocalNotificationData notiData)
    {
    UnityCallAddLocalNotification(notiData.notiKey
        , notiData.fireTime
        , GameUILangDataForm.GetInstance().GetString(notiData.contentStrId)
        , GameUILangDataForm.GetInstance().GetString(notiData.actionStrId)
        , notiData.intervalType);
    }

    public override void CallSDKRemoveLocalNoti(string notiKey)
    {
      UnityCallRemoveLocalNotification(notiKey);
    }

    public override void CallSDKSetIconBadgeNum(int num)
    {
        UnityCallSetIconBadgeNum(num);
    }

    public override void CallSDKIncreaseIconBadgeNum()
    {
        UnityCallIncreaseIconBadgeNum();
    }

    public override void CallSDKDecreaseIconBadgeNum()
    {
        UnityCallDecreaseIconBadgeNum();
    }

    public override void CallSDKHandleEscape()
    {
        //Not SUPPORTED
    }

    #region IosPluginDeclaration
    /// <summary>
    /// "__Internal" binds these declarations to functions linked into the iOS player itself, so
    /// they resolve only where those functions are present.
    /// </summary>
    [DllImport("__Internal")]
    public static extern void UnityCallSDKInit();

    [DllImport("__Internal")]
    public static extern void UnityCallSDKTerminate();

    [DllImport("__Internal")]
    public static extern void UnityCallShowSDKUI();

    [DllImport("__Internal")]
    public static extern void UnityCallSDKQuickLogin();

    [DllImport("__Internal")]
    public static extern void UnityCallSDKBuyProduct(string productId, double amount
        , string serverId, string roleId, string extend);

    [DllImport("__Internal")]
    public static extern void UnityCallSDKTrackLevelUpEvent(string token);

    [DllImport("__Internal")]
    public static extern void UnityCallClearLocalNotification();

    [DllImport("__Internal")]
    public static extern void UnityCallAddLocalNotification(string notiKey, string fireTime
        , string content, string action, int intervalType);

    [DllImport("__Internal")]
    public static extern void UnityCallRemoveLocalNotification(string notiKey);

    [DllImport("__Internal")]
    public static extern void UnityCallSetIconBadgeNum(int num);

    [DllImport("__Internal")]
    public static extern void UnityCallIncreaseIconBadgeNum();

    [DllImport("__Internal")]
    public static extern void UnityCallDecreaseIconBadgeNum();

    #endregion IosPluginDeclaration

    #region Callback
    /// <summary>
    /// Handles the same command layouts for 100, 101 and 102 as the Android connecter. Any other
    /// command id is logged as a warning.
    /// </summary>
    private void ProcessIosMessage(string msgStr)
    {
        IosMessage msg = new IosMessage(msgStr);
        switch (msg.commandId)
        {
            case 100:
                {
                    // 1 means success. The success branch reads uid, user type, session and user
                    // name; the error branch reads a single message.
                    byte isSuccess = msg.readByte();
                    if (isSuccess == 0x1)
                    {
                        string uid = msg.readUTF();
                        int userType = msg.readInt();
                        string session = msg.readUTF();
                        string username = msg.readUTF();
                        InvokeLoginSuccessEvent(uid, (byte)userType, session, username);
                    }
                    else
                    {
                        string errMsg = msg.readUTF();
                        Debug.LogError("ProcessIosMessage [" + msg.commandId + "][" + errMsg + "]");
                        InvokeOnSDKError(errMsg);
                    }
                    break;
                }
            case 101:
                {
                    byte isSuccess = msg.readByte();
                    if (isSuccess == 0x1)
                    {
                        InvokeOnSDKBuyProductSuccess();
                    }
                    else
                    {
                        string errMsg = msg.readUTF();
                        Debug.LogError("OnSDKBuyProductError [" + msg.commandId + "][" + errMsg + "]");
                        InvokeOnSDKBuyProductError(errMsg);
                    }

                    break;
                }
            case 102:
                {
                    string uid      = msg.readUTF();
                    int userType    = msg.readInt();
                    string session  = msg.readUTF();
                    string username = msg.readUTF();

                    // userType is narrowed from int to byte, as in the login case.
                    InvokeOnSDKResetGame(uid, (byte)userType, session, username);
                    break;
                }

            default:
                Debug.LogWarning("Unprocessed IOS message [" + msg.commandId + "]");
                break;
        }
    }
    #endregion Callback
}
