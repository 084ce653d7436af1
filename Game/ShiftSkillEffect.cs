/*
 * Deals damage whose amount comes from SkillUtils.CheckHit and can be weakened on each repeated
 * trigger. It writes a damage log and, for a lethal non-resurrecting non-summon target, a death
 * log plus kill energy. It then removes shields, applies the damage and gives the source its
 * absorb amount, and writes a warning-level trace.
 */
using UnityEngine;

public class ShiftSkillEffect : ASkillEffectBase
{
    public ShiftSkillEffect()
    {
    }

    private DamageSkillEffectData EffectData
    {
        get
        {
            return this.effectData as DamageSkillEffectData;
        }
    }

    public override SkillEffectType effectType
    {
        get
        {
            return SkillEffectType.Damage;
        }
    }

    protected override void InternalInvocate()
    {
        int content;
        int absorbedDamage;
        int num;
        bool flag;
        int num2;
        // CheckHit supplies the damage (content), the absorb amount the source regains (num) and
        // the crit flag (flag) that is passed to ApplyDamage. The other outputs are not read here.
        bool flag2 = SkillUtils.CheckHit(this.source, this.target, base.ownerSkill.damageType, base.ownerSkill, this.effectData, this.EffectData.damageCalcuParam, this.EffectData.damageLevelStep, this.EffectData.damageCalcuType, out content, out absorbedDamage, out num, out flag, out num2);
        if (this.EffectData.attenuation != -1)
        {
            // Each trigger removes attenuation/10000 of the damage. Attenuation 2000 with
            // triggerCount 2 scales the damage by 1 − 0.4 = 0.6. A value of −1 turns attenuation
            // off.
            content = (int)((float)content * (1f - this.EffectData.attenuation / 10000f * (float)this.triggerCount));
        }
        bool flag3 = false;
        if (this.target.Health <= content)
        {
            flag3 = true;
        }
        BattleLogBuilder.GetInstance().BuildLog(new object[]
        {
            LogEntryType.Damage,
            this.target,
            content
        });
        SkillUtils.RemoveShield(this.target);
        if (flag3 && (!this.target.canResurrection && this.target.heroType != 5))
        {
            BattleLogBuilder.GetInstance().BuildLog(new object[]
            {
                LogEntryType.Deadth,
                this.source,
                this.target
            });
            this.source.RecoveryEnergy(EnergyRecoveryEvent.Kill, null);
        }
        // Damage that attenuation has reduced to 0 or below is not applied.
        if (content > 0)
        {
            this.target.ApplyDamage(content, true, flag);
            this.source.ApplyAbsorb(num);
        }
        Log.BattleLogWarning(string.Concat(new object[]
        {
            "Damage Effect [",
            content,
            "]target health[",
            this.target.Health,
            "]source hero id[",
            this.source.heroId,
            "]target hero id[",
            this.target.heroId,
            "][",
            this.target.character.spriteId,
            "][",
            this.source.character.campType,
            "]"
        }));
    }

    /// <summary>
    /// Uses the same formulas as the resurrection heal, based on the source's physical attack and
    /// the effect level. Unknown calculation types return 0.
    /// </summary>
    public float CalcuDamage()
    {
        float result = 0f;
        switch (this.EffectData.damageCalcuType)
        {
        case DamageCalcuType.BaseRatioStepAbsolut:
            result = (float)this.source.PhysicalAttack * this.EffectData.damageCalcuParam / 10000f + (float)this.level * this.EffectData.damageLevelStep;
            break;
        case DamageCalcuType.BaseRatioStepRatio:
            result = (float)this.source.PhysicalAttack * (this.EffectData.damageCalcuParam + (float)this.level * this.EffectData.damageLevelStep) / 10000f;
            break;
        case DamageCalcuType.BastAbsolutStepAbsolut:
            result = this.EffectData.damageCalcuParam + (float)this.level * this.EffectData.damageLevelStep;
            break;
        }
        return result;
    }

    public void ApplyDefence()
    {
    }
}
