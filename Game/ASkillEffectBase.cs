/*
 * Defines the shared life cycle of skill effects. GetEffect picks a concrete subclass from the
 * effect data's effectType, then SetupEffect and SetupSkillData attach the data, the creating
 * skill, the trigger count, the source skill and its level. Callers set source and call Invoke
 * with a target; Invoke stores the target and hands control to the subclass's InternalInvocate. A
 * subclass may then call InternalRevocate to chain a follow-up skill named by triggerSkillId. That
 * skill is cast by the same source against the same target through the current combat's skill
 * manager.
 */
using UnityEngine;

/// <summary>
/// 技能效果基类
/// </summary>
public abstract class ASkillEffectBase
{
    /// <summary>
    /// Subclasses read this through an as-cast to their own data type, so it must be the data class
    /// that matches the effect type, or their typed property yields null.
    /// </summary>
    public ASkillEffectDataBase effectData;
    /// <summary>
    /// 技能等级
    /// </summary>
    public int level;
    /// <summary>
    /// 来源技能
    /// </summary>
    public CharacterSkill ownerSkill;

    /// <summary>
    /// 技能发动源
    /// </summary>
    protected GameHero _source;

    /// <summary>
    /// Skill instance that created this effect, stored by SetupEffect.
    /// </summary>
    protected ASkillBase _owner;
    /// <summary>
    /// 技能目标
    /// </summary>
    protected GameHero target;
    //只有处理技能死循环时采用了
    protected int triggerCount;

    /// <summary>
    /// 效果类型
    /// </summary>
    abstract public SkillEffectType effectType { get; }

    /// <summary>
    /// 技能效果发动源
    /// </summary>
    public GameHero source
    {
        get
        {
            return _source;
        }
        set
        {
            _source = value;
        }
    }

    /// <summary>
    /// 初始化技能效果
    /// </summary>
    public void SetupEffect(ASkillEffectDataBase effectData, ASkillBase owner, int triggerCount)
    {
        // Both setup calls must run before Invoke. InternalRevocate reads effectData and
        // ownerSkill, and subclasses read ownerSkill.InternalLevel and ownerSkill.random.
        this.effectData = effectData;
        _owner = owner;
        this.triggerCount = triggerCount;
    }

    /// <summary>
    /// 安装技能
    /// </summary>
    /// <param name="skillData"></param>
    public void SetupSkillData(CharacterSkill skillData)
    {
        ownerSkill = skillData;
        level = skillData.InternalLevel;
    }    

    /// <summary>
    /// 执行技能效果
    /// </summary>
    /// <param name="target"></param>
    public void Invoke(GameHero target)
    {
        // The target is stored in a field before InternalInvocate because subclasses and
        // InternalRevocate read that field, not a parameter.
        this.target = target;
        InternalInvocate();
    }

    /// <summary>
    /// 撤销技能
    /// </summary>
    public virtual void Revoke()
    {
    }

    /// <summary>
    /// 执行技能内部逻辑
    /// </summary>
    abstract protected void InternalInvocate();

    /// <summary>
    /// 执行后置逻辑
    /// </summary>
    protected virtual void InternalRevocate()
    {
        // A triggerSkillId of zero or less means there is no follow-up skill, so the effect ends
        // here.
        if (effectData.triggerSkillId <= 0)
        {
            return;
        }
        // Prefers the source's own copy of the skill. If the list has none, it builds a temporary
        // CharacterSkill from the skill table at the owning skill's level.
        CharacterSkill skill = source.skillList.GetSkill(effectData.triggerSkillId);
        if (skill == null)
        {
            // GetSkillData returns null when the table lookup fails or throws, and the null check
            // below then ends the method without casting.
            skill = effectData.GetSkillData(source, ownerSkill.InternalLevel);
        }
        else
        {
            // A skill found in the list is kept only when HaveSkill also confirms it for this
            // hero; otherwise it becomes null and nothing is cast.
            if (source.HaveSkill(skill.id))
            {
            }
            else skill = null;
        }
        if (skill == null) return;
        // The follow-up skill is given the owning skill's random source.
        skill.random = ownerSkill.random;
        SteinBattleSkillManager skillManager = GameBattleManager.GetInstance().curCombat.SkillManager;
        // The caster's AI target is set to this effect's target before the follow-up skill is
        // created and cast.
        source.character.charAI.target = target.character;
        ASkillBase triggerSkill = skillManager.CreateSkill(skill, source.character);
        skillManager.CastSkill(triggerSkill);
    }

    /// <summary>
    /// 获取效果类的静态工厂方法
    /// </summary>
    /// <param name="effectData"></param>
    /// <param name="skillData"></param>
    /// <param name="owner"></param>
    /// <returns></returns>
    public static ASkillEffectBase GetEffect(ASkillEffectDataBase effectData, CharacterSkill skillData, ASkillBase owner, int triggerCount)
    {
        ASkillEffectBase effect = null;
        // Each listed effect type maps to one subclass, for example IntelligenceHeal to
        // IntelligenceDamageHealSkillEffect and IncreaseAttribute to PropertyChangeEffect. Any
        // unlisted type logs an error and returns null, so callers must check the result.
        switch (effectData.effectType)
        {
            case SkillEffectType.Damage:
                effect = new DamageSkillEffect();
                break;
            case SkillEffectType.SuspendSKill:
                effect = new SuspendSkillEffect();
                break;
            case SkillEffectType.AddBuff:
                effect = new AddBuffSkillEffect();
                break;
            case SkillEffectType.Heal:
                effect = new HealSkillEffect();
                break;
            case SkillEffectType.IncreaseAttribute:
                effect = new PropertyChangeEffect();
                break;
            case SkillEffectType.AxeBehead:
                effect = new AxeBeheadSkillEffect();
                break;
            case SkillEffectType.BlowFly:
                effect = new BlowFlySkillEffect();
                break;
            case SkillEffectType.EnergyReduce:
                effect = new EnergyReduceSkillEffect();
                break;
            case SkillEffectType.Resurrection:
                effect = new ResurrectionSkillEffect();
                break;
            case SkillEffectType.IntelligenceHeal:
                effect = new IntelligenceDamageHealSkillEffect();
                break;
            case SkillEffectType.MultipleCast:
                effect = new MultipleCastSkillEffect();
                break;
            case SkillEffectType.NecrolyteBehead:
                effect = new NecrolyteBeheadEffect();
                break;
            case SkillEffectType.Summon:
                effect = new SummonSkillEffect();
                break;
            case SkillEffectType.None:
                effect = new NoneSkillEffect();
                break;
            case SkillEffectType.EnergyStolen:
                effect = new EnergyStolenSkillEffect();
                break;
            case SkillEffectType.EnergyTransfer:
                effect = new EnergyTransferSkillEffect();
                break;
            case SkillEffectType.DamageSelf:
                effect = new DamageSelfSkillEffect();
                break;
            default:
                Debug.LogError("UnHandled skillEffect[" + effectData.effectType + "]skillId[" + skillData.id + "]");
                break;
        }
        if (effect != null)
        {
            // Setup runs only for a created effect. skillData must not be null, because
            // SetupSkillData reads its InternalLevel and the error branch reads its id.
            effect.SetupEffect(effectData, owner, triggerCount);
            effect.SetupSkillData(skillData);
        }
        return effect;
    }
}
