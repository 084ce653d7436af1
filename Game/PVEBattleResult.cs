/*
 * Normal PVE result: experience and restart permission come from the current battle, which must be
 * a PVEBattle, and coin is whatever AddRewardCoin accumulated. Levels and experience are captured
 * from the player's current team, with errors collected rather than thrown.
 */
using UnityEngine;

public class PVEBattleResult : ABattleResult
{
    public override BattleType battleType
    {
        get { return BattleType.NormalPVE; }
    }

    public override int battleExp
    {
        get { return GetBattleExp(); }
    }

    public override int coin
    {
        get { return _coin; }
    }

    private int GetBattleExp()
    {
        // The as-cast gives null when the current battle is not a PVEBattle, and the property
        // access then throws.
        PVEBattle battle = GameBattleManager.GetInstance().CurBattle as PVEBattle;
        return battle.teamExp;
    }

    public override int heroExp
    {
        get { return GetHeroExp(); }
    }

    /// <summary>
    /// Splits the battle's hero experience evenly over the captured heroes with integer division,
    /// e.g. 100 over 3 gives 33; an empty level map divides by zero.
    /// </summary>
    private int GetHeroExp()
    {
        PVEBattle battle = GameBattleManager.GetInstance().CurBattle as PVEBattle;
        int heroExp = battle.heroExp / _levelMap.Count;
        return heroExp;
    }

    public override bool canRestart
    {
        get { return GetCanRestart(); }
    }

    private bool GetCanRestart()
    {
        PVEBattle battle = GameBattleManager.GetInstance().CurBattle as PVEBattle;
        return battle.canRestart;
    }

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
	/// A filled map on entry is reported as a missed Reset and then cleared before refilling; any
	/// failure is passed to ExceptionCollector instead of propagating.
	/// </summary>
	public override void InitLevelMap()
	{
		try {
            if (_levelMap.Count != 0)
            {
                ExceptionCollector.CollectException(new System.Exception("InitLevelMap befor init _levelMap count [" + _levelMap.Count + "] not 0,check reset method!!"));
            }
            _levelMap.Clear();
            GameTeamManager teamManager = GameRolePlayer.GetInstance().teamManager;
			GameHero[] heroArray = teamManager.GetTeam(teamManager.currentTeamType).ToArray ();
			foreach(GameHero hero in heroArray)
			{
				_levelMap.Add(hero.heroId, hero.Level);
			}
		}catch(System.Exception ex)
		{
			ExceptionCollector.CollectException (new System.Exception (ex.ToString (), ex));
		}
	}

	/// <summary>
	/// Same pattern as InitLevelMap, applied to each hero's current experience.
	/// </summary>
	public override void InitExpMap()
	{
        try {
            if (_expMap.Count != 0)
            {
                ExceptionCollector.CollectException(new System.Exception("InitExpMap befor init _expMap count [" + _expMap.Count + "] not 0,check reset method!!"));
            }
            _expMap.Clear();
            GameTeamManager teamManager = GameRolePlayer.GetInstance().teamManager;
			GameHero[] heroArray = teamManager.GetTeam(teamManager.currentTeamType).ToArray ();
			foreach(GameHero hero in heroArray)
			{
				_expMap.Add(hero.heroId, hero.CurExp);
			}
		}catch(System.Exception ex)
		{
			ExceptionCollector.CollectException (new System.Exception (ex.ToString (), ex));
		}
	}
}
