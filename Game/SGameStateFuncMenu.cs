/*
 * Function-menu state: on entry, when the player has exactly one summoned hero, it opens the
 * hero-info UI at index 9 to present a fixed hero as a summon. On exit it closes both
 * function-menu UIs, sends a scene UI command and stops the hero guide listener. App reactivation
 * is passed to GateKeeper, and a game reset returns to the main menu.
 */
using UnityEngine;

public class SGameStateFuncMenu : AClientMainStateBase
{
    /// <summary>
    /// Hero data id shown in the first-loading summon UI.
    /// </summary>
    readonly int defaultSummonHero = 191;
    private SGameStateFuncMenu() {}

	private static SGameStateFuncMenu _instance = null;
    public static SGameStateFuncMenu GetInstance() {
        if(_instance == null) {
            _instance = new SGameStateFuncMenu();
        }
        return _instance;
    }

    private bool isFirstLoading
    {
        // True only for a count of exactly 1; zero, or two or more, skip the summon UI.
        get { return GameRolePlayer.GetInstance().heroManager.SummonedHeroNum == 1; }
    }

	public override bool PreEnterCheck(object param)
    {
		return true;
	}

	public override void OnEnter(object param) {
		if (isFirstLoading) 
		{
            GetHeroUIParam summonParam = new GetHeroUIParam();
            summonParam.hero = GameHeroDataForm.GetInstance().GetData(defaultSummonHero);
            summonParam.num = 0;
            summonParam.sourceModule = SteinModuleId.None;
            summonParam.registUIIndex = 0;
            // Runs the empty SummonSuccess, so a completed summon triggers nothing here.
            summonParam.callBack = SummonSuccess;
            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(
                UIControlCommand.UICommand.Open, SteinModuleId.HeroInfo, 9, summonParam));
		}
    }

	public override void Update (float deltaTime){
	}
	
	public override void OnExit(object param) {
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(
            UIControlCommand.UICommand.Close, SteinModuleId.FunctionMenu, 0));
		SteinModuleManager.GetInstance().CallModule(new UIControlCommand(
			UIControlCommand.UICommand.Close, SteinModuleId.FunctionMenu, 1));
		SteinModuleManager.GetInstance().CallModule(new SceneUICommand(1, 0));
        // false switches the guide listener off while leaving the menu.
        GameRolePlayer.GetInstance().heroManager.StartGuideListner(false);
	}

    public override void OnAppDidBecomeActive()
    {
        GateKeeper.GetInstance().OnAppActive();
    }

    public override void OnGameReset(string uid, byte userType, string token, string username)
    {
        SteinGameCore.GetInstance().GameMainStateMachine.ChangeState(typeof(SClientStateBackToMainMenu), null);
    }

    public override void OnDifferDeviceLogin()
    {
        GameLogic.GetInstance().SendJoinGameMessage(null);
    }

    void SummonSuccess()
    {
    }
}
