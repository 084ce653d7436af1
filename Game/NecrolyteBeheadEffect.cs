/*
 * Deals damage that scales with the target's missing health. The rate is given in ten-thousandths
 * and grows with skill level. The result is clamped between a minimum and maximum parsed from the
 * effect's clampStr, then reduced by absorb. The damage and death logs follow the same pattern as
 * the other damage effects, and shields are removed before the damage is applied.
 */
using System;
using System.Globalization;
using UnityEngine;

public class NecrolyteBeheadEffect : ASkillEffectBase
{
    public NecrolyteBeheadEffect()
    {
    }

    private NecrolyteBeheadEffectData EffectData
    {
        get
        {
            return this.effectData as NecrolyteBeheadEffectData;
        }
    }

    public override SkillEffectType effectType
    {
        get
        {
            return SkillEffectType.NecrolyteBehead;
        }
    }

    protected override void InternalInvocate()
    {
        // Example: baseValue 500 and increaseValue 100 at level 2 give 700/10000 = 0.07. With 1000
        // missing health that is 70, before clamping.
        float num = (this.EffectData.baseValue + (float)base.ownerSkill.InternalLevel * this.EffectData.increaseValue) / 10000f;
        float num2 = (float)(this.target.MaxHealth - this.target.Health);
        float num3 = 0f;
        float num4 = 0f;
        this.GetClampValue(out num3, out num4);
        num *= num2;
        // If clampStr is missing or malformed, both bounds stay 0 and the damage clamps to 0.
        num = Mathf.Clamp(num, num3, num4);
        int realdamage = (int)num;
        realdamage = SkillUtils.ApplyAbsorb(this.target, base.ownerSkill, realdamage);
        bool flag = false;
        if (this.target.Health <= realdamage)
        {
            flag = true;
        }
        BattleLogBuilder.GetInstance().BuildLog(new object[]
        {
            LogEntryType.Damage,
            this.target,
            realdamage
        });
        if (flag)
        {
            BattleLogBuilder.GetInstance().BuildLog(new object[]
            {
                LogEntryType.RandomDamage,
                this.source,
                this.target,
                base.ownerSkill,
                (int)num,
                0,
                this.effectData
            });
        }
        SkillUtils.RemoveShield(this.target);
        if (flag && (!this.target.canResurrection && this.target.heroType != 5))
        {
            BattleLogBuilder.GetInstance().BuildLog(new object[]
            {
                LogEntryType.Deadth,
                this.source,
                this.target
            });
            this.source.RecoveryEnergy(EnergyRecoveryEvent.Kill, null);
        }
        if (realdamage > 0)
        {
            this.target.ApplyDamage(realdamage, true, false);
        }
    }

    public void GetClampValue(out float min, out float max)
    {
        min = (max = 0f);
        if (string.IsNullOrEmpty(this.EffectData.clampStr))
        {
            Debug.LogError("Necroly Behead min and max value is null! skill id is [" + base.ownerSkill.id + "]");
            return;
        }
        // clampStr is expected as "min;max", where each half is "base,step". Parts after the
        // second ';' are ignored.
        string[] array = this.EffectData.clampStr.Split(new char[]
        {
            ';'
        });
        if (array == null || array.Length < 2)
        {
            Debug.LogError("Necroly Behead min and max value data error! skill id is[" + base.ownerSkill.id + "]");
            return;
        }
        min = this.GetClampValue(array[0]);
        max = this.GetClampValue(array[1]);
    }

    private float GetClampValue(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return 0f;
        }
        string[] array = str.Split(new char[]
        {
            ','
        });
        if (array == null || array.Length < 2)
        {
            return 0f;
        }
        // Example: "50,10" at level 3 gives 50 + 3 × 10 = 80. The base must be an integer, and the
        // step is parsed with invariant culture, so '.' is the decimal mark.
        float result = (float)int.Parse(array[0]) + (float)base.ownerSkill.InternalLevel * float.Parse(array[1], CultureInfo.InvariantCulture);
        return result;
    }
}
