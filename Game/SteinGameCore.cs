/*
 * Owns the client's top-level state machine and passes each frame's time to a divided updater.
 * Startup builds the machine, registers the client and game states, declares the allowed
 * transitions and enters the start state. The callbacks at the end then forward to whichever state
 * is current. Terminate and those callbacks use the machine created by Startup, so Startup must
 * run first.
 */
using UnityEngine;
public sealed class SteinGameCore
{
    private SDevidedUpdater _gameUpdater = null;
    private SStateMachine<SteinGameCore> _gameStateMachine = null;

    private SteinGameCore()
    {
        _gameUpdater = SDevidedUpdater.GetInstance();
    }
    #region  singleton
    /// <summary>
    /// volatile so the double-checked lock in GetInstance sees a fully constructed instance.
    /// </summary>
    private static volatile SteinGameCore _instance = null;
    private static readonly object _lockHelper = new object();

    /// <summary>
    /// The outer check skips the lock once an instance exists. The inner check makes two threads
    /// racing on first use still create only one instance.
    /// </summary>
    public static SteinGameCore GetInstance()
    {
		if(_instance==null)
		{
			lock(_lockHelper)
			{
				if(_instance==null)
				{
                    _instance = new SteinGameCore();
				}
			}
		}
		return _instance;
    }


    #endregion   singleton

    public void FrameUpdate(float deltaTime)
    {
      _gameUpdater.DivideUpdate(deltaTime);
    }

    /// <summary>
    /// The param argument is not used.
    /// </summary>
    public void Startup(object param = null)
    {
      SetupFSM();
    }

    public void Terminate(object param = null)
    {
      _gameStateMachine.ChangeState(typeof(SClientStateTerminate), null);
      _gameStateMachine.Terminate(null);
    }

    private void SetupFSM()
    {
      _gameStateMachine = new SStateMachine<SteinGameCore>(this);
      _gameStateMachine.Startup();

      _gameStateMachine.RegistState(SClientStateStart.GetInstance());
      _gameStateMachine.RegistState(SClientStateFirstLoading.GetInstance());
      _gameStateMachine.RegistState(SClientStateFunctionMenuLoading.GetInstance());
      _gameStateMachine.RegistState(SClientStateMainMenu.GetInstance());
          _gameStateMachine.RegistState(SClientStateInScene.GetInstance());
    _gameStateMachine.RegistState(SClientStateSceneLoading.GetInstance());
    _gameStateMachine.RegistState(SClientStateTerminate.GetInstance());
    _gameStateMachine.RegistState(SClientStateBackToMainMenu.GetInstance());

    _gameStateMachine.RegistState(SGameStateCreatureTest.GetInstance());
	_gameStateMachine.RegistState(SGameStateBattle.GetInstance());
    _gameStateMachine.RegistState(SGameStateFuncMenu.GetInstance());

      // Transitions: Start goes to MainMenu, MainMenu to FirstLoading, and FirstLoading to
      // FuncMenu or Battle. FuncMenu goes to SceneLoading or BackToMainMenu, SceneLoading to
      // Battle, Battle to FunctionMenuLoading or BackToMainMenu, FunctionMenuLoading to FuncMenu,
      // and BackToMainMenu to MainMenu. Every source state except BackToMainMenu can also go to
      // Terminate. InScene and CreatureTest are registered but appear in no transition.
      _gameStateMachine.RegistTransition(SClientStateStart.GetInstance(), SClientStateMainMenu.GetInstance());
      _gameStateMachine.RegistTransition(SClientStateStart.GetInstance(), SClientStateTerminate.GetInstance());

      _gameStateMachine.RegistTransition(SClientStateMainMenu.GetInstance(), SClientStateFirstLoading.GetInstance());  
      _gameStateMachine.RegistTransition(SClientStateMainMenu.GetInstance(), SClientStateTerminate.GetInstance());  

      _gameStateMachine.RegistTransition(SClientStateFirstLoading.GetInstance(), SGameStateFuncMenu.GetInstance());
      _gameStateMachine.RegistTransition(SClientStateFirstLoading.GetInstance(), SClientStateTerminate.GetInstance());
      _gameStateMachine.RegistTransition(SClientStateFirstLoading.GetInstance(), SGameStateBattle.GetInstance());
	  
      _gameStateMachine.RegistTransition(SClientStateFunctionMenuLoading.GetInstance(), SGameStateFuncMenu.GetInstance());
      _gameStateMachine.RegistTransition(SClientStateFunctionMenuLoading.GetInstance(), SClientStateTerminate.GetInstance());

      _gameStateMachine.RegistTransition(SGameStateFuncMenu.GetInstance(), SClientStateSceneLoading.GetInstance());
      _gameStateMachine.RegistTransition(SGameStateFuncMenu.GetInstance(), SClientStateTerminate.GetInstance());
      _gameStateMachine.RegistTransition(SGameStateFuncMenu.GetInstance(), SClientStateBackToMainMenu.GetInstance());

      _gameStateMachine.RegistTransition(SClientStateSceneLoading.GetInstance(), SGameStateBattle.GetInstance());
      _gameStateMachine.RegistTransition(SClientStateSceneLoading.GetInstance(), SClientStateTerminate.GetInstance());

      _gameStateMachine.RegistTransition(SGameStateBattle.GetInstance(), SClientStateFunctionMenuLoading.GetInstance());
      _gameStateMachine.RegistTransition(SGameStateBattle.GetInstance(), SClientStateBackToMainMenu.GetInstance());
      _gameStateMachine.RegistTransition(SGameStateBattle.GetInstance(), SClientStateTerminate.GetInstance());

      _gameStateMachine.RegistTransition(SClientStateBackToMainMenu.GetInstance(), SClientStateMainMenu.GetInstance());

      // The subscribed handler has an empty body.
      _gameStateMachine.StateEvent += _gameStateMachine_StateEvent;
      _gameStateMachine.ChangeState(typeof(SClientStateStart), null);
    }

    private void _gameStateMachine_StateEvent(int eventIndex)
    {

    }

    public SStateMachine<SteinGameCore> GameMainStateMachine
    {
      get
      {
        return _gameStateMachine;
      }
    }

    /// <summary>
    /// Each forwarder casts the current state with as. If the current state is not an
    /// AClientMainStateBase, the cast yields null and the call throws NullReferenceException.
    /// </summary>
    public void OnAppDidBecomeActive()
    {
      (_gameStateMachine.currentState as AClientMainStateBase).OnAppDidBecomeActive();
    }

    public void OnResUpdateComplete()
    {
      (_gameStateMachine.currentState as AClientMainStateBase).OnResUpdateComplete();
    }

    /// <summary>
    /// The defaults allow a reset with no login data.
    /// </summary>
    public void RestartGame(string uid = null, byte userType = 0, string token = null, string username = null)
    {
      (_gameStateMachine.currentState as AClientMainStateBase).OnGameReset(uid, userType, token, username);
    }

    public void HandleGameLogin(string uid, byte userType, string token, string username)
    {
      (_gameStateMachine.currentState as AClientMainStateBase).HandleGameLogin(uid, userType, token, username);
    }

    public void OnDifferDeviceLogin()
    {
      (_gameStateMachine.currentState as AClientMainStateBase).OnDifferDeviceLogin();
    }

    public void OnReconnect()
    {
      (_gameStateMachine.currentState as AClientMainStateBase).OnReconnect();
    }
}
