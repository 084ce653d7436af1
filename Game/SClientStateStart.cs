/*
 * First client state: entering starts the network, preferences, module, resource, loader,
 * gatekeeper and game-logic subsystems in that order. It then moves the state machine straight to
 * the main menu.
 */
using UnityEngine;

public class SClientStateStart:AClientMainStateBase
{
    private SClientStateStart()
    {
    }

    private static volatile SClientStateStart _instance = null;

    public static SClientStateStart GetInstance()
    {
        if(_instance == null)
        {
            _instance = new SClientStateStart();
        }
        return _instance;
    }

    public override bool PreEnterCheck(object param)
    {
        return true;
    }

    public override void OnEnter(object param)
    {
        StartSubSystem();

        // The state change happens inside OnEnter, only after every subsystem has started.
        ToOpenningState();
    }

    public override void Update(float deltaTime)
    {
    }

    public override void OnExit(object param)
    {
    }

    private void ToOpenningState()
    {
        _fsm.ChangeState(typeof(SClientStateMainMenu),null);
    }
    
    private void StartSubSystem()
    {
        NetworkManager.GetInstance().Startup();
        // These three TCP message ids go to SetIgnoreEcheMessages right after the network starts.
        MonoAckTcpNetwork.GetInstance().SetIgnoreEcheMessages(new int[] {
            (int)NetworkConfig.TcpMsgId.BSPointPray,
            (int)NetworkConfig.TcpMsgId.ACardTakeOver,
            (int)NetworkConfig.TcpMsgId.ACardPray});
        // One alert handler covers general network events and another covers WWW messages.
        NetworkManager.GetInstance().AddNetworkEventDele(new NetworkEventDele(AlertHelper.HandleNetworkEvent));
        NetworkManager.GetInstance().AddNetworkEventDele(NetworkConfig.MessageType.WWWMessage, new NetworkEventDele(AlertHelper.HandleHttpNetworkEvent));

        PlayerPrefsHelper.StartUp();
        SteinModuleManager.GetInstance().Startup(null);
        SteinResourceManager.GetInstance().Startup();
        SteinResourceLoaderManager.GetInstance().Startup();
        GateKeeper.GetInstance().Startup(null);
        GameLogic.GetInstance().Startup();
    }

}
