/*
 * Heals the caster or the effect target, chosen by targetType, by the amount
 * SkillUtils.CalcFinalHeal returns. It plays the skill's hit sound and applies the heal through
 * ApplyAbsorb.
 */
using UnityEngine;

public class HealSkillEffect : ASkillEffectBase
{
    private DamageSkillEffectData EffectData
    {
        get { return effectData as DamageSkillEffectData; }
    }

    public override SkillEffectType effectType
    {
        get { return SkillEffectType.Heal; }
    }

	public HealSkillEffect()
		: base()
	{
	
	}

    protected override void InternalInvocate()
    {
        GameHero heroTarget = null;
        if (effectData.targetType == EffectTargetType.Self)
        {
            heroTarget = source;
        }
        else
        {
            heroTarget = target;
        }
        // The float heal is truncated by the int cast, so 12.9 becomes 12.
        int realHeal = (int)CalcuHeal(heroTarget);

        AudioManager.GetInstance().PlayCombatSound(ownerSkill.BeHitSound);
        heroTarget.ApplyAbsorb(realHeal);
    }

    /// <summary>
    /// 计算技能治疗量
    /// </summary>
    /// <returns></returns>
    public float CalcuHeal(GameHero targetHero)
    {
        float realHeal = 0;
        realHeal = SkillUtils.CalcFinalHeal(source, targetHero, EffectData.damageCalcuType, ownerSkill.InternalLevel , EffectData.damageCalcuParam, EffectData.damageLevelStep);

        return realHeal;
    }
}
