/*
 * Heals the target when caster and target share a camp, and otherwise damages it while healing the
 * caster. The damage path subtracts absorption and derives the caster's heal from the remaining
 * damage. It logs the damage and a possible kill and removes the target's shield, and only then
 * applies the damage and the caster's heal.
 */
using UnityEngine;

public class IntelligenceDamageHealSkillEffect : ASkillEffectBase
{
    public IntelligenceDamageHealSkillEffect()
        : base()
    {
    }

    private EnergyReduceSkillEffectData EffectData
    {
        get { return effectData as EnergyReduceSkillEffectData; }
    }

    public override SkillEffectType effectType
    {
        get { return SkillEffectType.IntelligenceHeal; }
    }

    protected override void InternalInvocate()
    {
        if (source.character.campType == target.character.campType)
        {
            int heal = SkillUtils.CalcFinalHeal(source, target, EffectData.damageCalcuType, ownerSkill.InternalLevel,
             EffectData.damageCalcuParam, EffectData.damageLevelStep);
            target.ApplyAbsorb(heal);
        }
        else
        {
            int realDamage = 0;
            int absorbHp = 0;
            bool isCrit = false;
            int damage = SkillUtils.CalcFinalDamage(source, target, ownerSkill.damageType, false, EffectData.damageCalcuType, ownerSkill.InternalLevel,
                EffectData.damageCalcuParam, EffectData.damageLevelStep);
            realDamage = damage;
            realDamage = SkillUtils.ApplyAbsorb(target, ownerSkill, realDamage);
            absorbHp = SkillUtils.CalcFinalAbsorbHp(source, realDamage, ownerSkill);

            // isCrit is set when the hit would kill the target. It gates the RandomDamage log and,
            // for targets that cannot resurrect and are not bosses, the death log and kill energy.
            if (target.Health <= realDamage)
            {
                isCrit = true;
            }
            BattleLogBuilder.GetInstance().BuildLog(LogEntryType.Damage, target, realDamage);
            if (isCrit)
            {
                BattleLogBuilder.GetInstance()
                    .BuildLog(LogEntryType.RandomDamage, source, target, ownerSkill, damage, 0, effectData);
            }
            SkillUtils.RemoveShield(target);
            if (isCrit && !target.canResurrection && target.heroType != (byte)EHeroType.Boss)
            {
                BattleLogBuilder.GetInstance().BuildLog(LogEntryType.Deadth, source, target);
                source.RecoveryEnergy(EnergyRecoveryEvent.Kill, null);
            }
            // A fully absorbed hit applies no damage and gives the caster no heal.
            if (realDamage > 0)
            {
                target.ApplyDamage(realDamage);
                source.ApplyAbsorb(absorbHp);
            }
        }
    }
}
