/*
 * Base for one effect of a buff. GetEffect picks the subclass from the data's effect type, and
 * SetupEffect binds the effect to the owning buff, to that buff's source skill, and to that
 * skill's owner as source. The owning buff calls Invocate or RevocateEffect when an event matches
 * InvokeEvent or RevokeEvent. buffEffectState keeps either call from running twice in a row.
 * Revoking runs the subclass undo and may then cast a follow-up skill.
 */
using System;
using UnityEngine;

public abstract class ABuffEffectBase
{
  
    protected ABuffEffectData effectData;
    protected CharacterSkill sourceSkill;
    protected SkillBuff owner;

    /// <summary>
    /// None is the start state. Invocate and Revocate record the last call, so a repeat of the same
    /// call is ignored while alternating calls both run.
    /// </summary>
    public enum BuffEffectState
    {
        Invocate,
        Revocate,
        None
    }

    public GameHero source;
    public GameHero target;

    public abstract BuffEffectType effectType { get; }
    protected BuffEffectState buffEffectState = BuffEffectState.None;


    public SteinBuffEventType InvokeEvent
    {
        get
        {
            return effectData.invokeEvent;
        }
    }

    public SteinBuffEventType RevokeEvent
    {
        get
        {
            return effectData.revokeEvent;
        }
    }

    public void SetupEffect(ABuffEffectData effectData, SkillBuff ownerBuff)
    {
        if (ownerBuff == null)
        {
            Debug.LogError("skill buff is null");
        }

        this.effectData = effectData;
        owner = ownerBuff;

        sourceSkill = ownerBuff.SourceSkill;
        source = sourceSkill.owner;
    }

    /// <summary>
    /// Only a repeated invoke is blocked. An effect whose invoke and revoke events are the same
    /// therefore invokes and revokes on each occurrence of that event, and so fires again every
    /// time.
    /// </summary>
    public void Invocate(GameHero target)
    {
        if (buffEffectState == BuffEffectState.Invocate)
        {
            return;
        }

        this.target = target;
        buffEffectState = BuffEffectState.Invocate;
        InternalInvocate();
    }

    /// <summary>
    /// A second revoke is ignored, so the trigger skill fires at most once per revoke. An effect
    /// that was never invoked has no target, and its revoke is ignored too.
    /// </summary>
    public void RevocateEffect()
    {
        if (buffEffectState == BuffEffectState.Revocate || target == null)
        {
            return;
        }

        buffEffectState = BuffEffectState.Revocate;
        InternalRevocateEffect();
        RevocateTriggerSkill();
    }

    protected abstract void InternalInvocate();
    protected abstract void InternalRevocateEffect();
    protected int InternalLevel
    {
        get
        {
            return sourceSkill.InternalLevel;
        }
    }

    public virtual void OnBuffEvent(SteinBuffEventType buffEvent)
    {

    }
    /// <summary>
    /// A triggerSkillId of -1 means no follow-up. Otherwise a new skill is built at the source
    /// skill's level with a random seed from 0 to 9999. The caster of the owner buff's skill effect
    /// then aims it at this effect's target and casts it.
    /// </summary>
    protected void RevocateTriggerSkill()
    {
        int skillId = effectData.triggerSkillId;
        if (skillId == -1)
        {
            return;
        }

        SkillData skillData = GameSkillDataForm.GetInstance().GetData(skillId);
        CharacterSkill skill = new CharacterSkill(source, skillData, sourceSkill.InternalLevel);
        int seed = UnityEngine.Random.Range(0, 10000);
        skill.random = new RandomUtils(seed, source.character);

        GameHero skillSource = owner.skillEffect.source;
        skillSource.character.target = this.target.character;
        skillSource.character.InternalCast(skill);
    }

    /// <summary>
    /// Effect types without a case here log an error and return null, and only a non-null effect is
    /// set up.
    /// </summary>
    public static ABuffEffectBase GetEffect(ABuffEffectData effectData , SkillBuff ownerBuff)
    {
        ABuffEffectBase effect = null;

        switch (effectData.buffEffectType)
        {
            case BuffEffectType.StateChange:
                effect = new StateChangeBuffEffect();
                break;
            case BuffEffectType.DamageOverTime:
                effect = new DOTBuffEffect();
                break;
            case BuffEffectType.HealOverTime:
                effect = new HOTBuffEffect();
                break;
            case BuffEffectType.ChangeProperty:
                effect = new ChangePropertyBuffEffect();
                break;
            case BuffEffectType.Absorb:
                effect = new AbsorbBuffEffect();
                break;
            default:
                Debug.LogError("UnHandled skillEffect [" + effectData.buffEffectType + "]");
                break;
        }

        if (effect != null)
        {
            effect.SetupEffect(effectData, ownerBuff);
        }
        return effect;
    }
}
