/*
 * Owns the fight screens and routes custom commands to whichever one is open. RegistUIs maps id 0
 * to FightUI, 1 to the pause screen and 2 to BossFightUI. ProcessCustomCommand looks up the open
 * instance by these ids and does nothing when the target screen is not open.
 */
using UnityEngine;

public class FightModule : ASteinUIModuleBase
{
    public class FightCustomCommandId
    {
        public const int RefreshFightUI = 1;
        public const int CombatResult = 0;
        public const int Pause = 2;
        public const int ResumeBattle = 3;
        public const int GuidePause = 4;
        public const int RefreshBossFightCastUltra = 5;
    }

    public override SteinModuleId ModuleID
    {
        get
        {
            return SteinModuleId.Fight;
        }
    }

    public override bool UseUICache
    {
        get
        {
            return true;
        }
    }

    protected override void ProcessCustomCommand(CustomModuleCommand command)
    {
        FightUI fightUi = GetOpennedUi(0) as FightUI;

        switch (command.operation)
        {
            case FightCustomCommandId.RefreshFightUI:
                if (fightUi != null)
                {
                    fightUi.RefreshData();
                }
                break;
            case FightCustomCommandId.RefreshBossFightCastUltra:
                BossFightUI bossFightUi = GetOpennedUi(2) as BossFightUI;
                if (bossFightUi != null)
                {
                    bossFightUi.RefreshGuideData_CanCastUltra();
                }
                break;
            case FightCustomCommandId.CombatResult:
                if (fightUi != null)
                {
                    // command.param must be a boxed int; it is unboxed and then cast to
                    // CombatResult.
                    fightUi.HandleCombatResultEvent((CombatResult)(int)command.param);
                }
                break;
            case FightCustomCommandId.Pause:
                if (fightUi != null)
                {
                    fightUi.TogglePauseTimer();
                }
                break;
            case FightCustomCommandId.ResumeBattle:
                FightPauseUI fightPauseUi = GetOpennedUi(1) as FightPauseUI;
                if (fightPauseUi != null)
                {
                    fightPauseUi.OnResume();
                }
                break;
            // BossFightUI is paused only when FightUI is not open, so with both open only
            // FightUI's timer toggles.
            case FightCustomCommandId.GuidePause:
                if (fightUi != null)
                {
                    fightUi.TogglePauseTimer();
                }
                else
                {
                    BossFightUI bossUi = GetOpennedUi(2) as BossFightUI;
                    if (bossUi != null)
                    {
                        bossUi.TogglePauseTimer();
                    }
                }

                break;
            default:
                break;
        }
    }

    protected override void RegistUIs()
    {
        UIRegist.Add(0,
            new UIRegisttryData("FightUI", typeof(FightUI)));
        UIRegist.Add(1,
            new UIRegisttryData("fight_pause_ui", typeof(FightPauseUI)));
        UIRegist.Add(2,
            new UIRegisttryData("boss_fight_ui", typeof(BossFightUI)));
    }

    /// <summary>
    /// Every message is reported as not handled.
    /// </summary>
    public override bool OnMessage(MessageBase message)
    {

        return false;
    }
}
