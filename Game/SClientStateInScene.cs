/// <summary>
/// Main state for time spent inside a scene. Entry is always allowed, and entry, update and exit do
/// nothing, so it reacts only through the base class's default handlers, such as resending
/// join-game on reconnect.
/// </summary>
public class SClientStateInScene : AClientMainStateBase
{
    private SClientStateInScene() { }
    private static SClientStateInScene _instance = null;
    public static SClientStateInScene GetInstance()
    {
        if (_instance == null)
        {
            _instance = new SClientStateInScene();
        }
        return _instance;
    }
    
    #region implement interface IStateSystemManager<SClientStateBase>
    
    public override bool PreEnterCheck(object param)
    {
        return true;
    }

    public override void OnEnter(object param) { }

    public override void Update(float deltaTime) { }

    public override void OnExit(object param) { }
    
    #endregion
    
    #region private
    
    private void ToLoading()
    {
        // _fsm comes from SState; these helpers change state through it rather than through
        // SteinGameCore's GameMainStateMachine.
        _fsm.ChangeState(typeof(SClientStateSceneLoading));
    }
    
    private void ToMainMenu()
    {
        _fsm.ChangeState(typeof(SClientStateMainMenu));
    }
    
    #endregion
}
