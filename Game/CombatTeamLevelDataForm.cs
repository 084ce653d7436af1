/*
 * Loads team-level rows from a TXT source into a dictionary keyed by the level column and serves
 * them by level. Both row builders read the same columns. They map maxBobyPower and
 * recoverBobyPower onto the energy fields and the three arena rate columns onto float bonuses.
 * InitAllData fills the map through LoadAll, Unload empties it, and GetData reads only from it, so
 * every lookup returns null until the map has been filled.
 */
using System.Collections.Generic;
using UnityEngine;

public class CombatTeamLevelDataForm : ASteinDataForm
{
    private static CombatTeamLevelDataForm _instance;
    protected Dictionary<int, IClientData> _dataMap = new Dictionary<int, IClientData>();

    private CombatTeamLevelDataForm() { }

    /// <summary>
    /// Creates the one shared instance on the first call and returns that same instance afterwards.
    /// </summary>
    public static CombatTeamLevelDataForm GetInstance()
    {
        if (null == _instance)
        {
            _instance = new CombatTeamLevelDataForm();
        }
        return _instance;
    }

    public override string ItemKeyName
    {
        get { return "level"; }
    }

    public override SteinClientDataSource DataSource
    {
        get { return SteinClientDataSource.TXT; }
    }

    public override IClientData InternalGetClientData(string[] keyNames, string[] keyValues)
    {
        // ItemKeyName is "level", so key and level are read from the same column and always hold
        // the same number.
        return new CombatTeamLevelData()
        {
            key = ReadInt(ItemKeyName),
            level = ReadInt("level"),
            maxExp = ReadInt("maxExp"),
            maxEnergy = ReadInt("maxBobyPower"),
            recoverEnergy = ReadInt("recoverBobyPower"),
            heroMaxExp = ReadInt("heroMaxExp"),
            heroMaxLevel = ReadInt("heroMaxLevel"),
            hpAddition = ReadFloat("arenaHpRate"),
            interruptPercent = ReadFloat("arenaBreakRate"),
            healAddition = ReadFloat("arenaHealRate")
        };
    }

    public override IClientData InternalProcessData()
    {
        return new CombatTeamLevelData()
        {
            key = ReadInt(ItemKeyName),
            level = ReadInt("level"),
            maxExp = ReadInt("maxExp"),
            maxEnergy = ReadInt("maxBobyPower"),
            recoverEnergy = ReadInt("recoverBobyPower"),
            heroMaxExp = ReadInt("heroMaxExp"),
            heroMaxLevel = ReadInt("heroMaxLevel"),
            hpAddition = ReadFloat("arenaHpRate"),
            interruptPercent = ReadFloat("arenaBreakRate"),
            healAddition = ReadFloat("arenaHealRate")
        };
    }

    protected override void InitAllData()
    {
        List<IClientData> plotList = LoadAll();
        foreach (IClientData data in plotList)
        {
            // Dictionary.Add throws on a level that is already present, so a repeated level stops
            // the load at that row.
            _dataMap.Add(data.key, data);
        }
    }

    public override void Unload()
    {
        _dataMap.Clear();
    }

    public CombatTeamLevelData GetData(int id)
    {
        // Returns null for a level that was not loaded, and also when the stored entry is not a
        // CombatTeamLevelData.
        if (_dataMap.ContainsKey(id))
        {
            return _dataMap[id] as CombatTeamLevelData;
        }
        return null;
    }
}
