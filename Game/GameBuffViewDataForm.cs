/*
 * Loads buff view rows from a TXT source, each pairing an id with a visual effect id, and serves
 * them by id from a dictionary that InitAllData fills. Both row builders read the same two
 * columns.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class GameBuffViewDataForm : ASteinDataForm
{
    protected static GameBuffViewDataForm _instance;

    protected Dictionary<int, IClientData> _dataMap = new Dictionary<int, IClientData>();

    public GameBuffViewDataForm() { }

    public override string ItemKeyName
    {
        get { return "id"; }
    }

    public override SteinClientDataSource DataSource
    {
        get { return SteinClientDataSource.TXT; }
    }

    public static GameBuffViewDataForm GetInstance()
    {
        if (null == _instance)
        {
            _instance = new GameBuffViewDataForm();
        }
        return _instance;
    }

    public override IClientData InternalGetClientData(string[] keyNames, string[] keyValues)
    {
        return new BuffViewData
        {
            key = ReadInt(ItemKeyName),
            viewEffectId = ReadInt("buffEffectId"),
        };
    }

    public override IClientData InternalProcessData()
    {
        return new BuffViewData
        {
            key = ReadInt(ItemKeyName),
            viewEffectId = ReadInt("buffEffectId"),
        };
    }

    protected override void InitAllData()
    {
        List<IClientData> rawDataList = LoadAll();
        foreach (IClientData data in rawDataList)
        {
            // A repeated id makes Add throw, which ends the load.
            _dataMap.Add(data.key, data);
        }
    }

    public override void Unload()
    {
        _dataMap.Clear();
    }

    public BuffViewData GetData(int id)
    {
        try
        {
            return _dataMap[id] as BuffViewData;
        }
        catch (Exception ex)
        {
            // Id -1 returns null without any log, while every other missing id logs the exception
            // before returning null.
            if (id != -1)
            {
                Debug.LogError("[" + id + "]" + ex.ToString());
            }
            return null;
        }
    }
}
