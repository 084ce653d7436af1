/*
 * Holds one skill's static table row: identity, targeting and damage settings, costs, timing,
 * effect data and description data. Presentation values live in a separate SkillViewData attached
 * through SetSkillView. The getters in the presentation region read through that object, so they
 * need SetSkillView to run first. CharacterSkill wraps this row per hero and forwards most reads
 * to it.
 */
using UnityEngine;
using System.Collections.Generic;
public class SkillData : IClientData
{
    public int key {get;set;}
    public int id;
    public string name;
    /// <summary>
    /// Base for the level math: CharacterSkill starts an unlevelled skill at this internal level
    /// and shows it as level 1.
    /// </summary>
    public int skillLevelOffset;
    public int icon;
    public float castDistance;
    public ASkilllActionData skillActionData;
    public SkillCastType castType;
    /// <summary>
    /// CharacterSkill reads each target area type from inside these parameter blocks.
    /// </summary>
    public ASkillTargetParamBase targetParam;
    public ASkillTargetParamBase effectTargetParam;
    public SkillDamageType damageType;

    public float prepareTime;
    public float leadTime;
    public float endSkillTime;


    public SkillViewData SkillView {
        get {
            return skillView;
        }
    }

    protected SkillViewData skillView;
    /// <summary>
    /// The presentation getters below and CharacterSkill's sound getters all read the object stored
    /// here.
    /// </summary>
    public void SetSkillView(SkillViewData viewData) {
        skillView = viewData;
    }

    #region 表现信息
    //技能演示数据
    public int prepareAction
    {
        get
        {
            return skillView.prepareAction;
        }
    }
    public int prepareEffect
    {
        get
        {
            return skillView.prepareEffect;
        }
    }
    public int castAction
    {
        get
        {
            return skillView.castAction;
        }
    }
    public int castEffect
    {
        get
        {
            return skillView.castEffect;
        }
    }
    public int attackEffect
    {
        get
        {
            return skillView.attackEffect;
        }
    }
    public int SpecialCastEffect
    {
        get
        {
            return skillView.specialCastEffect;
        }
    }
    public int scopeEffect
    {
        get
        {
            return skillView.scopeEffect;
        }
    }
    public float CastScale
    {
        get
        {
            return skillView.castScale;
        }
    }
    public float camShakeTime
    {
        get
        {
            return skillView.camShakeTime;
        }
    }
    public int BeHitEffect
    {
        get
        {
            return skillView.beHitEffect;
        }
    }
    public int BulletEffect
    {
        get
        {
            return skillView.bulletEffect;
        }
    }
    #endregion


    #region 战斗用数据
    public string effectIdStr;
    /// <summary>
    /// 技能效果
    /// </summary>
    public List<ASkillEffectDataBase> effectDataList = new List<ASkillEffectDataBase>();


    /// <summary>
    /// 技能施放限制条件
    /// </summary>
    public CharacterSpecialStateType castConstrain;
    /// <summary>
    /// 可以连击的技能ID
    /// </summary>
    public int[] comboSkillList;

    public int energyRecovery;

    #endregion


    #region 2013/8/26描述文本添加，便于读取
    public string skillDes;

    public string levelUpDes;

    /// <summary>
    /// Slot 0 is a language-string id or -1; the rest are per-level factors used by
    /// CharacterSkill.skillDetailDes.
    /// </summary>
    public float[] skillDetailDesFlag;
    #endregion

    public float skillDelayTime; //技能延时
    public float nextSkillInterval;

    #region 2013/7/9实现技能的CD功能 Ref:K3
    /// <summary>
    /// Added to LastCastTime in CharacterSkill.CDCompleted.
    /// </summary>
    public float CDTime; //2013/9/8添加技能CD时间可变
    #endregion
    #region 游戏逻辑
    #region 2013/7/9实现技能升级功能 Ref：K3
    public float skillLifeTime;//技能持续时间
    public int baseEnergyCost;//基础消耗能量
    public int energyCostLevelStep;//等级附加值
    public int baseHealthCost;
    public int healthCostLevelStep;
    #endregion
    #endregion


    #region 技能表现数据
    public float prepareActionTime;
    public float castActionTime;
    #endregion
}
