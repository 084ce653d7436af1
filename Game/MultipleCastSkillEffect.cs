/*
 * Deals skill damage that is multiplied by a rolled number of casts. InternalInvocate picks the
 * target (the source for Self), rolls 0–9999 once and decides hit or miss. DamageHandle then
 * computes critical damage through CalcDamage, scales it by the cast count, applies absorb and
 * writes damage and death logs. It finally removes shields and applies the damage. The same roll
 * is used for both the evade and crit checks.
 */
using UnityEngine;

public class MultipleCastSkillEffect : ASkillEffectBase
{
    public MultipleCastSkillEffect()
    {
    }

    private MultipleCastSkillEffectData EffectData
    {
        get
        {
            return this.effectData as MultipleCastSkillEffectData;
        }
    }

    public override SkillEffectType effectType
    {
        get
        {
            return SkillEffectType.MultipleCast;
        }
    }

    protected override void InternalInvocate()
    {
        int randomNumber = 0;
        GameHero gameHero = null;
        if (this.effectData.targetType == EffectTargetType.Self)
        {
            gameHero = this.source;
        }
        else
        {
            gameHero = this.target;
        }
        if (this.effectData.hitType == EffectHitType.AbsolutHit)
        {
            // AbsolutHit skips the evade check and always deals damage.
            randomNumber = base.ownerSkill.random.Next(10000);
            this.DamageHandle(gameHero, randomNumber, true);
        }
        else if (this.effectData.hitType == EffectHitType.NormalHit)
        {
            // Random.Next(10000) gives 0–9999, so the roll is out of ten thousand.
            randomNumber = base.ownerSkill.random.Next(10000);
            if (base.ownerSkill.damageType == SkillDamageType.Physical)
            {
                // Under NormalHit, only physical skills go through the evade check. With an evade
                // of 1500, rolls 0–1499 miss (15%) and show a Miss popup instead of dealing
                // damage.
                int num = SkillUtils.CalcPhiEvade(this.source, gameHero);
                bool flag = true;
                if (randomNumber < num)
                {
                    flag = false;
                }
                if (flag)
                {
                    this.DamageHandle(gameHero, randomNumber, flag);
                }
                else
                {
                    gameHero.ShowPopupItem(SteinCharacterModelEventType.Miss, 0);
                }
            }
        }
    }

    private void DamageHandle(GameHero targetHero, int randomNumber, bool isHit)
    {
        int absorbNumber = 0;
        bool isCrit = false;
        int realdamage = 0;
        int num = this.CalcDamage(targetHero, randomNumber, out isCrit);
        // The count of casts comes from the effect's probability. A single-cast damage of 200 with
        // a count of 3 becomes 600 before absorb.
        int num2 = SkillUtils.CalcTimesByProbability(this.EffectData.probability, this.source.character);
        num *= num2;
        realdamage = SkillUtils.ApplyAbsorb(targetHero, base.ownerSkill, num);
        // The popup shows the cast count, not the damage.
        targetHero.ShowPopupItem(SteinCharacterModelEventType.MultipleCasting, num2);
        bool flag = false;
        // Lethality is judged against the post-absorb damage on targetHero, which may be the
        // source when targetType is Self.
        if (targetHero.Health <= realdamage)
        {
            flag = true;
        }
        BattleLogBuilder.GetInstance().BuildLog(new object[]
        {
            LogEntryType.Damage,
            targetHero,
            realdamage
        });
        // The RandomDamage entry is written only for a lethal hit. It records the pre-absorb
        // multiplied damage and the roll.
        if (flag)
        {
            BattleLogBuilder.GetInstance().BuildLog(new object[]
            {
                LogEntryType.RandomDamage,
                this.source,
                targetHero,
                base.ownerSkill,
                num,
                randomNumber,
                this.effectData
            });
        }
        SkillUtils.RemoveShield(targetHero);
        // A death is logged, and the source gains kill energy, only if the target cannot resurrect
        // and is not heroType 5, the type SummonSkillEffect gives to summons.
        if (flag && (!targetHero.canResurrection && targetHero.heroType != 5))
        {
            BattleLogBuilder.GetInstance().BuildLog(new object[]
            {
                LogEntryType.Deadth,
                this.source,
                targetHero
            });
            this.source.RecoveryEnergy(EnergyRecoveryEvent.Kill, null);
        }
        // Zero damage after absorb is never applied.
        if (realdamage > 0)
        {
            targetHero.ApplyDamage(realdamage, true, isCrit);
            this.source.ApplyAbsorb(absorbNumber);
        }
    }

    private int CalcDamage(GameHero targetHero, int randomNumber, out bool isCrit)
    {
        int num = 0;
        int num2 = 0;
        if (base.ownerSkill.damageType == SkillDamageType.Magical)
        {
            num2 = SkillUtils.CalcMagicCrit(this.source, targetHero);
        }
        else if (base.ownerSkill.damageType == SkillDamageType.Physical)
        {
            num2 = SkillUtils.CalcPhiCrit(this.source, targetHero);
        }
        else
        {
            num2 = SkillUtils.CalcMagicCrit(this.source, targetHero);
        }
        isCrit = false;
        // The roll is shared with the evade check. With evade 1500 and crit 2000, rolls 1500–2000
        // both hit and crit, and rolls above 2000 hit without a crit.
        if (randomNumber <= num2)
        {
            isCrit = true;
        }
        num = SkillUtils.CalcFinalDamage(this.source, targetHero, base.ownerSkill.damageType, isCrit, this.EffectData.damageCalcuType, base.ownerSkill.InternalLevel, this.EffectData.damageCalcuParam, this.EffectData.damageLevelStep);
        return num;
    }
}
