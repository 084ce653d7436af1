/*
 * Holds the one active SDK connecter as a component on the GameObject recorded in Awake.
 * SetConnecter chooses the implementation by operator type and adds it to that object, so Awake
 * must run first. The static helpers return without doing anything while no connecter is set.
 */
using UnityEngine;

public class SDKConnecterRoot : MonoBehaviour
{
    protected static GameObject _instance = null;
    protected static SDKConnecterBase _connecter;

    public static SDKConnecterBase Connecter
    {
        get { return _connecter; }
    }

    /// <summary>
    /// Any operator type other than the three listed leaves the current connecter unchanged.
    /// </summary>
    public static void SetConnecter(GameOperatorType sdkType)
    {
        switch(sdkType)
        {
            case GameOperatorType.FENREVEL:
                _connecter = SteinGeneralUtils.EnsureComponent<FenrevelSdkConnecter>(_instance);
                break;
            case GameOperatorType.FENREVELAndroid:
                _connecter = SteinGeneralUtils.EnsureComponent<FenrevelAndroidSdkConnecter>(_instance);
                break;
            case GameOperatorType.DEV:
                _connecter = SteinGeneralUtils.EnsureComponent<DevSdkConnecter>(_instance);
                break;
        }
    }

    public void Awake()
    {
        _instance = gameObject;
    }

    /// <summary>
    /// Clears all scheduled notifications, registers every entry from the notification table again,
    /// and then sets the badge count to 0.
    /// </summary>
    public static void UpdateLocalNotification()
    {
        if(_connecter == null)
        {
            return;
        }

        _connecter.CallSDKClearLocalNoti();

        System.Collections.Generic.ICollection<LocalNotificationData> notiDataArr = LocalNotificationDataForm.GetInstance().GetAll();

        foreach (LocalNotificationData notiData in notiDataArr)
        {
          _connecter.CallSDKRegistLocalNoti(notiData);
        }

        _connecter.CallSDKSetIconBadgeNum(0);
    }

    public static void HandleEscape()
    {
        if(_connecter == null)
        {
            return;
        }

        _connecter.CallSDKHandleEscape();
    }
}
