/*
 * Arena result: no coin, no battle experience and no restart, with hero experience derived from
 * the player's level and levels captured from team type 2.
 */
using UnityEngine;

public class PVPBattleResult : ABattleResult
{
    public override BattleType battleType
    {
        get { return BattleType.NormalPVP; }
    }

    public override int battleExp
    {
        get { return GetBattleExp(); }
    }

    public override int coin
    {
        get { return 0;  }
    }

    private int GetBattleExp()
    {
        PVPBattle battle = GameBattleManager.GetInstance().CurBattle as PVPBattle;
        return 0;
    }

    public override int heroExp
    {
        get { return GetHeroExp(); }
    }

    /// <summary>
    /// Level times 2.3, truncated toward zero: level 10 gives 23, level 7 gives 16.
    /// </summary>
    private int GetHeroExp()
    {
        float exp = GameRolePlayer.GetInstance().level * 2.3f;
        return (int)exp;
    }

    public override bool canRestart
    {
        get { return GetCanRestart(); }
    }

    private bool GetCanRestart()
    {
        return false;
    }

    /// <summary>
    /// Counts coins only from defender units that are dead.
    /// </summary>
    private int GetCoin()
    {
        int returnVal = 0;
        RtsTeam team = (RtsTeam)GameBattleManager.GetInstance().curCombat.defenderTeam;
        foreach (ASteinCharacterBase character in team.units)
        {
            if (character.characterModel.IsDead)
                returnVal += character.characterModel.coins;
        }
        return returnVal;
    }

    /// <summary>
    /// Dictionary.Add throws on a repeated hero id, so the map must be empty when this runs, as the
    /// base Reset leaves the level map.
    /// </summary>
    public override void InitLevelMap()
    {
        GameTeamManager teamManager = GameRolePlayer.GetInstance().teamManager;
        GameHero[] heroArray = teamManager.GetTeam(2).ToArray();
        foreach (GameHero hero in heroArray)
        {
            _levelMap.Add(hero.heroId, hero.Level);
        }
    }

    public override void InitExpMap()
    {
        GameTeamManager teamManager = GameRolePlayer.GetInstance().teamManager;
        GameHero[] heroArray = teamManager.GetTeam(2).ToArray();
        foreach (GameHero hero in heroArray)
        {
            _expMap.Add(hero.heroId, hero.CurExp);
        }
    }
}
