/*
 * Builds buff definitions from a CFG source and serves them by id under one of three cache modes.
 * Each row becomes a SkillBuffData with its type, its timing fields, an overlay rule, a list of
 * effect records resolved by id, and a view record. InternalGetClientData resolves those links
 * through the shared SteinClientDataBase. InternalProcessData goes straight to the effect and view
 * form singletons, so those forms are queried while each buff row is built. GetData then chooses
 * its lookup path from CacheType.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class GameBuffDataForm : ASteinDataForm
{
    protected static GameBuffDataForm _instance;

    protected Dictionary<int, IClientData> _dataMap = new Dictionary<int, IClientData>();

    private GameBuffDataForm() { }

    public override string ItemKeyName
    {
        get { return "id"; }
    }

    public override SteinClientDataSource DataSource
    {
        get { return SteinClientDataSource.CFG; }
    }

    public static GameBuffDataForm GetInstance()
    {
        if (null == _instance)
        {
            _instance = new GameBuffDataForm();
        }
        return _instance;
    }

    public override IClientData InternalGetClientData(string[] keyNames, string[] keyValues)
    {
        SkillBuffData data = new SkillBuffData();
        // id and key come from the same column, so the map key always equals the buff id.
        data.id = data.key = ReadInt(ItemKeyName);

        data.buffType = (BuffType)ReadByte("buffType");

        data.duration = ReadMSTime("lastTime");
        data.interval = ReadMSTime("intervalTime");
        data.delay = ReadMSTime("delayTime");

        data.overlayType = (BuffOverlayType)ReadByte("overlyState");
        // The effect column holds comma-separated ids. Each id is looked up in turn and appended,
        // so effectList keeps the order of the column.
        int[] effectIds = ReadIdList("buffEffectListStr", ',');

        GameBuffEffectDataForm best = SteinClientDataBase.GetInstance().GetGameData(
            ClientDataType.CIENT_DATA_BUFF_EFFECT, SteinClientDataSource.Any)
            as GameBuffEffectDataForm;

        foreach (int effectId in effectIds)
        {
            data.effectList.Add(best.GetClientData(effectId) as ABuffEffectData);   
        }

        data.viewData = SteinClientDataBase.GetInstance().GetClientData(
            ClientDataType.CIENT_DATA_BUFF_VIEW, ReadInt("clientViewID")) 
            as BuffViewData;

        return data;
    }

    public override IClientData InternalProcessData()
    {
        SkillBuffData data = new SkillBuffData();
        data.id = data.key = ReadInt(ItemKeyName);

        data.buffType = (BuffType)ReadByte("buffType");

        data.duration = ReadMSTime("lastTime");
        data.interval = ReadMSTime("intervalTime");
        data.delay = ReadMSTime("delayTime");

        data.overlayType = (BuffOverlayType)ReadByte("overlyState");
        int[] effectIds = ReadIdList("buffEffectListStr", ',');
        
        foreach (int effectId in effectIds)
        {
            // The effect form's GetData returns null for an unknown id, and that null is still
            // added to the list.
            data.effectList.Add(GameBuffEffectDataForm.GetInstance().GetData(effectId));
        }

        // For id -1 the view form returns null without logging, which leaves the buff with no view
        // record.
        data.viewData = GameBuffViewDataForm.GetInstance().GetData(ReadInt("clientViewID"));

        return data;
    }

    protected override void InitAllData()
    {
        List<IClientData> rawDataList = LoadAll();

        foreach (IClientData data in rawDataList)
        {
            // Add throws on a repeated key. The catch logs the error and keeps the first row, so
            // the load carries on.
            try
            {
                _dataMap.Add(data.key, data);
            }
            catch (Exception ex)
            {
                Debug.Log("[" + data.key + "]" + ex.ToString());
            }
        }
    }

    public override void Unload()
    {
        _dataMap.Clear();
    }

    public SkillBuffData GetData(int id)
    {
        // LoadOnStartUp reads only the preloaded map. Cache fills the map lazily from the base
        // form on a miss. NoCache asks the base form on every call.
        switch (CacheType)
        {
            case DataFormCacheType.LoadOnStartUp:
                try
                {
                    return _dataMap[id] as SkillBuffData;
                }
                catch (Exception ex)
                {
                    // A missing id raises KeyNotFoundException, which is logged and turned into a
                    // null result.
                    Debug.Log("[" + id + "]" + ex.ToString());

                    return null;
                }
            case DataFormCacheType.Cache:
                {
                    if (_dataMap.ContainsKey(id))
                    {
                        return _dataMap[id] as SkillBuffData;
                    }
                    // base.GetClientData(id) 完成从FormList中get数据的作用
                    SkillBuffData data = base.GetClientData(id) as SkillBuffData;

                    // The base lookup result is stored even when it is null, so later calls for
                    // that id get null from the map without asking the base form again.
                    if (CacheType == DataFormCacheType.Cache)
                    {
                        _dataMap.Add(id, data);
                    }

                    return data;
                }
            case DataFormCacheType.NoCache:
                return base.GetClientData(id) as SkillBuffData;
            default:
                break;
        }

        return null;
    }
}
