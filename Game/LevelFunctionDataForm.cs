/*
 * Loads functions unlocked by a condition from the DORIS source into a map, with names and
 * descriptions resolved through GameUILangDataForm. InitAllData lets a later row replace an
 * earlier one with the same key. GetData logs and returns null for an unknown key, GetAll hands
 * out the live map, and GetUnLockFunctionId scans it for the function a level unlocks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelFunctionDataForm : ASteinDataForm
{
    private static LevelFunctionDataForm _instance = null;

    private LevelFunctionDataForm() { }

    protected Dictionary<int, LevelFunctionData> _dataMap = new Dictionary<int, LevelFunctionData>();

    public override string ItemKeyName
    {
        get
        {
            return "id";
        }
    }

    public override SteinClientDataSource DataSource
    {
        get { return SteinClientDataSource.DORIS; }
    }

    public static LevelFunctionDataForm GetInstance()
    {
        if (_instance == null)
        {
            _instance = new LevelFunctionDataForm();
        }

        return _instance;
    }

    public override IClientData InternalGetClientData(String[] keyNames, String[] keyValues)
    {
        return new LevelFunctionData()
        {
            funId = this.ReadInt("id"),
            iconId = this.ReadInt("icon"),
            name = GameUILangDataForm.GetInstance().GetString(this.ReadInt("name")),
            des = GameUILangDataForm.GetInstance().GetString(this.ReadInt("description")),
            conditionType = this.ReadSByte("conditionType"),
            conditionValue = this.ReadInt("conditionValue")
        };
    }

    public override IClientData InternalProcessData()
    {
        return new LevelFunctionData()
        {
            funId = this.ReadInt("id"),
            iconId = this.ReadInt("icon"),
            name = GameUILangDataForm.GetInstance().GetString(this.ReadInt("name")),
            des = GameUILangDataForm.GetInstance().GetString(this.ReadInt("description")),
            conditionType = this.ReadSByte("conditionType"),
            conditionValue = this.ReadInt("conditionValue")
        };
    }

    protected override void InitAllData()
    {
        List<IClientData> datas = this.LoadAll();
        foreach (LevelFunctionData data in datas)
        {
            // Duplicate keys overwrite instead of throwing, so the last row loaded for a key wins.
            if(_dataMap.ContainsKey(data.key))
            {
                _dataMap[data.key] = data;
            }
            else
            { 
                _dataMap.Add(data.key,data);
            }
        }
    }

    public override void Unload()
    {
        _dataMap.Clear();
    }

    public Dictionary<int, LevelFunctionData> GetAll()
    {
        // Returns the map itself, not a copy, so a caller's changes also alter what GetData and
        // GetUnLockFunctionId see.
        return _dataMap;
    }

    public LevelFunctionData GetData(int key)
    {
        if(_dataMap.ContainsKey(key))
        {
            return _dataMap[key];
        }

        Debug.LogError("LevelFunctionData: have no data key[" + key + "]");
        return null;
    }


    /// <summary>
    /// Only conditionType 0 is checked, as an exact level match, and other types are skipped. With
    /// a row (funId 12, type 0, value 10), level 10 returns 12 and level 11 returns -1. If several
    /// rows match, the first in Dictionary enumeration order wins.
    /// </summary>
    public int GetUnLockFunctionId(int level)
    {
        foreach(LevelFunctionData data in _dataMap.Values)
        {
            sbyte type = data.conditionType;
            switch(type)
            {
                case 0:
                    if(level == data.conditionValue)
                    {
                        return data.funId;
                    }
                    break;
            }
        }

        return -1;
    }
}
