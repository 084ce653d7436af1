/*
 * Loads VIP level rows into a singleton dictionary keyed by level. It resolves the two description
 * ids through GameUILangDataForm and parses each level's function table with ParseVIPFunList.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameUserVipDataForm : ASteinDataForm
{
    private static GameUserVipDataForm _instance;
    protected Dictionary<int, GameUserVipData> _dataMap = new Dictionary<int, GameUserVipData>();

    private GameUserVipDataForm()
    {
    }

    public override string ItemKeyName
    {
        get
        {
            return "vipLevel";
        }
    }

    public override SteinClientDataSource DataSource
    {
        get
        {
            return SteinClientDataSource.Game;
        }
    }

    public static GameUserVipDataForm GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GameUserVipDataForm();
        }
        return _instance;
    }

    /// <summary>
    /// The sbyte vipLevel becomes the record's key, and the same level widened to int is the
    /// dictionary key later used by GetData.
    /// </summary>
    public override IClientData InternalGetClientData(string[] keyNames, string[] keyValues)
    {
        GameUserVipData data = new GameUserVipData();
        data.Level =base.ReadSByte("vipLevel");
        data.MaxExp =base.ReadInt("exp");
        data.baseDes = ((GameLangDataForm)GameUILangDataForm.GetInstance()).GetString(base.ReadInt("baseDes"));
        data.extensionDes = ((GameLangDataForm)GameUILangDataForm.GetInstance()).GetString(base.ReadInt("extraDes"));
        data.ParseVIPFunList(base.ReadUTF8("vipFunctionStr"));

        return data;
    }

    /// <summary>
    /// Builds the same record as InternalGetClientData.
    /// </summary>
    public override IClientData InternalProcessData()
    {
        GameUserVipData data = new GameUserVipData();
        data.Level = base.ReadSByte("vipLevel");
        data.MaxExp = base.ReadInt("exp");
        data.baseDes = ((GameLangDataForm)GameUILangDataForm.GetInstance()).GetString(base.ReadInt("baseDes"));
        data.extensionDes = ((GameLangDataForm)GameUILangDataForm.GetInstance()).GetString(base.ReadInt("extraDes"));
        data.ParseVIPFunList(base.ReadUTF8("vipFunctionStr"));

        return data;
    }

    /// <summary>
    /// A repeated level replaces the earlier record instead of throwing. Every loaded item must be
    /// a GameUserVipData, because the as cast gives null for any other type.
    /// </summary>
    protected override void InitAllData()
    {
        List<IClientData> list = LoadAll();
        foreach (IClientData item in list)
        {
            var data = item as GameUserVipData;
            if (_dataMap.ContainsKey(data.Level))
                _dataMap[data.Level] = data;
            else
                _dataMap.Add(data.Level, data);
        }
    }

    public override void Unload()
    {
        _dataMap.Clear();
    }


    /// <summary>
    /// Hands out the live map rather than a copy, so caller changes affect later lookups.
    /// </summary>
    public Dictionary<int, GameUserVipData> GetAll()
    {
        return _dataMap;
    }

    /// <summary>
    /// An unknown level logs an error and returns null.
    /// </summary>
    public GameUserVipData GetData(int key)
    {
        if (_dataMap.ContainsKey(key))
        {
            return _dataMap[key];
        }
        else
        {
            Debug.LogError("GameUserVipData: have no data key[" + key + "]");
            return null;
        }
    }
}
