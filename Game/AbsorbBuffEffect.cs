/*
 * Shield effect. On invoke it sizes a pool from a base value plus a level step and registers
 * itself on the target. Damage then passes through CalcBuffEffect, which drains the pool. Revoke
 * unregisters the shield and removes the owning buff from the target.
 */
using UnityEngine;

public class AbsorbBuffEffect : ABuffEffectBase
{
    float _absorbDamageValue;
    
    public override BuffEffectType effectType
    {
        get
        {
            return BuffEffectType.Absorb;
        }
    }

    AbsorbBuffEffectData EffectData
    {
        get
        {
            return effectData as AbsorbBuffEffectData;
        }
    }

    public ShieldType shieldType
    {
        get
        {
            return EffectData.shieldType;
        }
    }

    /// <summary>
    /// The setter clamps values below zero to zero, so a pool drained past its size reads 0.
    /// </summary>
    public float absorbDamageValue
    {
        get
        {
            return _absorbDamageValue;
        }
        set
        {
            _absorbDamageValue = value;
            if (_absorbDamageValue < 0)
            {
                _absorbDamageValue = 0;
            }
        }
    }


    protected override void InternalInvocate()
    {
        // For example, base 200 and step 50 at level 3 give a pool of 350.
        absorbDamageValue = EffectData.baseAbsorbValue + sourceSkill.InternalLevel * EffectData.absorbValueLevelStep;
        target.AddShield(this);
        Log.BattleLog("source[" + source.heroId + "]" + "target[" + target.heroId + "]" + "value[" + absorbDamageValue + "]" + "type[" + EffectData.shieldType + "]");
    }

    protected override void InternalRevocateEffect()
    {
        // A dead target keeps both the shield and the buff, because the removal steps below are
        // skipped.
        if (target.IsDead)
        {
            return;
        }
        target.RemoveShield(this);
        Log.BattleLog("source[" + source.heroId + "]" + "target[" + target.heroId + "]" + "type[" + shieldType + "]" + "source camp[" + source.character.campType + "]");

        try
        {
            switch (EffectData.shieldType)
            {
                case ShieldType.Aphotic:
                    break;
                case ShieldType.FlimsyBurying:
                    break;
                default:
                    break;
            }
        }
        catch (System.Exception e)
        {

            Debug.LogError(e.ToString());
        }

        target.RemoveBuff(owner);
    }


    /// <summary>
    /// Returns the damage left after the shield and shrinks the pool by the full damage. With a
    /// pool of 100, a hit of 30 returns 0 and leaves 70, while a hit of 150 returns 50 and the pool
    /// clamps to 0. A physical shield also passes the absorbed amount, the smaller of damage and
    /// pool, to ApplyAbsorb.
    /// </summary>
    public int CalcBuffEffect(float damage)
    {
        switch (EffectData.shieldType)
        {
            case ShieldType.PhysicalAbsorb:
                if (absorbDamageValue >= damage)
                {
                    target.ApplyAbsorb((int)damage);
                }
                else
                {
                    target.ApplyAbsorb((int)absorbDamageValue);
                } 
                break;            
            default:
                break;
        }
        int finalDamage = 0;
        // A hit the shield takes in full shows an immune popup chosen by shield type.
        if (absorbDamageValue >= damage)
        {
                finalDamage = 0;
                switch (shieldType)
                {
                    case ShieldType.PhysicalAbsorb:
                        target.ShowPopupItem(SteinCharacterModelEventType.PhysicalImmune);
                        break;
                    case ShieldType.MagicAbsorb:
                        target.ShowPopupItem(SteinCharacterModelEventType.MagicImmune);
                        break;
                    case ShieldType.Aphotic:
                        target.ShowPopupItem(SteinCharacterModelEventType.Immune);
                        break;
                    case ShieldType.FlimsyBurying:
                        target.ShowPopupItem(SteinCharacterModelEventType.Immune);
                        break;
                    case ShieldType.BorrowedTime:
                        target.ShowPopupItem(SteinCharacterModelEventType.Immune);
                        break;
                    default:
                        break;
                }
        }
        else
        {
            finalDamage = (int)Mathf.Abs(absorbDamageValue - damage);
        }
        absorbDamageValue -= damage;
        return finalDamage;
    }
}
