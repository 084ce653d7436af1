/*
 * Battle state: entering opens the fight UI in a mode chosen by battle kind and blocks level-up
 * popups. Leaving closes the scene, removes all characters, frees memory and allows those popups
 * again. Coming back to the app may open the fight UI in its index-1 mode, and a game reset closes
 * the battle UIs and returns to the main menu.
 */
using UnityEngine;

public class SGameStateBattle : AClientMainStateBase
{
    private SGameStateBattle()
    {

    }

    private static SGameStateBattle _instance = null;

    public static SGameStateBattle GetInstance()
    {
        if (_instance == null)
        {
            _instance = new SGameStateBattle();
        }
        return _instance;
    }
    public override bool PreEnterCheck(object param)
    {
        return true;
    }

    public override void OnEnter(object param)
    {
        bool isBossPlot = false;
		// Example: a Guide battle uses index 2 without looking at any plot; a PVE battle with a
		// boss plot also uses 2; other PVE battles, and any battle that is not PVE, use 0.
		if (GameBattleManager.GetInstance().CurBattle.battleType == BattleType.Guide)
		{
			isBossPlot = true;
		}
		else
		{
			PVEBattle pveBattle = GameBattleManager.GetInstance().CurBattle as PVEBattle;
			if (pveBattle != null && pveBattle.BattlePlot.isBosssPlot)
			{
				isBossPlot = true;
			}
		}
		
		if (isBossPlot)
        {

            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(
                UIControlCommand.UICommand.Open, SteinModuleId.Fight, 2));
		}
		else
		{
            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(
                UIControlCommand.UICommand.Open, SteinModuleId.Fight, 0));
        }

        // OnExit sets this back to true.
        GameRolePlayer.GetInstance().CanShowLevelUpUI = false;
    }

    public override void Update(float deltaTime)
    {
    }

    public override void OnExit(object param)
    {
        SceneModule.GetInstance().CloseScene();
        SteinCharacterManager.GetInstance().RemoveAll();
        SteinGeneralUtils.SteinFreeMem();

        GameRolePlayer.GetInstance().CanShowLevelUpUI = true;
    }


    private bool CanShowFightPauseUIWhenActive()
    {
        // Both conditions must hold: the battle result UI is not showing and the battle is
        // NormalPVE.
        bool canShow = true;
        // in battle rsult
        if(GameBattleManager.GetInstance().isInBattleResultUI)
        {
            canShow = false;
        }
        // not pve
       if( GameBattleManager.GetInstance().CurBattle.battleType != BattleType.NormalPVE)
        {
            canShow = false;
        }

        return canShow;
    }

    public override void OnAppDidBecomeActive()
    {
        if(CanShowFightPauseUIWhenActive())
        {
            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(
                UIControlCommand.UICommand.Open, SteinModuleId.Fight, 1));
        }

    }

    public override void OnGameReset( string uid, byte userType, string token, string username)
    {
        // Time scale goes back to 1 before the battle UIs close.
        Time.timeScale = 1;
        // Indices 0 and 1 of both the combat result and fight modules are closed.
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(
                    UIControlCommand.UICommand.Close, SteinModuleId.CombatResult, 0));
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(
            UIControlCommand.UICommand.Close, SteinModuleId.CombatResult, 1));
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(
                UIControlCommand.UICommand.Close, SteinModuleId.Fight, 0));
		SteinModuleManager.GetInstance().CallModule(new UIControlCommand(
			UIControlCommand.UICommand.Close, SteinModuleId.Fight, 1));
        SceneModule.GetInstance().CloseScene();
        GameBattleManager.GetInstance().Release();

        // The state change comes after the scene is closed and the battle manager released.
        SteinGameCore.GetInstance().GameMainStateMachine.ChangeState(typeof(SClientStateBackToMainMenu), null);
    }

    public override void OnDifferDeviceLogin()
    {
        GameLogic.GetInstance().SendJoinGameMessage(null);
    }

    
}
