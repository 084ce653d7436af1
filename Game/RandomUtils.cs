/*
 * Random numbers for battle logic. In NormalPVE and Expedition battles, values come from local
 * generators. In every other battle type, they come from a seed that PVPManager stores per camp
 * and scene position. Range and Next read the current battle type on every call to choose the
 * source.
 */
using System;
using UnityEngine;

public class RandomUtils
{
    int seed;
    System.Random random;
    private ASteinCharacterBase _owner;

    public RandomUtils(int seed, ASteinCharacterBase owner)
    {
        this.seed = seed;
        random = new System.Random(seed);
        _owner = owner;
    }

    public RandomUtils()
    {

    }

    /// <summary>
    /// Static helper. In PVE and Expedition it returns UnityEngine.Random.Range, with max excluded
    /// for ints. Otherwise it returns the caster's stored PVP seed as it is, and min and max are
    /// not applied.
    /// </summary>
    public static int Range(int min, int max,ASteinCharacterBase caster)
    {
        int randomTmp = 0;

        BattleType battleType = GameBattleManager.GetInstance().CurBattle.battleType;
        if (battleType == BattleType.NormalPVE|| battleType == BattleType.Expedition)
        {
            randomTmp = UnityEngine.Random.Range(min, max);
        }
        else
        {
            randomTmp = PVPManager.GetInstance().GetSeed(caster.campType, caster.characterModel.scenePos);
        }

        return randomTmp;
    }


    

    public int Seed
    {
        get
        {
            return seed;
        }
    }

    public int Next(int maxValue)
    {
        int randomValue = 0;

        BattleType battleType = GameBattleManager.GetInstance().CurBattle.battleType;
        if (battleType == BattleType.NormalPVE || battleType == BattleType.Expedition)
        {
            randomValue = PVENext(maxValue);
        }
        else
        {
            randomValue = PVPNext(maxValue);
        }

        return randomValue;
    }

    /// <summary>
    /// Reads the owner's stored seed, transforms it and stores the result back as the next seed.
    /// Example: stored 1 gives |7000| * 7 = 49000, then 49000 / 3 = 16333 by integer division, then
    /// 16333 % 10 = 3. So it returns 3 and the next call starts from 3.
    /// </summary>
    public int PVPNext(int maxValue)
    {
        seed = PVPManager.GetInstance().GetSeed(_owner.campType, _owner.characterModel.scenePos);
        seed = Mathf.Abs((seed + 6999)) * 7 / 3 % maxValue;
        PVPManager.GetInstance().SetSeed(_owner.campType, _owner.characterModel.scenePos, seed);
        return seed;
    }

    /// <summary>
    /// Uses the System.Random created from the constructor seed, so the same seed repeats the same
    /// sequence.
    /// </summary>
    public int PVENext(int maxValue)
    {
        return random.Next(maxValue);
    }
}
