/// <summary>
/// Main menu state that chains asynchronous steps through one-shot event handlers. Opening the menu
/// UI sets a flag, and the next Update starts the resource version manager. Its local-version event
/// starts client data init; first-pass completion opens the image extractor, and full completion
/// starts the basic resource load, whose ready event opens the loading view. A finished resource
/// update sets a restart flag, so the next Update releases data and reopens the menu, running the
/// chain again. Resets with a uid log in over HTTP; a login from another device or a reconnect goes
/// to SClientStateFirstLoading.
/// </summary>
public class SClientStateMainMenu : AClientMainStateBase
{
    #region singleton

    /// <summary>
    /// Both flags are set from callbacks and consumed in Update, which clears each before acting on
    /// it.
    /// </summary>
    private bool _needRestartMainMenu;
    private bool _canBeginInit;

    private SClientStateMainMenu() { }
    private static SClientStateMainMenu _instance = null;
    public static SClientStateMainMenu GetInstance()
    {
        if (_instance == null)
        {
            _instance = new SClientStateMainMenu();
        }
        return _instance;
    }

    #endregion

    #region implement interface IStateSystemManager<SClientMainStateBase>

    public override bool PreEnterCheck(object param)
    {
        return true;
    }

    public override void Update(float deltaTime)
    {
        if (_canBeginInit)
        {
            StartGameInit();
        }

        // When both flags are set in one frame, init starts before the restart tears it down and
        // reopens the menu.
        if (_needRestartMainMenu)
        {
            RestartMainMenu();
        }
    }

    public override void OnEnter(object param)
    {
        OnpenMainMenu();
    }

    public override void OnExit(object param)
    {
        // Stops the version manager and closes the menu on exit; client data is not released here,
        // unlike in RestartMainMenu.
        SteinResVersionManager.GetInstance().Terminate();
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Close, SteinModuleId.MainMenu, 0, null, null));
    }

    public override void OnResUpdateComplete()
    {
        // The base implementation is empty, so the only effect is the restart flag that the next
        // Update picks up.
        base.OnResUpdateComplete();
        
        _needRestartMainMenu = true;
    }

    #endregion

    private void OnpenMainMenu()
    {
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.MainMenu, 0, null, OnMainMenuOpen));
    }

    private void RestartMainMenu()
    {
        _needRestartMainMenu = false;
        // The version manager and client data are dropped before the menu closes and reopens, so
        // OnMainMenuOpen restarts the load chain from StartGameInit.
        SteinResVersionManager.GetInstance().Terminate();
        SteinClientDataBase.GetInstance().Release();
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Close, SteinModuleId.MainMenu, 0, null, null));
        OnpenMainMenu();
    }

    private void OnMainMenuOpen()
    {
        _canBeginInit = true;
    }

    private void StartGameInit()
    {
        _canBeginInit = false;
        // Subscribes before StartUp so a ready event raised during StartUp is not missed.
        SteinResVersionManager.GetInstance().OnLocalVersionReady += HandleOnLocalVersionReady;
        SteinResVersionManager.GetInstance().StartUp();
    }

    private void HandleOnLocalVersionReady()
    {
        // Each handler unsubscribes itself first, so a rerun after RestartMainMenu does not add a
        // second copy of it.
        SteinResVersionManager.GetInstance().OnLocalVersionReady -= HandleOnLocalVersionReady;
        SteinClientDataBase.GetInstance().OnClientDataInitComplete += HandleOnClientDataInitComplete;
        SteinClientDataBase.GetInstance().OnClientDataFirstPassInitComplete += HandleOnClientDataFirstPassInitComplete;
        SteinClientDataBase.GetInstance().Init(false);
    }

    private void HandleOnClientDataFirstPassInitComplete()
    {
        SteinClientDataBase.GetInstance().OnClientDataFirstPassInitComplete -= HandleOnClientDataFirstPassInitComplete;
        SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.MainMenu, (int)UICommandMainMenu.OpenImageExtractor, null));
    }

    private void HandleOnClientDataInitComplete()
    {
        SteinClientDataBase.GetInstance().OnClientDataInitComplete -= HandleOnClientDataInitComplete;
        PrepareBasicRes();
    }
    
    protected void PrepareBasicRes()
    {
        SteinBasicResLoader.GetInstance().OnBasicResReady += HandleOnBasicResReady;
        SteinBasicResLoader.GetInstance().BeginFirstLoad();
    }

    private void HandleOnBasicResReady()
    {
        SteinBasicResLoader.GetInstance().OnBasicResReady -= HandleOnBasicResReady;
        SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.MainMenu, (int)UICommandMainMenu.OpenLoadingView, null));

    }

    public override void OnGameReset(string uid, byte userType, string token, string username)
    {
        // With no uid the reset is ignored and the menu stays as it is.
        if (string.IsNullOrEmpty(uid))
        {
            return;
        }
        GateKeeper.GetInstance().HttpLogin(uid, userType, token, username);
    }
    
    #region 顶号和重连
    public override void OnDifferDeviceLogin()
    {
        SteinGameCore.GetInstance().GameMainStateMachine.ChangeState(typeof(SClientStateFirstLoading));
    }
    #endregion

    public override void OnReconnect()
    {
        SteinGameCore.GetInstance().GameMainStateMachine.ChangeState(typeof(SClientStateFirstLoading));
    }
}
