/*
 * Resolves one damage hit on the stored target. SkillUtils.CheckHit supplies the base damage,
 * reduced damage, lifesteal and crit through out parameters. The result is scaled by per-trigger
 * attenuation, added to the owning skill's total, logged and applied. A lethal hit adds a log
 * entry, and unless the target can be resurrected or is a boss, it also writes a death entry and
 * gives the caster kill energy.
 */
using UnityEngine;

public class DamageSkillEffect : ASkillEffectBase
{
    private DamageSkillEffectData EffectData
    {
        get { return effectData as DamageSkillEffectData; }
    }

    public override SkillEffectType effectType
    {
        get { return SkillEffectType.Damage; }
    }

    public DamageSkillEffect()
        : base()
    {
    }

    protected override void InternalInvocate()
    {
        int realDamage = 0;
        int realReduceDamage = 0;
        int absorbHp = 0;
        bool isCrit = false;
        int damage;
        // The damage and realReduceDamage values feed only the lethal-hit log entry, while
        // realDamage is the amount that is applied and totalled.
        bool isHit = SkillUtils.CheckHit(source, target, ownerSkill.damageType, ownerSkill, effectData, EffectData.damageCalcuParam, EffectData.damageLevelStep, EffectData.damageCalcuType, out realDamage, out realReduceDamage, out absorbHp, out isCrit, out damage);
        // For example, attenuation 1000 with triggerCount 2 gives 1 - 0.2, keeping 80% of the
        // damage.
        if (EffectData.attenuation != -1)
        {
            // The int cast truncates toward zero. If attenuation times triggerCount exceeds 10000,
            // the factor turns negative, so realDamage drops below zero, is subtracted from the
            // total, and ApplyDamage is skipped.
            realDamage = (int)(realDamage * (1 - EffectData.attenuation / 10000f * triggerCount));
        }
        // The running total uses the attenuated value.
        _owner.totalDamage += realDamage;
        bool isKilling = false;
        // The lethal check runs before ApplyDamage, so it sees health before the hit.
        if (target.Health <= realDamage)
        {
            isKilling = true;
        }
        BattleLogBuilder.GetInstance().BuildLog(LogEntryType.Damage, target, realDamage);
        if (isKilling)
        {
            BattleLogBuilder.GetInstance()
                .BuildLog(LogEntryType.RandomDamage, source, target, ownerSkill, damage, realReduceDamage, effectData);
        }
        // The target's shield is removed on every hit, even a zero one.
        SkillUtils.RemoveShield(target);
        if (isKilling && !target.canResurrection && target.heroType != (byte)EHeroType.Boss)
        {
            BattleLogBuilder.GetInstance().BuildLog(LogEntryType.Deadth, source, target);
            source.RecoveryEnergy(EnergyRecoveryEvent.Kill, null);
        }
        // Lifesteal is applied only when damage landed.
        if (realDamage > 0)
        {
            target.ApplyDamage(realDamage, true, isCrit);
            source.ApplyAbsorb(absorbHp);
        }
        // Runs after ApplyDamage, so the health shown is what remains after the hit.
        Log.BattleLogWarning("Damage Effect [" + realDamage + 
        "]target health[" + target.Health +
        "]source hero id[" + source.heroId + 
        "]target hero id[" + target.heroId + 
        "][" + target.character.spriteId + "]" +
        "[" + source.character.campType + "]");
    }

    /// <summary>
    /// 计算技能伤害
    /// </summary>
    /// <returns></returns>
    public float CalcuDamage()
    {
        // Uses a formula separate from InternalInvocate and reads level, which SetupSkillData
        // copies from the skill's internal level. With attack 1000, param 5000, step 20 and level
        // 3, BaseRatioStepAbsolut gives 500 + 60 = 560 and BaseRatioStepRatio gives 1000 × 5060 /
        // 10000 = 506. Any other type returns 0.
        float decreamHp = 0;
        switch (EffectData.damageCalcuType)
        {
            case DamageCalcuType.BaseRatioStepAbsolut:
                decreamHp = source.PhysicalAttack * EffectData.damageCalcuParam / 10000f + level * EffectData.damageLevelStep;
                break;
            case DamageCalcuType.BaseRatioStepRatio:
                decreamHp = (source.PhysicalAttack * (EffectData.damageCalcuParam + level * EffectData.damageLevelStep) / 10000f);
                break;
            case DamageCalcuType.BastAbsolutStepAbsolut:
                decreamHp = EffectData.damageCalcuParam + level * EffectData.damageLevelStep;
                break;
        }
        return decreamHp;
    }

    /// <summary>
    /// 运用防御力
    /// </summary>
    public void ApplyDefence()
    {

    }
}
