/*
 * Changes one property of the target on invoke and restores it on revoke. The undo uses the
 * measured difference between the property before and after the invoke, not the configured amount,
 * so revoke reverses exactly what invoke did.
 */
using UnityEngine;



public class ChangePropertyBuffEffect : ABuffEffectBase
{
    /// <summary>
    /// Holds the amount as computed, or as returned by UpdateProperty, and is used only for the
    /// popup and the log.
    /// </summary>
    protected float changeValue;

    /// <summary>
    /// Property value after invoke minus the value before it; this is the only input revoke uses.
    /// </summary>
    float realChangeValue;

    ChangePropertyBuffEffectData EffectData
    {
        get
        {
            return effectData as ChangePropertyBuffEffectData;
        }
    }
    protected override void InternalInvocate()
    {
        float oldValue = target.heroProperty.GetPropertyValue(EffectData.propertyId);
        switch (EffectData.changeType)
        {
            // A positive amount is applied with RealSet, and anything else as a RealReduce by its
            // negation, so zero goes through RealReduce with 0.
            case SkillValueType.Absolut:
                changeValue = EffectData.basicValue + InternalLevel * EffectData.levelStepValue;
                if (changeValue > 0)
                {
                    target.heroProperty.UpdateProperty(EffectData.propertyId, RolePropertyUpdateType.RealSet, changeValue);
                }
                else
                {
                    target.heroProperty.UpdateProperty(EffectData.propertyId, RolePropertyUpdateType.RealReduce, -changeValue);
                }
                break;
            case SkillValueType.OfTenThousand:
                // The value is in ten-thousandths: basic 1500 and step 100 at level 5 give 2000 /
                // 10000 = 0.2.
                changeValue = (EffectData.basicValue + InternalLevel * EffectData.levelStepValue) / 10000;
                changeValue = target.heroProperty.UpdateProperty(EffectData.propertyId, RolePropertyUpdateType.RatioSet, changeValue);
                break;
            default:
                break;
        }

        SkillUtils.ShowPropertyChangePopupItem(target, EffectData.propertyId, changeValue);

        realChangeValue = target.heroProperty.GetPropertyValue(EffectData.propertyId) - oldValue;
        // Property 18 is pushed to the character view's SetSpeed and property 19 triggers
        // AttackSpeedChange, so the view picks up the new value.
        if (EffectData.propertyId == 18)
        {
            target.character.characterView.SetSpeed(target.heroProperty.GetPropertyValue(EffectData.propertyId));
        }
        else if (EffectData.propertyId == 19)
        {
            target.AttackSpeedChange();
        }
        // Heroes of type Destroy get no battle-log entry.
        if (target.heroType != GameHeroType.Destroy)
        {
            BattleLogBuilder.GetInstance().BuildLog(LogEntryType.PropertyChange,
                                           target,
                                           (byte)EffectData.propertyId,
						                   changeValue,
                                           target.heroProperty.GetPropertyValue(EffectData.propertyId)
                                           );
        }

    }

    protected override void InternalRevocateEffect()
    {
        // For example, a property that went from 100 to 130 gives 30 and is reduced by 30. A drop
        // gives a negative value, which is applied as a RealSet of its magnitude.
        if (realChangeValue > 0)
        {
            target.heroProperty.UpdateProperty(EffectData.propertyId, RolePropertyUpdateType.RealReduce, realChangeValue);
        }
        else
        {
            target.heroProperty.UpdateProperty(EffectData.propertyId, RolePropertyUpdateType.RealSet, -realChangeValue);
        }

        if (EffectData.propertyId == 18)
        {
            target.character.characterView.SetSpeed(target.heroProperty.GetPropertyValue(EffectData.propertyId));
        }
        else if (EffectData.propertyId == 19)
        {
            target.AttackSpeedChange();
        }
        if (target.heroType != GameHeroType.Destroy)
        {
            BattleLogBuilder.GetInstance().BuildLog(LogEntryType.PropertyChange,
                                       target,
                                       (byte)EffectData.propertyId,
			                           -realChangeValue,
                                       target.heroProperty.GetPropertyValue(EffectData.propertyId)
                                       );
        }
    }

    public override BuffEffectType effectType
    {
        get
        {
            return BuffEffectType.ChangeProperty;
        }
    }
}
