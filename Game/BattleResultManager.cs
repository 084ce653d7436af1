/*
 * Lazily created single instance holding damage totals and a coin total computed from the defender
 * team of the current combat.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleResultManager
{
    protected static BattleResultManager _instance;

    private Dictionary<int, int> damageMap = new Dictionary<int, int>();

    private List<AItem> goodsList = new List<AItem>();

    protected BattleResultManager() { }

    public static BattleResultManager GetInstance()
    {
        if(_instance == null)
        {
            _instance = new BattleResultManager();
        }
        return _instance;
    }

    public int coin
    {
        get { return GetCoin(); }
    }

    public void InitGoodsList(string str)
    {
        int[] ids = SteinGeneralUtils.ParseIdList(str, ',');
    }
    /// <summary>
    /// Sums the coins of every defender unit, alive or dead; the defender team must be an RtsTeam
    /// or the cast throws.
    /// </summary>
    private int GetCoin()
    {
        int returnVal = 0;
        RtsTeam team = (RtsTeam)GameBattleManager.GetInstance().curCombat.defenderTeam;
        foreach (ASteinCharacterBase character in team.units)
        {
            returnVal += character.characterModel.coins;
        }
        return returnVal;
    }

    /// <summary>
    /// Only existing sprite ids accumulate; unknown ids are ignored.
    /// </summary>
    public void UpdateDamage(int spriteId, int value)
    {
        if (!damageMap.ContainsKey(spriteId)) return;
        int curVal = damageMap[spriteId];
        damageMap[spriteId] = curVal + value;
    }

    public void Reset()
    {
        damageMap.Clear();
        goodsList.Clear();
    }
}
