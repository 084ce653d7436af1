/*
 * Changes one hero property on the target, either by a flat amount or by a ratio given in
 * ten-thousandths that grows with skill level. It records the actual before-and-after difference
 * so that Revoke can reverse exactly that amount. Two property ids also refresh movement or attack
 * speed on the character. Both applying and revoking write a PropertyChange log unless the target
 * is heroType 5.
 */
using UnityEngine;

public class PropertyChangeEffect : ASkillEffectBase
{
    /// <summary>
    /// The requested change. In the ten-thousandths case it holds the value that UpdateProperty
    /// returns.
    /// </summary>
    protected float changeValue;

    /// <summary>
    /// The change actually observed on the property, which Revoke undoes.
    /// </summary>
    private float realChangeValue;

    public PropertyChangeEffect()
    {
    }

    private ChangePropertySkillEffectData EffectData
    {
        get
        {
            return this.effectData as ChangePropertySkillEffectData;
        }
    }

    public override SkillEffectType effectType
    {
        get
        {
            return SkillEffectType.IncreaseAttribute;
        }
    }

    protected override void InternalInvocate()
    {
        float propertyValue = this.target.heroProperty.GetPropertyValue(this.EffectData.propertyId);
        switch (this.EffectData.changeType)
        {
        // A positive amount is added with mode 0. A negative amount is passed as its magnitude
        // with mode 2.
        case SkillValueType.Absolut:
            this.changeValue = this.EffectData.basicValue + (float)base.ownerSkill.InternalLevel * this.EffectData.levelStepValue;
            if (this.changeValue > 0f)
            {
                this.target.heroProperty.UpdateProperty(this.EffectData.propertyId, 0, this.changeValue);
            }
            else
            {
                this.target.heroProperty.UpdateProperty(this.EffectData.propertyId, 2, -this.changeValue);
            }
            break;
        case SkillValueType.OfTenThousand:
            // Example: basicValue 1000 and levelStepValue 100 at level 5 give 1500/10000 = 0.15,
            // applied with mode 1.
            this.changeValue = (this.EffectData.basicValue + (float)base.ownerSkill.InternalLevel * this.EffectData.levelStepValue) / 10000f;
            this.changeValue = (float)this.target.heroProperty.UpdateProperty(this.EffectData.propertyId, 1, this.changeValue);
            break;
        default:
            this.changeValue = this.EffectData.basicValue + (float)base.ownerSkill.InternalLevel * this.EffectData.levelStepValue;
            if (this.changeValue > 0f)
            {
                this.target.heroProperty.UpdateProperty(this.EffectData.propertyId, 0, this.changeValue);
            }
            else
            {
                this.target.heroProperty.UpdateProperty(this.EffectData.propertyId, 2, -this.changeValue);
            }
            break;
        }
        if (base.ownerSkill.castType != SkillCastType.Aura)
        {
            SkillUtils.ShowPropertyChangePopupItem(this.target, this.EffectData.propertyId, this.changeValue);
        }
        // Measuring the difference captures whatever UpdateProperty really changed, so the revoke
        // does not depend on how the mode applied the value.
        this.realChangeValue = this.target.heroProperty.GetPropertyValue(this.EffectData.propertyId) - propertyValue;
        // Property 18 pushes its new value to the view through SetSpeed. Property 19 triggers
        // AttackSpeedChange.
        if ((int)this.EffectData.propertyId == 18)
        {
            this.target.character.characterView.SetSpeed(this.target.heroProperty.GetPropertyValue(this.EffectData.propertyId));
        }
        else if ((int)this.EffectData.propertyId == 19)
        {
            this.target.AttackSpeedChange();
        }
        // heroType 5 is the type SummonSkillEffect assigns to summons, and they are not logged.
        if (this.target.heroType != 5)
        {
            BattleLogBuilder.GetInstance().BuildLog(new object[]
            {
                LogEntryType.PropertyChange,
                this.target,
                (byte)this.EffectData.propertyId,
                this.changeValue,
                this.target.heroProperty.GetPropertyValue(this.EffectData.propertyId)
            });
        }
    }

    public override void Revoke()
    {
        base.Revoke();
        // This is the inverse of the apply step. A real change of +30 is removed with
        // UpdateProperty(id, 2, 30), and a real change of −30 is restored with UpdateProperty(id,
        // 0, 30).
        if (this.realChangeValue > 0f)
        {
            this.target.heroProperty.UpdateProperty(this.EffectData.propertyId, 2, this.realChangeValue);
        }
        else
        {
            this.target.heroProperty.UpdateProperty(this.EffectData.propertyId, 0, -this.realChangeValue);
        }
        if ((int)this.EffectData.propertyId == 18)
        {
            this.target.character.characterView.SetSpeed(this.target.heroProperty.GetPropertyValue(this.EffectData.propertyId));
        }
        else if ((int)this.EffectData.propertyId == 19)
        {
            this.target.AttackSpeedChange();
        }
        if (this.target.heroType != 5)
        {
            BattleLogBuilder.GetInstance().BuildLog(new object[]
            {
                LogEntryType.PropertyChange,
                this.target,
                (byte)this.EffectData.propertyId,
                -this.realChangeValue,
                this.target.heroProperty.GetPropertyValue(this.EffectData.propertyId)
            });
        }
    }
}
