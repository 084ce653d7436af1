/*
 * Plain data record for a guide-battle unit: hero, camp, quality, stars, level and property
 * additions, with a settable lookup key.
 */
using UnityEngine;

public class GuideBattleData : IClientData
{
    #region data field
    public int heroId;
    public CharacterCampType camp;
    public byte quality;
    public byte starLevel;
    public short level;
    public string propertyAddition;

    public GuideBattleData()
    {
        
    }

    #endregion

    #region IClientData implementation
    public int key { get; set; }
    #endregion
}
