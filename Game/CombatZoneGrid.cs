/*
 * Serializable combat zone grid cell, walkable by default, positioned relative to its zone object.
 */
using System;
using UnityEngine;

[Serializable]
public class CombatZoneGrid
{       
    public static readonly Vector2 GridSize = new Vector2(1f,1f);

    /// <summary>
    /// position.y maps to world X and position.x to world Z, plus half a cell: cell (x=2,y=1) of a
    /// zone at the origin centres on (1.5,0,2.5).
    /// </summary>
    public Vector3 center
    {
        get
        {
            return zone.transform.position + 
            new Vector3(GridSize.x * position.y, 0, GridSize.x * position.x)
            +new Vector3( GridSize.y /2, 0 ,GridSize.x / 2);
        }
    }
    public bool walkable = true;
    public GameObject zone;
    public Vector2 position;
    public CombatZoneGrid(GameObject zone)
    {
        this.zone = zone;
    }
}
