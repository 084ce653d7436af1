/*
 * Expedition result: no coin, experience or restart, with levels and experience captured from team
 * type 7.
 */
using UnityEngine;

public class ExpeditionBattleResult : ABattleResult
{
    public override BattleType battleType
    {
        get { return BattleType.Expedition; }
    }

    public override int coin
    {
        get { return 0; }
    }

    public override int battleExp
    {
        get { return 0; }
    }

    public override int heroExp
    {
        get { return 0; }
    }

    public override bool canRestart
    {
        get { return false; }
    }

    /// <summary>
    /// Dictionary.Add throws on a repeated hero id, so the level map must be empty when this runs;
    /// InitExpMap has the same rule for its map.
    /// </summary>
    public override void InitLevelMap()
    {
        GameTeamManager teamManager = GameRolePlayer.GetInstance().teamManager;
        GameHero[] heroArray = teamManager.GetTeam(7).ToArray();
        foreach (GameHero hero in heroArray)
        {
            _levelMap.Add(hero.heroId, hero.Level);
        }
    }

    public override void InitExpMap()
    {
        GameTeamManager teamManager = GameRolePlayer.GetInstance().teamManager;
        GameHero[] heroArray = teamManager.GetTeam(7).ToArray();
        foreach (GameHero hero in heroArray)
        {
            _expMap.Add(hero.heroId, hero.CurExp);
        }
    }
}
