/*
 * Turns each skill row into a SkillData, resolving language ids to text and linking the skill to
 * its view data and effect records held by other forms. The row's skillId serves as both key and
 * id. InternalProcessData reads the linked records through GameSkillViewDataForm and
 * GameSkillEffectDataForm, whose GetData index their maps directly, so those forms must already be
 * loaded before skill rows are processed. InitAllData stores the loaded records in _dataMap, and
 * GetData returns them cast to SkillData.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameSkillDataForm : ASteinDataForm
{
    private static GameSkillDataForm _instance;
    protected Dictionary<int, IClientData> _dataMap = new Dictionary<int, IClientData>();

    public GameSkillDataForm()
    {
    }

    public static GameSkillDataForm GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GameSkillDataForm();
        }
        return _instance;
    }

    public override string ItemKeyName
    {
        get
        {
            return "skillId";
        }
    }

    public override SteinClientDataSource DataSource
    {
        get
        {
            return SteinClientDataSource.Game;
        }
    }

    /// <summary>
    /// Builds a skill from the current row. It reaches the view and effect records through
    /// SteinClientDataBase by ClientDataType rather than through the forms' singletons.
    /// </summary>
    public override IClientData InternalGetClientData(string[] keyNames, string[] keyValues)
    {
        
        SkillData skill = new SkillData();
        skill.key = base.ReadInt(ItemKeyName);
        
        skill.id =base.ReadInt(ItemKeyName);
        int lang =base.ReadInt("skillName");
        skill.name = ManualLangCommon.GetString(lang);
        skill.skillLevelOffset =base.ReadInt("basicLevel");
        skill.castDistance =base.ReadFloat("attackDistance");
        // The action object is chosen by skillType and then configured from the three skillParam
        // strings, so the type must map to an action before its parameters can be set.
        skill.skillActionData = ASkilllActionData.GetActionData((SkillActionType)base.ReadByte("skillType"));
        skill.skillActionData.SetupActionParam(base.ReadUTF8("skillParam1"), base.ReadUTF8("skillParam2"), base.ReadUTF8("skillParam3"));
        skill.castType = (SkillCastType)base.ReadByte("castType");
        skill.icon =base.ReadInt("skillIconId");
        // GetTargetParam picks a parameter object from the select type. When it returns null, the
        // three selectParam columns are left unread.
        skill.targetParam = ASkillTargetParamBase.GetTargetParam((SkillTargetAreaType)base.ReadByte("selectType"));
        if (skill.targetParam != null)
        {
            skill.targetParam.ParseParams(base.ReadUTF8("selectParam1"), base.ReadUTF8("selectParam2"), base.ReadUTF8("selectParam3"));
        }
        skill.effectTargetParam = ASkillTargetParamBase.GetTargetParam((SkillTargetAreaType)base.ReadSByte("actTargetType"));
        if (skill.effectTargetParam != null)
        {
            skill.effectTargetParam.ParseParams(base.ReadUTF8("actTargetParam1"), base.ReadUTF8("actTargetParam2"), base.ReadUTF8("actTargetParam3"));
        }

        skill.damageType = (SkillDamageType)base.ReadByte("damageType");
        skill.prepareTime =base.ReadMSTime("clientLeadTime");
        skill.leadTime =base.ReadMSTime("leadTime");
        skill.endSkillTime =base.ReadMSTime("endSkillTime");
        int viewId =base.ReadInt("clientEffectId");
        // The view comes back through an as cast, so a record that is not a SkillViewData is
        // passed on as null.
        skill.SetSkillView(SteinClientDataBase.GetInstance().GetClientData(ClientDataType.SkillView, viewId, null) as SkillViewData);
        skill.castConstrain = (CharacterSpecialStateType)base.ReadInt("stateCastLimit");
        // The raw effect id string is kept alongside the resolved effectDataList built below.
        skill.effectIdStr = base.ReadUTF8("skillEffectIdStr");
        // As in InternalProcessData, a null parsed id list leaves effectDataList empty.
        int[] effectIds = base.ReadIdList("skillEffectIdStr", ',');
        GameSkillEffectDataForm effectData =SteinClientDataBase.GetInstance().GetGameData(ClientDataType.SkillEffect) as GameSkillEffectDataForm;
        foreach (int effectId in effectIds ?? new int[0])
        {
            skill.effectDataList.Add(effectData.GetClientData(effectId) as ASkillEffectDataBase);
        }
        skill.comboSkillList =base.ReadIdList("skillIdStr", ',');
        skill.energyRecovery =base.ReadInt("recoveryMp");
        int desId =base.ReadInt("skillDes");
        skill.skillDes = ManualLangCommon.GetString(desId);
        int upDesId =base.ReadInt("levelUpDes");
        skill.levelUpDes =((GameLangDataForm)GameSkillLangDataForm.GetInstance()).GetString(upDesId);
        skill.skillDelayTime =base.ReadMSTime("deadDelayTime");
        skill.nextSkillInterval = base.ReadMSTime("nextSkillCastTime");
        skill.skillDetailDesFlag = base.ReadFloatArray("skillDetailDes", ',');

        return skill;
    }

    /// <summary>
    /// Main row parser. Unlike the method above, it resolves the skill name through
    /// GameSkillLangDataForm and gets its linked records through the forms' singletons.
    /// </summary>
    public override IClientData InternalProcessData()
    {
        SkillData skill = new SkillData();
        skill.key =base.ReadInt(ItemKeyName);
        skill.id =base.ReadInt(ItemKeyName);
        int lang =base.ReadInt("skillName");
        skill.name = ((GameLangDataForm)GameSkillLangDataForm.GetInstance()).GetString(lang);
        skill.skillLevelOffset =base.ReadInt("basicLevel");
        skill.castDistance =base.ReadFloat("attackDistance");
        skill.skillActionData = ASkilllActionData.GetActionData((SkillActionType)base.ReadByte("skillType"));
        skill.skillActionData.SetupActionParam(base.ReadUTF8("skillParam1"), base.ReadUTF8("skillParam2"), base.ReadUTF8("skillParam3"));
        skill.castType = (SkillCastType)base.ReadByte("castType");
        skill.icon =base.ReadInt("skillIconId");
        skill.targetParam = ASkillTargetParamBase.GetTargetParam((SkillTargetAreaType)base.ReadByte("selectType"));
        if (skill.targetParam != null)
        {
            skill.targetParam.ParseParams(base.ReadUTF8("selectParam1"), base.ReadUTF8("selectParam2"), base.ReadUTF8("selectParam3"));
        }
        skill.effectTargetParam = ASkillTargetParamBase.GetTargetParam((SkillTargetAreaType)base.ReadSByte("actTargetType"));
        if (skill.effectTargetParam != null)
        {
            skill.effectTargetParam.ParseParams(base.ReadUTF8("actTargetParam1"), base.ReadUTF8("actTargetParam2"), base.ReadUTF8("actTargetParam3"));
        }
        skill.damageType = (SkillDamageType)base.ReadByte("damageType");
        skill.prepareTime = base.ReadMSTime("clientLeadTime");
        skill.leadTime = base.ReadMSTime("leadTime");
        skill.endSkillTime = base.ReadMSTime("endSkillTime");
        int viewId =base.ReadInt("clientEffectId");
        // GetData returns null for a viewId of -1, so such a row passes null here; any other id
        // that is not loaded throws.
        skill.SetSkillView(GameSkillViewDataForm.GetInstance().GetData(viewId));
        skill.castConstrain = (CharacterSpecialStateType)base.ReadInt("stateCastLimit");
        skill.effectIdStr = base.ReadUTF8("skillEffectIdStr");
        // Ids are split on commas. For example, "101,102" adds effect records 101 and 102 in that
        // order, and each must already be in the effect form or GetData throws.
        int[] effectIds = base.ReadIdList("skillEffectIdStr", ',');
        if (effectIds != null)
        {
            foreach (int effectId in effectIds)
            {
                skill.effectDataList.Add(GameSkillEffectDataForm.GetInstance().GetData(effectId));
            }
        }
        // skillIdStr is parsed the same way into the combo skill id list.
        skill.comboSkillList = base.ReadIdList("skillIdStr", ',');
        skill.energyRecovery = base.ReadInt("recoveryMp");
        int desId = base.ReadInt("skillDes");
        skill.skillDes = ((GameLangDataForm)GameSkillLangDataForm.GetInstance()).GetString (desId);
        int upDesId = base.ReadInt("levelUpDes");
        skill.levelUpDes = ((GameLangDataForm)GameSkillLangDataForm.GetInstance()).GetString(upDesId);
        skill.skillDelayTime =base.ReadMSTime("deadDelayTime");
        skill.nextSkillInterval = base.ReadMSTime("nextSkillCastTime");
        skill.skillDetailDesFlag = base.ReadFloatArray("skillDetailDes", ',');

        return skill;
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException on a repeated skillId, which ends the loop before
    /// the remaining records are stored.
    /// </summary>
    protected override void InitAllData()
    {
        List<IClientData> list = LoadAll();
        foreach (IClientData item in list)
        {
            _dataMap.Add(item.key, item);
        }
    }

    public override void Unload()
    {
        _dataMap.Clear();
    }

    /// <summary>
    /// Missing ids log an error and return null. A stored record of another type would also come
    /// back as null through the as cast.
    /// </summary>
    public SkillData GetData(int id)
    {
        if (_dataMap.ContainsKey(id))
        {
            return _dataMap[id] as SkillData;
        }
        else
        {
            Debug.LogError("[" + id + "] ==== null");
            return null;
        }
    }
}
