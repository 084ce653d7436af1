/*
 * Damage-over-time tick. Each invoke computes the damage, logs it and applies it to the target,
 * while revoke does nothing. With equal invoke and revoke events, each occurrence deals one tick.
 */
using UnityEngine;



public class DOTBuffEffect : ABuffEffectBase
{
    DOTBuffEffectData EffectData
    {
        get
        {
            return effectData as DOTBuffEffectData;
        }
    }

    protected override void InternalInvocate()
    {
        int damage = (int)CalcuDamage();
        bool isKill = false;
        // Death is judged from health before the damage is applied, so the kill log and kill
        // energy come ahead of ApplyDamage. A target that can resurrect gets neither.
        if (target.Health <= damage)
        {
            isKill = true;
        }

        BattleLogBuilder.GetInstance().BuildLog(LogEntryType.Damage, target, damage);

        SkillUtils.RemoveShield(target);
        
        if (isKill  && !target.canResurrection)
        {
            if (target.heroType != GameHeroType.Destroy)
            {
                BattleLogBuilder.GetInstance().BuildLog(LogEntryType.Deadth,
                                                   source,
                                                   target);
                source.RecoveryEnergy(EnergyRecoveryEvent.Kill);
            }
        }

        target.ApplyDamage(damage, false, false);
    }

    protected override void InternalRevocateEffect()
    {
        //do nothing
    }

    public override BuffEffectType effectType
    {
        get
        {
            return BuffEffectType.DamageOverTime;
        }
    }

    /// <summary>
    /// Computes formula damage from the source skill's damage type and level, then reduces it
    /// through the target's absorbs.
    /// </summary>
    public float CalcuDamage()
    {
        float damage = SkillUtils.CalcFinalDamage(source,
                                                  target,
                                                  sourceSkill.damageType,
                                                  false,
                                                  EffectData.damageCalcuType,
                                                  sourceSkill.InternalLevel,
                                                  EffectData.damageCalcuParam,
                                                  EffectData.damageLevelStep);

        damage = SkillUtils.ApplyAbsorb(target, sourceSkill, (int)damage);

        return damage;
    }
}
