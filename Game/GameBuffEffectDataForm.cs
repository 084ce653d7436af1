/*
 * Builds buff effect records from a CFG source and serves them by id. The buffEffectType column
 * decides which concrete effect class ABuffEffectData.CreateEffectData makes. Each record then
 * gets its id, key, type, four raw parameter strings and a trigger skill id. InitAllData skips
 * null records, which InternalProcessData returns when the factory makes nothing for a type, and
 * GetData turns a missing id into a logged null.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class GameBuffEffectDataForm : ASteinDataForm
{
    protected static GameBuffEffectDataForm _instance;

    protected Dictionary<int, IClientData> _dataMap = new Dictionary<int, IClientData>();

    public GameBuffEffectDataForm()
    { }

    public override string ItemKeyName
    {
        get { return "id"; }
    }

    public override SteinClientDataSource DataSource
    {
        get { return SteinClientDataSource.CFG; }
    }

    public static GameBuffEffectDataForm GetInstance()
    {
        if (null == _instance)
        {
            _instance = new GameBuffEffectDataForm();
        }
        return _instance;
    }

    public override IClientData InternalGetClientData(string[] keyNames, string[] keyValues)
    {
        BuffEffectType type = (BuffEffectType)ReadByte("buffEffectType");
        ABuffEffectData data = ABuffEffectData.CreateEffectData(type);
        data.id = data.key = ReadInt(ItemKeyName);
        data.buffEffectType = type;

        // The four parameters are handed to the effect object as raw text, in param1 to param4
        // order.
        data.SetBuffEffectParam(
            new string[4] { ReadUTF8("param1"), ReadUTF8("param2"), ReadUTF8("param3"), ReadUTF8("param4")});

        data.triggerSkillId = ReadInt("triggerSkillId");

        return data;
    }

    public override IClientData InternalProcessData()
    {
        BuffEffectType type = (BuffEffectType)ReadByte("buffEffectType");
        ABuffEffectData data = ABuffEffectData.CreateEffectData(type);

        // Returning null here lets InitAllData drop the row instead of storing a half-built
        // record.
        if (data == null)
        {
            Debug.LogError("GameBuffEffectDataForm Process NULL DATA!");
            return null;
        }

        data.id = data.key = ReadInt(ItemKeyName);
        data.buffEffectType = type;

        data.SetBuffEffectParam(
            new string[4] { ReadUTF8("param1"), ReadUTF8("param2"), ReadUTF8("param3"), ReadUTF8("param4") });

        data.triggerSkillId = ReadInt("triggerSkillId");

        return data;
    }

    protected override void InitAllData()
    {
        List<IClientData> rawDataList = LoadAll();
        foreach (IClientData data in rawDataList)
        {
            if (data != null)
            {
                // A non-null record whose key is already present still makes Add throw, which ends
                // the load.
                _dataMap.Add(data.key, data);
            }
        }
    }

    public override void Unload()
    {
        _dataMap.Clear();
    }
    public ABuffEffectData GetData(int effectId)
    {
        try
        {
            return _dataMap[effectId] as ABuffEffectData;
        }
        catch (Exception ex)
        {
            Debug.LogError("[" + effectId + "]" + ex.ToString());

            return null;
        }
    }
}
