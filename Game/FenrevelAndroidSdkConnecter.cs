/*
 * Bridges game calls to an Android Java singleton and turns platform messages back into game
 * events and OBB download alerts. Every outgoing call loads the Java class by name, gets its
 * instance through the static GetInstance method and invokes a method on it. Some calls do this
 * inline and others go through UnityCallAndroid, and both wrappers are disposed when the call
 * ends. Incoming message strings are parsed by ProcessIosMessage, which reads fields in a fixed
 * order for each command id and raises either the base-class events or the OBB events declared
 * here. Failure and pause alerts offer one button that restarts or resumes the download through
 * the same bridge, and one that quits the application.
 */
using UnityEngine;

public class FenrevelAndroidSdkConnecter : SDKConnecterBase
{

    #region OBB Events
    /// <summary>
    /// Raised when ProcessIosMessage gets download state 2 or 3.
    /// </summary>
    public event SteinSimpleDele OnObbDownloadStart;
    /// <summary>
    /// Receives the downloaded fraction computed from command 111.
    /// </summary>
    public event SteinFloatDele OnObbDownloadProgress;
    /// <summary>
    /// Raised when ProcessIosMessage gets download state 5.
    /// </summary>
    public event SteinSimpleDele OnObbReady;
    #endregion

    public FenrevelAndroidSdkConnecter()
    {
    }

    public override void CallSDKInit()
    {
        UnityCallAndroid("UnityCallSDKInit");
    }

    public override void CallSDKTerminate()
    {
        UnityCallAndroid("UnityCallSDKTerminate");
    }

    public override void CallShowSDKUI(bool show)
    {
        // Uses the same class lookup and GetInstance pattern as UnityCallAndroid, written out here
        // with a single bool argument.
        using (AndroidJavaClass __androidInterface = new AndroidJavaClass("com.stein.sdkConnecter.SteinAndroidInterface"))
        {
            using (AndroidJavaObject __instance = __androidInterface.CallStatic<AndroidJavaObject>("GetInstance"))
            {
                __instance.Call("UnityCallShowSDKUI", show);
            }
        }
    }

    public override void CallSetSDKMenuPos(int pos)
    {
        using (AndroidJavaClass __androidInterface = new AndroidJavaClass("com.stein.sdkConnecter.SteinAndroidInterface"))
        {
            using (AndroidJavaObject __instance = __androidInterface.CallStatic<AndroidJavaObject>("GetInstance"))
            {
                __instance.Call("UnityCallSetSDKMenuPos", pos);
            }
        }
    }

    public override void CallSDKQuickLogin()
    {
        UnityCallAndroid("UnityCallSDKQuickLogin");
    }

    /// <summary>
    /// Only productId, googleValue and extend reach the Java side, in that order. The amount,
    /// serverId and roleId arguments are accepted but not passed.
    /// </summary>
    public override void CallSDKBuyProduct(string productId, double amount, string serverId, string roleId, string extend, float googleValue)
    {
        using (AndroidJavaClass __androidInterface = new AndroidJavaClass("com.stein.sdkConnecter.SteinAndroidInterface"))
        {
            using (AndroidJavaObject __instance = __androidInterface.CallStatic<AndroidJavaObject>("GetInstance"))
            {
                __instance.Call("UnityCallSDKBuyProduct", productId, googleValue, extend);
            }
        }
    }

    /// <summary>
    /// Level numbers are not tracked on this platform. The token overload below reaches the Java
    /// side through UnityCallSDKTrackEvent.
    /// </summary>
    public override void CallSDKTrackLevelUpEvent(int newLevel)
    {
    }

    protected override void CallSDKTrackLevelUpEvent(string token)
    {
        using (AndroidJavaClass __androidInterface = new AndroidJavaClass("com.stein.sdkConnecter.SteinAndroidInterface"))
        {
            using (AndroidJavaObject __instance = __androidInterface.CallStatic<AndroidJavaObject>("GetInstance"))
            {
                __instance.Call("UnityCallSDKTrackEvent", token);
            }
        }
    }

    /// <summary>
    /// Reads server data from GateKeeper's current user and the role name and id from
    /// GameRolePlayer. All five values are passed as strings in this order: server id, server name,
    /// server type, role name, role id.
    /// </summary>
    public override void CallSDKUpdateUserInfo()
    {
        UserData userData = GateKeeper.GetInstance().CurUserData;

        using (AndroidJavaClass __androidInterface = new AndroidJavaClass("com.stein.sdkConnecter.SteinAndroidInterface"))
        {
            using (AndroidJavaObject __instance = __androidInterface.CallStatic<AndroidJavaObject>("GetInstance"))
            {
                __instance.Call("UnityCallUpdateUserInfo", userData.serverId.ToString()
                    , userData.serverName, userData.ServerTypeString, GameRolePlayer.GetInstance().roleName
                    , GameRolePlayer.GetInstance().RoleId.ToString());
            }
        }
    }

    public override void CallSDKClearLocalNoti()
    {
        UnityCallAndroid("UnityCallSDKClearLocalNoti");
    }

    /// <summary>
    /// Content and action text ids are resolved to localized strings before sending, so the Java
    /// side gets text rather than ids. The Java method called here is named CallSDKRegistLocalNoti
    /// and does not use the UnityCall prefix.
    /// </summary>
    public override void CallSDKRegistLocalNoti(LocalNotificationData notiData)
    {
        using (AndroidJavaClass __androidInterface = new AndroidJavaClass("com.stein.sdkConnecter.SteinAndroidInterface"))
        {
            using (AndroidJavaObject __instance = __androidInterface.CallStatic<AndroidJavaObject>("GetInstance"))
            {
                __instance.Call("CallSDKRegistLocalNoti", notiData.id, notiData.notiKey
                    , notiData.fireTime
                    , GameUILangDataForm.GetInstance().GetString(notiData.contentStrId)
                    , GameUILangDataForm.GetInstance().GetString(notiData.actionStrId)
                    , notiData.intervalType);
            }
        }
    }

    public override void CallSDKRemoveLocalNoti(string notiKey)
    {
        //NOT SUPPORT for ANDROID
    }

    public override void CallSDKSetIconBadgeNum(int num)
    {
        //NOT SUPPORT for ANDROID
    }

    public override void CallSDKIncreaseIconBadgeNum()
    {
        UnityCallAndroid("UnityCallSDKIncreaseIconBadgeNum");
    }

    public override void CallSDKDecreaseIconBadgeNum()
    {
        UnityCallAndroid("UnityCallSDKDecreaseIconBadgeNum");
    }

    public override void CallSDKHandleEscape()
    {
        UnityCallAndroid("UnityCallSDKHandleEscape");
    }

    /// <summary>
    /// Shared helper for calls whose arguments fit a params array; with no extra arguments, an
    /// empty array is passed. Each call looks up the Java class and its singleton again and
    /// disposes both wrappers afterwards.
    /// </summary>
    protected static void UnityCallAndroid(string methodName, params object[] args)
    {
        using (AndroidJavaClass __androidInterface = new AndroidJavaClass("com.stein.sdkConnecter.SteinAndroidInterface"))
        {
            using (AndroidJavaObject __instance = __androidInterface.CallStatic<AndroidJavaObject>("GetInstance"))
            {
                __instance.Call(methodName, args);
            }
        }
    }

    #region Callback

    /// <summary>
    /// Builds an IosMessage from the string and dispatches on its command id. For each command, the
    /// fields are read one after another in the order shown.
    /// </summary>
    private void ProcessIosMessage(string msgStr)
    {
        IosMessage msg = new IosMessage(msgStr);
        switch (msg.commandId)
        {
            // Login result. A first byte of 1 means success, followed by uid, user type, session
            // and user name. Any other byte means an error string follows.
            case 100:
                {
                    byte isSuccess = msg.readByte();
                    if (isSuccess == 0x1)
                    {
                        string uid = msg.readUTF();
                        int userType = msg.readInt();
                        string session = msg.readUTF();
                        string username = msg.readUTF();
                        // userType is read as an int and narrowed to byte, so in an unchecked
                        // context 257 becomes 1.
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
            // Purchase result. Byte 1 raises the success event with no payload; otherwise an error
            // string follows.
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
            // A reset request carries the same four fields as a successful login, with no leading
            // status byte.
            case 102:
                {
                    string uid = msg.readUTF();
                    int userType = msg.readInt();
                    string session = msg.readUTF();
                    string username = msg.readUTF();

                    InvokeOnSDKResetGame(uid, (byte)userType, session, username);
                    break;
                }
            //OBB PATCH
            case 110:
                {
                    // States 1 and 4 are ignored and 2 and 3 raise the start event. Error states
                    // show a Retry/Quit alert, pause states show a Continue/Quit alert, and 5
                    // raises the ready event. Any state not listed passes through with no action.
                    int state = msg.readInt();
                    switch (state)
                    {
                        case 1: //UNINITIALIZED
                            break;
                        case 2: //QUEUED_START_DOWNLOAD
                        case 3: //SATRT_DOWNLOADING
                            if (OnObbDownloadStart != null)
                            {
                                OnObbDownloadStart();
                            }
                            break;
                        case 4: //DOWNLOADING
                            break;
                        case 18: //NO_SPACE
                        case 19: //WIFI_NEEDED
                        case 16: //STORAGE_NOT_FOUND
                        case 15: //DOWNLOAD_ERROR
                            ShowFailedAlert(GetAlertFromState(state));
                            break;
                        case 8: //PAUSED_NETWORK
                        case 9: //PAUSED_CELLULAR
                        case 12: //WIFI_DISABLED
                        case 14: //USER
                            ShowPauseAlert(GetAlertFromState(state));
                            break;
                        case 5: //FINISHED
                            if (OnObbReady != null)
                                OnObbReady();
                            return;
                    }
                }
                break;

            case 111:
                {
                    // The progress fields are read only when a listener is attached.
                    if (OnObbDownloadProgress != null)
                    {
                        long prog = msg.readLong();
                        long total = msg.readLong();
                        float unzipPrg = msg.readFloat();
                        // Both longs are cast to float before dividing, so 250 of 1000 gives 0.25.
                        // A total of 0 gives Infinity or NaN in float division rather than an
                        // exception.
                        OnObbDownloadProgress((float)prog / (float)total);
                    }
                }
                break;

            case 112:
                {
                    // Shows a single Quit button whose handler ends the application.
                    AlertHelper.ShowSingleBtnAlert(GameUILangDataForm.GetInstance().GetString(51010)
                        , null, OnObbDownloadFailed, "Quit");
                }
                break;
                

            default:
                Debug.LogWarning("Unprocessed Platform message [" + msg.commandId + "]");
                break;
        }
    }

    /// <summary>
    /// Called from UNITY
    /// Starts OBB downloader call
    /// </summary>
    public void UnityCallStartObbDownload()
    {
        UnityCallAndroid("UnityCallStartObbDownload");
    }

    /// <summary>
    /// Called from UNITY
    /// Continues OBB download call
    /// </summary>
    public void UnityCallContinueObbDownload()
    {
        UnityCallAndroid("UnityCallContinueObbDownload");
    }

    /// <summary>
    /// Retry restarts the download through UnityCallStartObbDownload; Quit exits the application.
    /// </summary>
    private void ShowFailedAlert(string alert)
    {
        AlertHelper.ShowAlert(alert, null, OnObbDownloadRetry, OnObbDownloadFailed, "Retry", "Quit");
    }
    /// <summary>
    /// Continue resumes the download through UnityCallContinueObbDownload; Quit exits the
    /// application.
    /// </summary>
    private void ShowPauseAlert(string alert)
    {
        AlertHelper.ShowAlert(alert, null, OnObbDownloadContinue, OnObbDownloadFailed, "Continue", "Quit");
    }

    private void OnObbDownloadFailed(object data)
    {
        Application.Quit();
    }

    private void OnObbDownloadRetry(object data)
    {
        //called from Retry button
        UnityCallStartObbDownload();
    }

    private void OnObbDownloadContinue(object data)
    {
        //called from Continue button
        UnityCallContinueObbDownload();
    }

    /// <summary>
    /// Maps a download state to a text id and returns the localized string. For example, state 19
    /// looks up 51000, and states with no mapping look up -1.
    /// </summary>
    private string GetAlertFromState(int obbState)
    {
        int langId = -1;
        switch(obbState)
        {
            case 18: //no space, impossible, alert
                langId = 51004;
                break;
            case 19: //wifi needed, start error notifier and retry button
                langId = 51000;
                break;
            case 16: //storage not found, impossible, failed
                langId = 51002;
                break;
            case 15: //downlaod error, show error and retry button
                langId = 51001;
                break;
            case 9:
                langId = 51005;
                break;
            case 8:
                langId = 51006;
                break;
            case 12:
                langId = 51007;
                break;
            case 14:
                langId = 51008;
                break;
            default:
                langId = -1;
                break;
        }

        return GameUILangDataForm.GetInstance().GetString(langId);
    }

    #endregion Callback
}
