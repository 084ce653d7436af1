/*
 * Defines the abstract contract that each platform connecter implements, plus the events the game
 * subscribes to for SDK results. Subclasses raise these events only through the protected Invoke
 * methods, because C# events can only be invoked from inside the declaring class. As a
 * MonoBehaviour, a connecter is added as a component rather than created with new.
 */
using UnityEngine;

/// <summary>
/// Also used for the reset event, where token carries the session string read from the message.
/// </summary>
public delegate void SDKLoginSuccessDele(string uid, byte userType, string token, string username);
public delegate void SDKErrorDele(string errorMsg);

public abstract class SDKConnecterBase : MonoBehaviour
{
    public abstract void CallSDKInit();

    public abstract void CallSDKTerminate();

    public abstract void CallShowSDKUI(bool show);

    public abstract void CallSetSDKMenuPos(int pos);

    public abstract void CallSDKQuickLogin();

    public abstract void CallSDKBuyProduct(string productId, double amount, string serverId
                    , string roleId, string extend, float googleValue);

    public abstract void CallSDKTrackLevelUpEvent(int newLevel);

    public abstract void CallSDKUpdateUserInfo();

    /// <summary>
    /// Protected counterpart to the int overload; it sends a prepared tracking token.
    /// </summary>
    protected abstract void CallSDKTrackLevelUpEvent(string token);

    public abstract void CallSDKRegistLocalNoti(LocalNotificationData notiData);

    public abstract void CallSDKRemoveLocalNoti(string notiKey);

    public abstract void CallSDKClearLocalNoti();

    public abstract void CallSDKSetIconBadgeNum(int num);

    public abstract void CallSDKIncreaseIconBadgeNum();

    public abstract void CallSDKDecreaseIconBadgeNum();

    public abstract void CallSDKHandleEscape();

    protected SDKConnecterBase()
    {
    }

    #region SDK Event

    public event SDKLoginSuccessDele OnSDKLoginSuccess;

    public event SDKErrorDele OnSDKLoginError;

    public event SteinSimpleDele OnSDKBuyProductSuccess;

    public event SDKErrorDele OnSDKBuyProductError;

    public event SDKLoginSuccessDele OnSDKResetGame;
    #endregion SDK Event

    #region Protected Methods

    /// <summary>
    /// Each Invoke method checks for subscribers first, because invoking an event with no handlers
    /// throws NullReferenceException.
    /// </summary>
    protected void InvokeLoginSuccessEvent(string uid, byte userType, string token, string username)
    {
        if (OnSDKLoginSuccess != null)
        {
            OnSDKLoginSuccess(uid, userType, token , username);

        }
    }

    /// <summary>
    /// Despite its general name, this raises OnSDKLoginError.
    /// </summary>
    protected void InvokeOnSDKError(string errorMsg)
    {
        if (OnSDKLoginError != null)
        {
            OnSDKLoginError(errorMsg);
        }
    }

    protected void InvokeOnSDKBuyProductSuccess()
    {
        if (OnSDKBuyProductSuccess != null)
        {
            OnSDKBuyProductSuccess();
        }
    }

    protected void InvokeOnSDKBuyProductError(string errorMsg)
    {
        if (OnSDKBuyProductError != null)
        {
            OnSDKBuyProductError(errorMsg);
        }
    }

    protected void InvokeOnSDKResetGame(string uid, byte userType,  string token, string username )
    {
        if (OnSDKResetGame != null)
        {
            OnSDKResetGame(uid, userType, token, username);
        }
    }
    #endregion Protected Methods
}
