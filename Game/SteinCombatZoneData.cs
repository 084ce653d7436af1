/*
 * Combat zone component holding a flat array of grid cells plus lists of challenger and defender
 * unit placements.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SteinCombatZoneData:MonoBehaviour
{
    public int index;
    public Vector3 center; 
    public Vector3 size;
    public int size2DX;
    public int size2DZ;
    public CombatZoneGrid[] grids;
    public List<CombatUnitTransform> challengerFront = new List<CombatUnitTransform>();
    public List<CombatUnitTransform> defenderFront = new List<CombatUnitTransform>();
    /// <summary>
    /// Cells are stored row by row with size2DX per row: in a 4-wide zone, (x=1,y=2) is index 4*2+1
    /// = 9.
    /// </summary>
    public CombatZoneGrid GetGrid(int x, int y)
    {
        int index = this.size2DX * y + x;
        return this.grids[index]; 
    }
  
    /// <summary>
    /// Allocates sizeX * sizeY slots; every cell is null until assigned, and sizeY is kept in
    /// size2DZ.
    /// </summary>
    public void SetupGrids(int sizeX, int sizeY)
    {
        this.size2DX = sizeX;
        this.size2DZ = sizeY;
        this.grids = new CombatZoneGrid[sizeX * sizeY];      
    }
}


[Serializable]
public class CombatUnitTransform
{
    public Vector3 positon;
    public Quaternion rotation;
    public Vector3 relativePos;

    public CombatUnitTransform(Vector3 positon, Vector3 eularRotation)
    {
        this.positon = positon;
        // rotation starts as the default quaternion and is then set from Euler angles; relativePos
        // stays zero.
        rotation.eulerAngles = eularRotation;        
    }
    public CombatUnitTransform(Vector3 positon, Vector3 relativePos ,Quaternion rotation)
    {
        this.positon = positon;
        this.rotation = rotation;
        this.relativePos = relativePos; 
    }
}
