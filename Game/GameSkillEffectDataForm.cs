/*
 * Turns each skill effect row into the subtype of ASkillEffectDataBase that matches its type
 * column. It keeps the results in a singleton map keyed by the id column. Other forms fetch these
 * records through GetData, which indexes the map directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameSkillEffectDataForm : ASteinDataForm
{
    private static GameSkillEffectDataForm _instance;
    protected Dictionary<int, IClientData> _dataMap = new Dictionary<int, IClientData>();

    private GameSkillEffectDataForm()
    {
    }

    public override string ItemKeyName
    {
        get
        {
            return "id";
        }
    }

    public override SteinClientDataSource DataSource
    {
        get
        {
            return SteinClientDataSource.Game;
        }
    }

    public static GameSkillEffectDataForm GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GameSkillEffectDataForm();
        }
        return _instance;
    }

    /// <summary>
    /// The type is read first because CreateEffectData uses it to choose the concrete object. Only
    /// then are the shared fields and the four effect parameters set on it.
    /// </summary>
    public override IClientData InternalGetClientData(string[] keyNames, string[] keyValues)
    {
        SkillEffectType effectType = (SkillEffectType)base.ReadByte("type");
        ASkillEffectDataBase data = ASkillEffectDataBase.CreateEffectData(effectType);
        data.key = base.ReadInt(ItemKeyName);
        data.effectId = base.ReadInt(ItemKeyName);
        data.effectType = effectType;
        data.targetType = (EffectTargetType)base.ReadByte("targetType");
        data.hitType = (EffectHitType)base.ReadByte("hitType");
        data.SetEffectParam(base.ReadUTF8("param1"), base.ReadUTF8("param2"),
            base.ReadUTF8("param3"), base.ReadUTF8("param4"));
        data.skillEffectDesId = base.ReadInt("skillEffectDesId");

        data.triggerEffectId = base.ReadInt("triggerEffectId");
        data.triggerSkillId = base.ReadInt("triggerSkillId");

        return data;
    }

    /// <summary>
    /// Builds the same record as InternalGetClientData, handing the four param strings to the
    /// chosen subtype through SetEffectParam.
    /// </summary>
    public override IClientData InternalProcessData()
    {
        SkillEffectType effectType = (SkillEffectType)base.ReadByte("type");
		ASkillEffectDataBase data = ASkillEffectDataBase.CreateEffectData(effectType);
        data.key = base.ReadInt(ItemKeyName);
        data.effectId = base.ReadInt(ItemKeyName);
        data.effectType = effectType;
        data.targetType = (EffectTargetType)base.ReadByte("targetType");
        data.hitType = (EffectHitType)base.ReadByte("hitType");
        string str1 = base.ReadUTF8 ("param1");
		string str2 =base.ReadUTF8("param2");
		string str3 =base.ReadUTF8("param3");
		string str4 = base.ReadUTF8("param4");
		data.SetEffectParam(str1, str2, str3, str4);
      
	
		data.skillEffectDesId = base.ReadInt("skillEffectDesId");
		data.triggerEffectId = base.ReadInt("triggerEffectId");
        data.triggerSkillId = base.ReadInt("triggerSkillId");

        return data;
    }

    /// <summary>
    /// Unlike the other forms here, a duplicate id is caught and logged with its key. The first
    /// record for that id is kept and loading continues.
    /// </summary>
    protected override void InitAllData()
    {
        List<IClientData> list = LoadAll();
        foreach (IClientData item in list)
        {
            try
            {
                _dataMap.Add(item.key, item);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError ("[" +item.key + "]" + e.ToString ());
            }
        }
	
    }

    public override void Unload()
    {
        _dataMap.Clear();
    }

    /// <summary>
    /// There is no presence check: an id not in the map throws KeyNotFoundException, so
    /// GameSkillDataForm depends on every listed effect id existing here.
    /// </summary>
    public ASkillEffectDataBase GetData(int id)
    {
        return _dataMap[id] as ASkillEffectDataBase;
    }
}
