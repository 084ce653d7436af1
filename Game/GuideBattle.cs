/*
 * Plays a scripted tutorial battle. StartGuide builds both teams from guide data rows, applies
 * each hero's property additions, resets their live data into the base class team lists and starts
 * the battle in a set scene. The battle reports no experience, restart or auto-fight and sends no
 * start message. On a win or loss it pauses the completion wait timer, records the result and
 * closes the fight view, and Release marks the guide as played before the base cleanup.
 */
using UnityEngine;

public class GuideBattle : AGameBattle
{
    public byte index;

    #region constructor

    public override BattleType battleType
    {
        get
        {
            return BattleType.Guide;

        }
    }

	#endregion
    
    #region 属性

    /// <summary>
    /// heroExp, teamExp, canRestart and canAutoFight are constants: a guide battle gives no
    /// experience and allows neither restart nor auto fight.
    /// </summary>
    public int heroExp
    {
        get { return 0; }
    }

    public int teamExp
    {
        get { return 0; }
    }

    public bool canRestart
    {
        get { return false; }
    }

    public bool canAutoFight
    {
        get { return false; }
    }
    #endregion

    /// <summary>
    /// Left empty, so no start message is sent for a guide battle.
    /// </summary>
    public override void SendBattleStartMessage()
    {
    }

    /// <summary>
    /// The scene id is stored before StartBattle is called, while the music id is set only
    /// afterwards.
    /// </summary>
    public void InitBattleField(int sceneId)
    {
        battleSceneResId = sceneId;
        StartBattle();

        // Set after StartBattle, so StartBattle cannot see this music id.
        battleSceneBgmId = 8;
    }

    public override void StartBattle()
    {
        base.StartBattle();
        SceneModule.GetInstance().SetFirstpassTag("0");
    }

    /// <summary>
    /// The defender list is replaced by this single team, and every hero's live data and revive
    /// count are reset; InitChanllenger does the same for the challenger side.
    /// </summary>
    public void InitDefender(GameCombatTeam defenderTeam)
    {
        _defenderTeamList.Clear();
        _defenderTeamList.Add(defenderTeam);

        foreach (var item in defenderTeam)
        {
            item.ResetLiveData();
            item.resurrectionCount = 0;
        }
    }

    public void InitChanllenger(GameCombatTeam chanllengerTeam)
    {
        _chanllengerTeamList.Clear();
        _chanllengerTeamList.Add(chanllengerTeam);

        foreach (var item in chanllengerTeam)
        {
            item.ResetLiveData();
            item.resurrectionCount = 0;
        }
    }

    /// <summary>
    /// A guide battle always uses zone 0 from the scene module.
    /// </summary>
    protected override SteinCombatZoneData GetCombatZone
    {
        get { return SceneModule.GetInstance().GetCombatZone(0); }
    }

    public override void OnBattleWin()
    {
        base.OnBattleWin();
        // The completion timer is paused and isBattleComplete is set false, so the guide battle
        // skips the normal completion step.
        BattleCompleteWaitTimer.TogglePause();
        BattleCompleteHandle(true);
        // The fight view is closed at once; Release later sends the same close command again.
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Close, SteinModuleId.Fight, (int)EFightCommand.EFC_Release_Fight_View));
    }

    public override void OnBattleLost()
    {
        base.OnBattleLost();
        BattleCompleteWaitTimer.TogglePause();
        BattleCompleteHandle(false);
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Close, SteinModuleId.Fight, (int)EFightCommand.EFC_Release_Fight_View));
    }

    private void BattleCompleteHandle(bool win)
    {
        battleResult.isWin = win;
        battleResult.isBattleComplete = false;
    }

    public override void OnBattleComplete()
    {
        base.OnBattleComplete();
    }

    public override void Release()
    {
        // Marks that the guide has been played; the manager's Terminate clears it.
        GameBattleManager.GetInstance().havaGuide = true;
        // Closes the fight view before the base cleanup.
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Close, SteinModuleId.Fight, (int)EFightCommand.EFC_Release_Fight_View));
        base.Release();
    }

    /// <summary>
    /// All heroes on one side share a single owner object, made with -2 for challengers and -3 for
    /// defenders.
    /// </summary>
    public  void StartGuide()
    {
        GameCombatTeam challengerTeam = new GameCombatTeam();
        GameCombatTeam defenderTeam = new GameCombatTeam();
        // One owner per side is shared by all its heroes.
        LODMonster challengerOwner = new LODMonster(-2);
        LODMonster defenderOwner = new LODMonster(-3);

        // Each row gives a hero id, level, quality, star level, camp and addition string; any camp
        // other than Friendly goes to the defenders.
        foreach (var item in GuideBattleDataForm.GetInstance().GetAll())
        {
            HeroData heroData = GameHeroDataForm.GetInstance().GetData(item.heroId);
            GameHero gameHero = new GameHero(heroData, item.level, item.quality, item.starLevel, true);

            if (item.camp == CharacterCampType.Friendly)
            {
                gameHero.owner = challengerOwner;
                challengerTeam.Add(gameHero);
            }
            else
            {
                gameHero.owner = defenderOwner;
                defenderTeam.Add(gameHero);
            }

            // Additions are applied before SetupSkillProperty, so skill values include them.
            PropertyAddition(gameHero, item.propertyAddition);

            gameHero.heroProperty.SetupSkillProperty();
        }

        InitChanllenger(challengerTeam);
        InitDefender(defenderTeam);
        // Both teams are set up before InitBattleField, because it starts the battle.
        InitBattleField(5019);
    }

    /**
     * 属性加成
     */
    private void PropertyAddition(GameHero hero, string additionStr)
    {
        // propertyAddition = 动态属性ID，加成/特权属性值（100表示加成100%）；动态属性id;
        string[] additionArr = additionStr.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
        // Split never returns null, so these checks never apply; an empty string gives no entries.
        if (additionArr == null)
            return;

        // Example: "3,2000;4,500" gives two entries, adding 0.2 to property 3 and 0.05 to property
        // 4.
        foreach (string str in additionArr)
        {
            // Only the first two fields of an entry are read, so any text after a second comma is
            // ignored.
            string[] strArr = str.Split(new char[] { ',' });
            if (strArr == null)
                continue;

            // An entry without a comma, or with text that is not a number, throws here.
            int id = int.Parse(strArr[0]);
            // e.g. 5000 becomes 0.5.
            float Value = int.Parse(strArr[1]) / 10000f;
            // Each value is applied as a fraction under the addition-percent calculation type.
            hero.heroProperty.UpdateProperty((int)id, (int)(HeroProperty.ECalculateType.EAT_ADDITION_PERCENT), Value);
        }
    }
}
