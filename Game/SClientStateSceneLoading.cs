/*
 * Scene-loading state of the main client state machine: entering does nothing, leaving closes the
 * scene-loading UI, and a login from another device resends the join-game message.
 */
using UnityEngine;

public class SClientStateSceneLoading : AClientMainStateBase
{
    private SClientStateSceneLoading()
    {

    }

    private static volatile SClientStateSceneLoading _instance = null;
    
    private static readonly Object _lockHelper = new Object();

    public static SClientStateSceneLoading GetInstance()
    {
        if (_instance == null)
        {
            lock (_lockHelper)
            {
                if (_instance == null)
                {
                    // volatile plus a second check under the lock means racing first calls still
                    // create only one instance.
                    _instance = new SClientStateSceneLoading();
                }
            }
        }
        return _instance;
    }
    
    public override bool PreEnterCheck(object param)
    {
        return true;
    }

    public override void OnEnter(object param)
    {
    }

    public override void Update(float deltaTime)
    {
    }

    public override void OnExit(object param)
    {
        // Closes the scene-loading module at index 0.
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(
            UIControlCommand.UICommand.Close, SteinModuleId.SceneLoading, 0));
    }

    public override void OnDifferDeviceLogin()
    {
        GameLogic.GetInstance().SendJoinGameMessage(null);
    }

}
