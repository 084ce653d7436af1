/*
 * Final client state: entering shuts down the battle, module, resource, loader and network
 * subsystems, then the character, scene, shop, mail, game-logic and effect managers.
 */
using UnityEngine;

public class SClientStateTerminate:AClientMainStateBase
{
    private SClientStateTerminate()
    {

    }

    private static SClientStateTerminate _instance = null;

    public static SClientStateTerminate GetInstance()
    {
        if(_instance == null)
        {
             _instance = new SClientStateTerminate();
        }
        return _instance;
    }


    public override bool PreEnterCheck(object param)
    {
        return true;
    }

    public override void OnEnter(object param)
    {
        TerminateSubSystem();
    }

    public override void Update(float deltaTime)
    {
    }

    public override void OnExit(object param)
    {
    }
    
    private void TerminateSubSystem()
    {
        GameBattleManager.GetInstance().Terminate();
        SteinModuleManager.GetInstance().Terminate();
        SteinResourceManager.GetInstance().Terminate();
        SteinResourceLoaderManager.GetInstance().Terminate();
        // New delegate instances still remove the handlers added at start, because C# delegates
        // compare equal by target and method; they are removed before the network itself
        // terminates.
        NetworkManager.GetInstance().RemoveNetworkEventDele(NetworkConfig.MessageType.WWWMessage, new NetworkEventDele(AlertHelper.HandleHttpNetworkEvent));
        NetworkManager.GetInstance().RemoveNetworkEventDele(new NetworkEventDele(AlertHelper.HandleNetworkEvent));
        NetworkManager.GetInstance().Terminate();
        // terminate other
        SteinCharacterManager.GetInstance().Terminate();
        SceneModule.GetInstance().Terminate();
        GameShopManager.GetInstance().Terminate();
        GameEmailManager.GetInstance().Terminate();
        GameLogic.GetInstance().Terminate();
        // Effects go last; this clears the default effect node and drops the effect manager from
        // the updater.
        GameEffectManager.GetInstance().Terminate();
    }
}
