using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chapter battle: the player's team against the monster groups of one plot, one combat per group
/// in the plot's order. The start goes to the server as message 14 and the result as message 23.
/// </summary>
public class PVEBattle : AGameBattle
{
    private PlotData _battlePlot;

    public override BattleType battleType
    {
        get { return BattleType.NormalPVE; }
    }

    public PlotData BattlePlot
    {
        get { return _battlePlot; }
    }

    public int heroExp
    {
        get { return _battlePlot == null ? 0 : _battlePlot.heroExp; }
    }

    /// <summary>
    /// The team earns the energy the plot costs, e.g. 6 + 2 gives 8, as the drop screen shows it.
    /// </summary>
    public int teamExp
    {
        get { return _battlePlot == null ? 0 : _battlePlot.energyCost + _battlePlot.joinEnergyCost; }
    }

    public bool canRestart
    {
        get { return true; }
    }

    /// <summary>
    /// Only a plot already passed with the best stars may fight by itself.
    /// </summary>
    public bool canAutoFight
    {
        get { return _battlePlot != null && GameChapterManager.GetInstance().canAutoFight(_battlePlot.plotId); }
    }

    /// <summary>
    /// Keeps the plot and builds one defender team per monster group of it; each hero's drop count
    /// is kept under the hero's hash code.
    /// </summary>
    public void Init(PlotData plot)
    {
        _battlePlot = plot;
        battleSceneResId = plot.sceneId;
        battleSceneBgmId = plot.bgmResId;

        _defenderTeamList.Clear();
        _defenderDropNum.Clear();
        foreach (int monsterId in plot.monsterIdArray)
        {
            MonsterData monster = MonsterDataForm.GetInstance().GetData(monsterId);
            LODMonster owner = new LODMonster(monster.monsterId);
            GameCombatTeam team = new GameCombatTeam();
            Dictionary<int, int> dropNum = new Dictionary<int, int>();
            for (int i = 0; i < monster.heroList.Length; i++)
            {
                HeroSimpleData heroSimple = monster.heroList[i];
                HeroData heroData = GameHeroDataForm.GetInstance().GetData(heroSimple.heroId);
                GameHero hero = new GameHero(heroData, heroSimple.level, heroSimple.quality, heroSimple.starLevel, true);
                hero.owner = owner;
                hero.ResetLiveData();
                team.Add(hero);
                // A monster group without a drop entry for this hero drops nothing from it.
                int drop = (monster.dropNumArray != null && i < monster.dropNumArray.Length) ? monster.dropNumArray[i] : 0;
                dropNum.Add(hero.GetHashCode(), drop);
            }
            _defenderTeamList.Add(team);
            _defenderDropNum.Add(dropNum);
        }
    }

    public void InitChanllenger(GameCombatTeam chanllengerTeam)
    {
        _chanllengerTeamList.Clear();
        _chanllengerTeamList.Add(chanllengerTeam);

        foreach (GameHero hero in chanllengerTeam)
        {
            hero.ResetLiveData();
            hero.resurrectionCount = 0;
        }
    }

    /// <summary>
    /// Asks the server to enter the plot; its answer (message 14) starts the battle.
    /// </summary>
    public override void SendBattleStartMessage()
    {
        MessageBase message = NetworkManager.GetInstance().GetMessage(MessageCommands.BATTLE_START_MESSAGE);
        message.writeInt(_battlePlot.plotId);
        message.writeByte(_battlePlot.plotType);
        NetworkManager.GetInstance().SendMessage(message);
    }

    /// <summary>
    /// Each combat is fought in the scene's combat zone of the same index.
    /// </summary>
    protected override SteinCombatZoneData GetCombatZone
    {
        get { return SceneModule.GetInstance().GetCombatZone(combatIndex); }
    }

    public override void OnBattleWin()
    {
        base.OnBattleWin();
        SendBattleResultMessage(1);
    }

    public override void OnBattleLost()
    {
        base.OnBattleLost();
        SendBattleResultMessage(0);
    }

    /// <summary>
    /// Plot id, plot type and the win flag; a win carries the battle log after them.
    /// </summary>
    private void SendBattleResultMessage(byte winFlag)
    {
        MessageBase message = NetworkManager.GetInstance().GetMessage(MessageCommands.PVE_BATTLE_RESULT_MESSAGE);
        message.writeInt(_battlePlot.plotId);
        message.writeByte(_battlePlot.plotType);
        message.writeByte(winFlag);
        if (winFlag == 1)
        {
            BattleLogBuilder.GetInstance().WriteLogMessage(message);
            BattleLogBuilder.GetInstance().Release();
        }
        NetworkManager.GetInstance().SendMessage(message);
    }
}
