/*
 * Heal-over-time tick. Each invoke computes an amount from the target's current health or from
 * fixed values and passes it to the target's ApplyAbsorb, while revoke does nothing.
 */
using UnityEngine;



public class HOTBuffEffect : ABuffEffectBase
{
    HOTBuffEffectData EffectData
    {
        get
        {
            return effectData as HOTBuffEffectData;
        }
    }

    protected override void InternalInvocate()
    {
        int damage = (int)CalcuHeal();
        target.ApplyAbsorb(damage);
    }

    protected override void InternalRevocateEffect()
    {
        //do nothing
    }

    public override BuffEffectType effectType
    {
        get
        {
            return BuffEffectType.HealOverTime;
        }
    }

    /// <summary>
    /// Ratios are in ten-thousandths. With health 2000, param 500, level 3 and step 10, the first
    /// case gives 100 + 30 = 130. A calculation type without a case yields 0.
    /// </summary>
    public float CalcuHeal()
    {
        float damage = 0;
        switch (EffectData.damageCalcuType)
        {
            //1+等级*5%目标剩余血量+固定值)
            case DamageCalcuType.BaseRatioStepAbsolut:
                damage = target.Health * EffectData.damageCalcuParam / 10000 + InternalLevel * EffectData.damageLevelStep;
                break;
            //1+等级*5%目标剩余血量+等级*1%目标剩余血量
            case DamageCalcuType.BaseRatioStepRatio:
                damage = target.Health * (EffectData.damageCalcuParam + InternalLevel * EffectData.damageLevelStep) / 10000;
                break;
            //1+等级*5%+固定值
            case DamageCalcuType.BastAbsolutStepAbsolut:
                damage = EffectData.damageCalcuParam + InternalLevel * EffectData.damageLevelStep;
                break;
        }

        return damage;
    }
}
