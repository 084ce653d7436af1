/*
 * Drives the login screen from start-up to entering the game. OnOpen hides every panel, shows the
 * loading overlay and subscribes to GateKeeper's login, server list and account events.
 * OnGameReady starts auto login, a successful login requests the server list, and the list handler
 * picks the user's last server and reveals the main menu. Entering the game checks the server
 * state, may fetch an OBB through the Android SDK connecter, then requests the version list. That
 * list leads to a resource update, a package update prompt or the TCP login. userData is
 * GateKeeper's current user, and server selection writes into it.
 */
using System.Linq;
using System.Text;
using UnityEngine;
using static UserData;

public class MainMenuUINew : AStein2DUIBase
{
    /// <summary>
    /// Seconds that must pass between accepted OnEnterGame calls.
    /// </summary>
    private const float ENTER_GAME_CD = 0.5f;
    private float _lastEnterGameTime;

    //@SDD_2DUI
    private GameObject _progressBarRoot;
    private GameObject _loadingAlertRoot;
    private UILabel _loadingTextLable;
    private UILabel _loadingMarkTextLable;
    private UIProgressBar _progressBar;

    private GameObject _mainUIRoot;
    private UILabel _serverName;

    private GameObject _serverListRoot;
    private SUIFactoryContainer _serverlistoContainer;

    /// <summary>
    /// The latest list from GateKeeper. ShowServerList hands it to the container each time the list
    /// opens.
    /// </summary>
    private ServerData[] _serverList;
    /// <summary>
    /// Open state used by ToggleServerList. ShowServerList and HideServerList do not change it.
    /// </summary>
    private bool _showServerList;

    private GameObject _accountRoot;

    private UIInput unInput;
    private UIInput pwInput;

    /// <summary>
    /// The server id the user had when the list arrived. It stays zero until a listed server
    /// matches, and Login compares it with the chosen server.
    /// </summary>
    private int oldServerId = 0;

    override public void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
            {
                SUILableWidget lableWidget = widget as SUILableWidget;
                switch (lableWidget.name)
                {
                    case "loading_lable":
                    {
                        _loadingTextLable = lableWidget.lable;
                    }
                    break;
                    case "lable_server":
                    {
                        _serverName = lableWidget.lable;
                    }
                    break;
                    case "loading_tip":
                    {
                        _loadingMarkTextLable = lableWidget.lable;
                    }
                    break;
                    default: break;
                }
            }
            break;
            case DynamicUIControlData.WidgetType.TextInput:
            {
                SUIInputWidget textWidget = widget as SUIInputWidget;
                switch (textWidget.textInput.name)
                {
                    case "inputfield_username":
                        {
                            unInput = textWidget.textInput;
                        }
                        break;
                    case "inputfield_password":
                        {
                            pwInput = textWidget.textInput;
                        }
                        break;
                    default: break;
                }
            }
            break;
            case DynamicUIControlData.WidgetType.Sprite:
            {
                SUISpriteWidget spriteWidget = widget as SUISpriteWidget;
                switch (spriteWidget.name)
                {
                    case "main_menu":
                    {
                        _mainUIRoot = spriteWidget.gameObject;
                    }
                    break;
                    case "server_list":
                    {
                        _serverListRoot = spriteWidget.gameObject;
                    }
                    break;
                    case "account":
                    {
                        _accountRoot = spriteWidget.gameObject;
                    }
                    break;
                    case "update_progress_root":
                    {
                        _progressBarRoot = spriteWidget.gameObject;
                    }
                    break;
                    case "alert_loading":
                    {
                        _loadingAlertRoot = spriteWidget.gameObject;
                    }
                    break;
                    default: break;
                }
            }
            break;
            case DynamicUIControlData.WidgetType.Container:
            {
                SUIContainerWidget containerWidget = widget as SUIContainerWidget;
                _serverlistoContainer = containerWidget.container;
                // Server rows use the ListItem_Server prefab, and taps on them reach
                // HandleOnItemEvent.
                SetPrefab<ListItem_Server>(_serverlistoContainer, "listitem_server", Module);
                _serverlistoContainer.OnItemEvent += HandleOnItemEvent;
            }
            break;
            case DynamicUIControlData.WidgetType.ProgressBar:
            {
                SUIProgressBarWidget progressWidget = widget as SUIProgressBarWidget;
                _progressBar = progressWidget.progressbar;
            }
            break;
            default: break;
        }
    }

    private MainMenuModule Module
    {
        get { return _module as MainMenuModule; }
    }

    #region implmeneted from StedinUIBase
    public override float Thickness
    {
        get { return 10; }
    }

    public override SteinUILayer ownerLayer
    {
        get { return SteinUILayer.Main; }
    }

    protected override int OpenSound
    {
        get { return -1; }
    }

    protected override int CloseSound
    {
        get { return -1; }
    }
    protected override void ManualAssembleUI()
    {
    }

    protected override void InitUI()
    {

    }

    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        // Every panel starts hidden behind the loading overlay until the login chain calls
        // ShowMainUI.
        HideMainUI();
        HideServerList();
        HideAccountUI();
        HideProgressUI();
        ShowLoading();
        _loadingMarkTextLable.text = string.Empty;
        // OnClose removes each of these three subscriptions, so every open must be paired with a
        // close.
        GateKeeper.GetInstance().OnHttpLoginResult += HandleOnHttpLoginResult;
        GateKeeper.GetInstance().OnReceiveServerList += HandleServerListUpdate;
        GateKeeper.GetInstance().OnAccountCreated += HandleOnAccountCreated;
        SimpleBgmManager.GetInstance().CrossFade(2);
    }

    public override void OnClose(object param)
    {
        base.OnClose(param);
        GateKeeper.GetInstance().OnHttpLoginResult -= HandleOnHttpLoginResult;
        GateKeeper.GetInstance().OnReceiveServerList -= HandleServerListUpdate;
        GateKeeper.GetInstance().OnAccountCreated -= HandleOnAccountCreated;
        _serverlistoContainer.Clear();
        // After cleanup, a Close command for the MainMenu module is sent through the module
        // manager.
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Close, SteinModuleId.MainMenu, 1));
    }

    public override void Release()
    {
        base.Release();
    }
    #endregion


    /// <summary>
    /// A newly created account continues exactly like a successful HTTP login, by requesting the
    /// server list. On failure the account panel is shown again with the server's message.
    /// </summary>
    private void HandleOnAccountCreated(bool success, UserData userData, string message)
    {
        if (success)
        {
            Debug.LogError("Create Account success");
            OnAccountLogin();
        }
        else
        {
            Debug.LogError("Create Account Failed");
            ShowAccountUI();
            AlertHelper.ShowTextAlert(message, 2f);
        }
    }

    /// <summary>
    /// On failure only the message is shown. No panel is reopened, so the loading overlay stays.
    /// </summary>
    private void HandleOnHttpLoginResult(bool success, UserData userData, string message)
    {
        if (success)
        {
            OnAccountLogin();
        }
        else
        {
            Debug.LogError("Http Login Failed");
            AlertHelper.ShowTextAlert(message, 2f);
        }
    }

    private UserData userData
    {
        get
        {
            return GateKeeper.GetInstance().CurUserData;
        }
    }
    #region 事件
    /// <summary>
    /// Starts the login chain. The GateKeeper events subscribed in OnOpen carry it onward.
    /// </summary>
    public void OnGameReady()
    {
        TryLogin();
    }

    public void OnGameDataReady()
    {
        _loadingMarkTextLable.text = GameUILangDataForm.GetInstance().GetString(1400);
    }

    protected void ShowLoading()
    {
        NGUITools.SetActive(_loadingAlertRoot, true);
    }

    protected void HideLoading()
    {
        NGUITools.SetActive(_loadingAlertRoot, false);
    }

    protected void ShowMainUI()
    {
        NGUITools.SetActive(_mainUIRoot, true);
        HideLoading();
        // The hack alert is raised every time the main menu is shown, including after a resource
        // update.
        AlertHelper.ShowHackAlert(2f);
    }

    protected void HideMainUI()
    {
        NGUITools.SetActive(_mainUIRoot, false);
    }

    /// <summary>
    /// 登陆游戏
    /// </summary>
    public void OnEnterGame()
    {
        // For example, a tap at 10.0 s is accepted, one at 10.3 s is ignored and one at 10.6 s is
        // accepted. Ignored taps do not move the timestamp.
        if (Time.time - _lastEnterGameTime < ENTER_GAME_CD)
        {
            return;
        }
        _lastEnterGameTime = Time.time;
        Debug.Log("Enter Game");
        // Only normal users are stopped by server states 0 and 4. Other user types go through.
        if (userData.userType == UserType.Normal)
        {
            if (userData.serverState == 0 || userData.serverState == 4)
            {
                //全区维评
                AlertHelper.ShowSingleBtnAlert(12, null, null);
                return;
            }
        }
        // When an OBB is used, the version request waits until HandleObbReady.
        if (SteinGameConfiger.GetInstance().useObb)
        {
            DownloadObb();
        }
        else
        {
            GateKeeper.GetInstance().RequestVersionUpdateList(OnVersionListCallBack);
        }
    }

    public void OnVersionListCallBack(string[] versions, bool needPackageUpdate, string curVersion)
    {
        // A non-empty version list takes priority over a package update. Login runs only when
        // neither applies.
        if (versions.Length > 0)
        {
            UnityEngine.Debug.Log("begin resource update");
            // With no network, alert 31007 is shown and the flow stops. On carrier data the player
            // is asked first, and the versions are passed as the alert data for
            // HandleConfirmUpdate. On a local network the update starts at once. Any other
            // reachability value does nothing.
            switch (Application.internetReachability)
            {
                case NetworkReachability.NotReachable:
                    {
                        AlertHelper.ShowSingleBtnAlert(GameUILangDataForm.GetInstance().GetString(31007), null, null);
                    }
                    break;
                case NetworkReachability.ReachableViaCarrierDataNetwork:
                    {
                        AlertHelper.ShowAlert(GameUILangDataForm.GetInstance().GetString(31008), versions, HandleConfirmUpdate, HandleCancelUpdate);
                    }
                    break;
                case NetworkReachability.ReachableViaLocalAreaNetwork:
                    {
                        HandleConfirmUpdate(versions);
                    }
                    break;
            }
        }
        else if (needPackageUpdate)
        {
            AlertHelper.ShowSingleBtnAlert(GameUILangDataForm.GetInstance().GetString(606), null, OnPackageUpdateConfirm);
        }
        else
        {
            Login();
        }
    }

    protected void HandleConfirmUpdate(object data)
    {
        // The data must be the string array from OnVersionListCallBack; any other type throws on
        // the cast.
        string[] updateVersions = (string[])data;
        HideMainUI();
        ShowProgressUI();
        // The handler is hooked before BeginResUpdate, so progress reported from the start reaches
        // the bar.
        SetupProgressBar(SteinResVersionManager.GetInstance());
        SteinResVersionManager.GetInstance().BeginResUpdate(updateVersions, OnResUpdateComplete);
    }

    /// <summary>
    /// Cancelling leaves the main menu as it is, and the player can tap enter again.
    /// </summary>
    protected void HandleCancelUpdate(object data)
    {
    }

    protected void OnPackageUpdateConfirm(object data)
    {
        Application.OpenURL(SteinGameConfiger.GetInstance().PackageUpdatePageUrl);
    }

    void OnResUpdateComplete()
    {
        Debug.Log("OnResUpdateComplete");
        AlertHelper.ShowTextAlert(1401, 2f);
        OnUpdateComplete();
        // The local UI is restored before the game core is told the update finished.
        SteinGameCore.GetInstance().OnResUpdateComplete();
    }

    void Login()
    {
        // Choosing a server other than the remembered one clears all stored preferences. For
        // example, with 3 remembered, choosing 5 clears them and choosing 3 keeps them. If the
        // list had no match, oldServerId is still zero, so any nonzero id clears them.
        if (oldServerId != userData.serverId)
        {
            PlayerPrefsHelper.DeleteAll();
        }
        // The TCP login is sent right after the connect request, using the server id chosen or
        // remembered earlier.
        GateKeeper.GetInstance().ConnectServer(userData.serverIp, userData.serverPort);
        GateKeeper.GetInstance().TCPLogin(userData.serverId);
    }
    #region ServerList

    void ToggleServerList()
    {
        _showServerList = !_showServerList;
        if (_showServerList)
        {
            ShowServerList();
        }
        else
        {
            HideServerList();
        }
    }

    public void OnSelectServer()
    {
        ToggleServerList();
    }

    public void ShowServerList()
    {
        NGUITools.SetActive(_serverListRoot, true);
        if (_serverlistoContainer != null)
        {
            _serverlistoContainer.gameObject.SetActive(true);
            _serverlistoContainer.SetContents(_serverList, -1);
        }

    }

    public void HideServerList()
    {
        NGUITools.SetActive(_serverListRoot, false);
    }

    void HandleOnItemEvent(int eventOp, ASUIItemBase item)
    {
        // Selecting a row copies its address, id, port, name and status into the shared user data.
        // It then refreshes the server label and toggles the list closed.
        ListItem_Server serverItem = item as ListItem_Server;
        if (item != null && serverItem.itemData != null)
        {
			ServerData curServerData = serverItem.itemData;
			userData.serverIp = curServerData.ip;
			userData.serverId = curServerData.id;     
			userData.serverPort = curServerData.port;                   
			userData.serverName = curServerData.name;                   
			userData.serverState = (byte)curServerData.status;
			UpdateServerView();
			ToggleServerList();
		}
    }

    public void HandleServerListUpdate(ServerData[] serverList)
    {
        _serverList = serverList;
        // Stops at the first server whose id matches the stored one. If none match, the user data
        // keeps its earlier server fields and the main menu is still shown.
        foreach (ServerData curServerData in _serverList)
        {
			if (curServerData.id == GateKeeper.GetInstance().CurUserData.serverId)
            {
                oldServerId = GateKeeper.GetInstance().CurUserData.serverId;
				userData.serverIp = curServerData.ip;
				userData.serverId = curServerData.id;     
				userData.serverPort = curServerData.port;                   
				userData.serverName = curServerData.name;                   
				userData.serverState = (byte)curServerData.status;
				UpdateServerView();
                break;
            }
        }
        OnAccountReady();
    }
    #endregion
    private void UpdateServerView()
    {
        _serverName.text = userData.serverName.ToString();
    }
    #region 帐号界面相关
    void ShowAccountUI()
    {
        NGUITools.SetActive(_accountRoot, true);
    }

    void HideAccountUI()
    {
        NGUITools.SetActive(_accountRoot, false);
    }
    #endregion

    #endregion

    #region 流程
    protected void TryLogin()
    {
        GateKeeper.GetInstance().AutoLogin();
    }

    protected void OnAccountLogin()
    {
        GateKeeper.GetInstance().RequestServerList();
    }

    protected void OnAccountReady()
    {
        ShowMainUI();
    }
	

    #endregion

    #region 热更新相关
    /// <summary>
    /// Set when a resource update begins, and unsubscribed from in OnUpdateComplete.
    /// </summary>
    private IProgressObject _resUpdater;
    private void ShowProgressUI()
    {
        NGUITools.SetActive(_progressBarRoot, true);
        _loadingTextLable.text = GameUILangDataForm.GetInstance().GetString(1400);
    }

    private void HideProgressUI()
    {
        NGUITools.SetActive(_progressBarRoot, false);
    }

    protected void SetupProgressBar(IProgressObject resUpdate)
    {
        _resUpdater = resUpdate;
        _resUpdater.OnProgressChange += HandleOnProgressChange;
    }

    private void HandleOnProgressChange(float progress)
    {
        _progressBar.value = progress;
    }

    private void OnUpdateComplete()
    {
        // The handler is removed only when the bar reads exactly 1. The panels are switched either
        // way.
        if (_progressBar.value == 1)
        {
            _resUpdater.OnProgressChange -= HandleOnProgressChange;
        }
        HideProgressUI();
        ShowMainUI();
    }
    #endregion

    private FenrevelAndroidSdkConnecter _connecter;
    public void DownloadObb()
    {
        // If the connecter is missing or of any other type, the download is skipped and the flow
        // continues as if the OBB were ready.
        _connecter = SDKConnecterRoot.Connecter as FenrevelAndroidSdkConnecter;
        if (_connecter == null)
        {
            HandleObbReady();
            return;
        }
        _connecter.OnObbReady += HandleObbReady;
        _connecter.OnObbDownloadStart += HandleOnObbDownloadStart;
        _connecter.OnObbDownloadProgress += HandleOnObbDownloadProgress;
        _connecter.UnityCallStartObbDownload();
    }

    void HandleOnObbDownloadStart()
    {
        HideMainUI();
        ShowObbDownloadUI();
        // The handler unsubscribes itself, so the download UI is set up only once.
        _connecter.OnObbDownloadStart -= HandleOnObbDownloadStart;
    }

    void ShowObbDownloadUI()
    {
        NGUITools.SetActive(_progressBarRoot, true);
        _progressBar.value = 0;
        _loadingTextLable.text = GameUILangDataForm.GetInstance().GetString(1400);
    }

    void HideObbDownloadUI()
    {
        NGUITools.SetActive(_progressBarRoot, false);
    }

    void HandleOnObbDownloadProgress(float curValue)
    {
        // OBB progress reuses the resource update's bar handler.
        HandleOnProgressChange(curValue);
    }

    void HandleObbReady()
    {
        Debug.LogWarning("MainMenuUI:HandleObbReady");
        // Detaching all three handlers and dropping the connecter lets a later DownloadObb start
        // fresh.
        if (_connecter != null)
        {
            _connecter.OnObbReady -= HandleObbReady;
            _connecter.OnObbDownloadStart -= HandleOnObbDownloadStart;
            _connecter.OnObbDownloadProgress -= HandleOnObbDownloadProgress;
            _connecter = null;
        }
        
        HideObbDownloadUI();
        // The OBB path and the direct path both end in the same version list request.
        GateKeeper.GetInstance().RequestVersionUpdateList(OnVersionListCallBack);
    }
}
