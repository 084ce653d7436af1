/*
 * Deals execute-style damage. Below a health threshold the base damage is multiplied, then
 * absorption is subtracted, and the result is logged and applied to the target. If the damage
 * would kill a target that cannot resurrect and is not a boss, the caster recovers kill energy and
 * a death entry is logged before the damage lands.
 */
using UnityEngine;

public class AxeBeheadSkillEffect : ASkillEffectBase
{
    private AxeBeheadEffectData EffectData
    {
        get { return effectData as AxeBeheadEffectData; }
    }

    public override SkillEffectType effectType
    {
        get
        {
            return SkillEffectType.AxeBehead;
        }
    }

    public AxeBeheadSkillEffect()
    {
    }

    protected override void InternalInvocate()
    {
        // The kill check compares damage after absorption with current health, while the
        // RandomDamage log receives the pre-absorption figure from CalcDamage.
        int decreamHp = (int)CalcRealDamage();
        bool isKilling = false;
        if (target.Health <= decreamHp)
        {
            isKilling = true;
        }
        BattleLogBuilder.GetInstance().BuildLog(LogEntryType.Damage, target, decreamHp);
        if (isKilling)
        {
            BattleLogBuilder.GetInstance()
                .BuildLog(LogEntryType.RandomDamage, source, target, ownerSkill, CalcDamage(), 0, effectData); //斩首效果这个是要累加的
        }

        if (isKilling)
        {
            if (!target.canResurrection && target.heroType != (byte)EHeroType.Boss)
            {
            source.RecoveryEnergy(EnergyRecoveryEvent.Kill, null);
            BattleLogBuilder.GetInstance().BuildLog(LogEntryType.Deadth, source, target);}
        }
        target.ApplyDamage(decreamHp);
    }

    public float CalcRealDamage()
    {
        float decreamHp = SkillUtils.CalcFinalDamage(source, target, ownerSkill.damageType, false, DamageCalcuType.BaseRatioStepAbsolut, ownerSkill.InternalLevel, EffectData.baseValue, EffectData.increaseValue);
        byte par = 1;
        // For example, a threshold of 3000 becomes 0.3, so at 0.25 health with multiplier 2, a
        // base of 400 becomes 800 before absorption.
        if (target.HealthPercent <= (EffectData.beheadSeparateValue / 10000f))
        {
            par = EffectData.beheadEffectProportion;
            decreamHp *= par;
        }
        decreamHp = SkillUtils.ApplyAbsorb(target, ownerSkill, (int)decreamHp);
        return decreamHp;
    }

    /// <summary>
    /// Repeats the CalcRealDamage steps without ApplyAbsorb, giving the raw figure used only for
    /// the log.
    /// </summary>
    public int CalcDamage()
    {
        float decreamHp = SkillUtils.CalcFinalDamage(source, target, ownerSkill.damageType, false, DamageCalcuType.BaseRatioStepAbsolut, ownerSkill.InternalLevel, EffectData.baseValue, EffectData.increaseValue);
        byte par = 1;
        if (target.HealthPercent <= (EffectData.beheadSeparateValue / 10000f))
        {
            par = EffectData.beheadEffectProportion;
            decreamHp *= par;
        }
        return (int)decreamHp;
    }
}
