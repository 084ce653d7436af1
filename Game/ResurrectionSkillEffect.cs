/*
 * Adds health to the target. The amount is computed from the effect data's damage calculation type
 * and the effect level, and it can be based on the source's physical attack.
 */
using UnityEngine;

public class ResurrectionSkillEffect : ASkillEffectBase
{
    public ResurrectionSkillEffect()
    {
    }

    public override SkillEffectType effectType
    {
        get
        {
            return SkillEffectType.Resurrection;
        }
    }

    private EnergyReduceSkillEffectData EffectData
    {
        get
        {
            return this.effectData as EnergyReduceSkillEffectData;
        }
    }

    protected override void InternalInvocate()
    {
        float num = this.CalcResumeHp();
        // The float amount is truncated to an int before it is added.
        this.target.Health += (int)num;
    }

    private float CalcResumeHp()
    {
        float result = 0f;
        // Any other calculation type gives 0, so no health is added.
        switch (this.EffectData.damageCalcuType)
        {
        case DamageCalcuType.BaseRatioStepAbsolut:
            // Example: PhysicalAttack 1000, param 5000, level 2 and step 50 give 1000 × 5000 /
            // 10000 + 2 × 50 = 600.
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
}
