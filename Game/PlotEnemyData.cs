/*
 * Holds data for an enemy shown on a plot: a hero built from an id, plus a boss flag.
 */
using UnityEngine;

/// <summary> ≤“Æ∞æﬂœ¬µ˝≥ˆ µ√‹µ–»Àµƒ ˝æ› </summary>

public class PlotEnemyData
{
    public PlotEnemyHeroData heroData;
    public bool isBoss;

}
public class PlotEnemyHeroData : HeroData
{
    public PlotEnemyHeroData(int id)
        : base()
    {
        heroId = id;
    }
}
