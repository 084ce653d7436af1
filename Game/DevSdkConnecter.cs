/// <summary>
/// 链接sdk的默认实现
/// </summary>
public class DevSdkConnecter : SDKConnecterBase
{
    /// <summary>
    /// Opens the main menu module through the module manager, the same module that CallSDKTerminate
    /// closes and that TryLoginWithDefaultUserData sends its command to.
    /// </summary>
    public override void CallSDKInit()
    {
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.MainMenu, 1, null, null));
    }

    public override void CallSDKTerminate()
    {
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Close, SteinModuleId.MainMenu, 1, null, null));
    }

    public override void CallShowSDKUI(bool show)
    {

    }

    public override void CallSetSDKMenuPos(int pos)
    {
        
    }

    /// <summary>
    /// Chooses the login path from GateKeeper: if an account was loaded from saved data, it logs in
    /// again with the stored name and password; otherwise it leaves login to the main menu module.
    /// </summary>
    public override void CallSDKQuickLogin()
    {
        if (GateKeeper.GetInstance().HaveLastLoginAccount)
        {
            TryLoginWithLastUserData();
        }
        else
        {
            TryLoginWithDefaultUserData();
        }
    }

    /// <summary>
    /// Only logs the purchase arguments, in the form
    /// "[productId][amount][serverId][roleId][extend]"; googleValue is left out and nothing is
    /// bought.
    /// </summary>
    public override void CallSDKBuyProduct(string productId, double amount, string serverId, string roleId, string extend, float googleValue)
    {
        UnityEngine.Debug.Log(string.Format("[{0}][{1}][{2}][{3}][{4}]", productId, amount, serverId, roleId, extend));
    }

    public override void CallSDKTrackLevelUpEvent(int newLevel)
    {
        UnityEngine.Debug.Log("UnityCallSDKTrackLevelUpEvent [" + newLevel + "]" );
    }

    override protected void CallSDKTrackLevelUpEvent(string token)
    {

    }

    public override void CallSDKUpdateUserInfo()
    {
        
    }

    public override void CallSDKClearLocalNoti()
    {

    }

    public override void CallSDKRegistLocalNoti(LocalNotificationData notiData)
    {

    }

    public override void CallSDKRemoveLocalNoti(string notiKey)
    {

    }

    public override void CallSDKSetIconBadgeNum(int num)
    {

    }

    public override void CallSDKIncreaseIconBadgeNum()
    {

    }

    public override void CallSDKDecreaseIconBadgeNum()
    {

    }

	public override void CallSDKHandleEscape()
	{

	}

    protected void TryLoginWithLastUserData()
    {
        // CurUserData reads from saved data on first access, so this uses the name and password
        // loaded from PlayerPrefs.
        GateKeeper.GetInstance().Login(GateKeeper.GetInstance().CurUserData.userName, GateKeeper.GetInstance().CurUserData.password);
    }

    protected void TryLoginWithDefaultUserData()
    {
        // Sends a custom command to the main menu module instead of calling GateKeeper directly.
        SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.MainMenu, 1, null));
    }
}
