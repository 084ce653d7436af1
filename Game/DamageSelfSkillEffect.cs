/*
 * Damages the caster itself, using one of three formulas over the energy-style effect data and
 * removing the caster's shield first.
 */
using UnityEngine;

public class DamageSelfSkillEffect : ASkillEffectBase
{
    private EnergyReduceSkillEffectData EffectData
    {
        get { return effectData as EnergyReduceSkillEffectData; }
    }

    public override SkillEffectType effectType
    {
        get { return SkillEffectType.DamageSelf; }
    }

    public DamageSelfSkillEffect()
        : base()
    {
    }

    protected override void InternalInvocate()
    {
        float decreamHp = 0;
        // BaseRatioStepAbsolut with param 2000, step 10 and level 3 gives 0.2 × health + 30.
        // BaseRatioStepRatio gives (param + step × level) / 10000 × health. Any other type leaves
        // the damage at 0.
        switch (EffectData.damageCalcuType)
        {
            case DamageCalcuType.BaseRatioStepAbsolut:
                float par = EffectData.damageCalcuParam / 10000;
                decreamHp = par * source.Health + EffectData.damageLevelStep * ownerSkill.InternalLevel;
                break;
            case DamageCalcuType.BaseRatioStepRatio:
                float final = (EffectData.damageCalcuParam + EffectData.damageLevelStep * ownerSkill.InternalLevel) / 10000f;
                decreamHp = final * source.Health;
                break;
            case DamageCalcuType.BastAbsolutStepAbsolut:
                decreamHp = EffectData.damageCalcuParam + EffectData.damageLevelStep * ownerSkill.InternalLevel;
                break;
        }
        int decreamHpInt = Mathf.FloorToInt(decreamHp);
        
        bool isKilling = false;
        if (source.Health <= decreamHpInt)
        {
            isKilling = true;
        }
        SkillUtils.RemoveShield(source);
        // Values that floor to zero or less are not applied, though the shield is still removed.
        if(decreamHpInt > 0) source.ApplyDamage(decreamHpInt);
    }
}
