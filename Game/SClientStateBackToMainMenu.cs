/// <summary>
/// Passing state that tears the session down and returns to the main menu. On entry it clears the
/// popup stack and player, quest and chapter data, restarts the network, stops the game subsystems,
/// restarts GateKeeper and GameLogic, and then changes the machine to SClientStateMainMenu. Login
/// requests that arrive while here go straight to GateKeeper's HTTP login.
/// </summary>
public class SClientStateBackToMainMenu : AClientMainStateBase
{
    /// <summary>
    /// The private constructor plus GetInstance give a single instance, created on the first call
    /// with no locking.
    /// </summary>
    private SClientStateBackToMainMenu() { }
    private static SClientStateBackToMainMenu _instance = null;
    public static SClientStateBackToMainMenu GetInstance()
    {
        if (_instance == null)
        {
            _instance = new SClientStateBackToMainMenu();
        }
        return _instance;
    }

    #region implement interface IStateSystemManager<SClientMainStateBase>

    public override bool PreEnterCheck(object param)
    {
        return true;
    }

    public override void Update(float deltaTime) { }

    public override void OnEnter(object param)
    {
        PopupUIStack.GetInstance().Clear();
        SteinModuleManager.GetInstance().Release();
        GameRolePlayer.GetInstance().Release();
        QuestList.GetInstance().Clear();
        DailyQuest.GetInstance().Clear();
        GameChapterManager.GetInstance().Release();
        //释放网路
        NetworkManager.GetInstance().Terminate(null);
		// Startup follows Terminate at once, and the ignore list is applied to MonoAckTcpNetwork
		// only after the restart.
		NetworkManager.GetInstance().Startup(null);
		MonoAckTcpNetwork.GetInstance().SetIgnoreEcheMessages(new int[]{MessageCommands.PHONE_INFO , MessageCommands.GAME_PLAYER_PROCESS , MessageCommands.CLIENT_EXCEPTION_MESSAGE});

        //释放子系统
        TerminateSubSystem();

        // GateKeeper and GameLogic are both stopped before either starts again. Both run again
        // before the main menu is entered, so the main menu's OnGameReset, which calls
        // GateKeeper.HttpLogin, finds it started.
        GateKeeper.GetInstance().Clear();
        GateKeeper.GetInstance().Terminate(null);
        GameLogic.GetInstance().Terminate();
        GateKeeper.GetInstance().Startup(null);
        GameLogic.GetInstance().Startup();
                    
        SteinGameCore.GetInstance().GameMainStateMachine.ChangeState(typeof(SClientStateMainMenu));
    }

    public override void OnExit(object param) { }


    #endregion

    public override void HandleGameLogin(string uid, byte userType, string token, string username)
    {
        GateKeeper.GetInstance().HttpLogin(uid, userType, token, username);
    }

    /// <summary>
    /// Stops the eight managers that SClientStateFirstLoading.StartGameSubSystem starts, plus the
    /// function, function-state and client-database systems; the database is released last.
    /// </summary>
    private void TerminateSubSystem()
    {
        GameFunctionManager.GetInstance().Terminate();  //管理功能系统释放
        FunctionStateManager.GetInstance().Terminate();
        SteinCharacterManager.GetInstance().Terminate();
        SceneModule.GetInstance().Terminate(null);
        GameBattleManager.GetInstance().Terminate();
        GameEffectManager.GetInstance().Terminate();
        GameShopManager.GetInstance().Terminate();
        GameEmailManager.GetInstance().Terminate();
        TreasureChestDataManager.GetInstance().Terminate();
        GuideSystem.GetInstance().Terminate();
        SteinClientDataBase.GetInstance().Release();
    }
}
