/*
 * Configuration for buff effects. CreateEffectData makes the subclass for an effect type with its
 * default invoke and revoke events. SetBuffEffectParam fills the type-specific fields from string
 * parameters in a fixed order. SetBuffEffectDataLog writes those fields to a battle-log message
 * after the shared id and type. SkillEffectValue exposes one number per type, usually the level
 * step.
 */
using UnityEngine;
using System;
using System.Globalization;

public abstract class ABuffEffectData : IClientData
{
    public int key { get; set; }

    public int id;
    public BuffEffectType buffEffectType;

    public SteinBuffEventType invokeEvent;
    public SteinBuffEventType revokeEvent;

    /// <summary>
    /// Follow-up skill cast on revoke; -1 means none.
    /// </summary>
    public int triggerSkillId;

    /// <summary>
    /// Default events per type: state and property changes last from add until time-up, and a
    /// shield lasts until the buff is removed. Trigger effects act on removal. Over-time effects
    /// invoke and revoke on every interval, so each interval fires once. Unknown types log an error
    /// and return null.
    /// </summary>
    public static ABuffEffectData CreateEffectData(BuffEffectType effectType)
    {
        switch (effectType)
        {
            case BuffEffectType.StateChange:
                return new StateChangeBuffEffectData()
                {
                    invokeEvent = SteinBuffEventType.BuffAdd,
                    revokeEvent = SteinBuffEventType.TimeUp
                };
            case BuffEffectType.ChangeProperty:
                return new ChangePropertyBuffEffectData()
                {
                    invokeEvent = SteinBuffEventType.BuffAdd,
                    revokeEvent = SteinBuffEventType.TimeUp
                };
            case BuffEffectType.Absorb:
                return new AbsorbBuffEffectData()
                {
                    invokeEvent = SteinBuffEventType.BuffAdd,
                    revokeEvent = SteinBuffEventType.BuffRemove
                };
            case BuffEffectType.DamageOverTime:
                return new DOTBuffEffectData()
                {
                    invokeEvent = SteinBuffEventType.IntervalUpdate,
                    revokeEvent = SteinBuffEventType.IntervalUpdate
                };
            case BuffEffectType.TriggerType:
                return new TriggerTypeBuffEffectData()
                {
                    invokeEvent = SteinBuffEventType.BuffRemove,
                    revokeEvent = SteinBuffEventType.BuffRemove
                };
            case BuffEffectType.HealOverTime:
                return new HOTBuffEffectData()
                {
                    invokeEvent = SteinBuffEventType.IntervalUpdate,
                    revokeEvent = SteinBuffEventType.IntervalUpdate
                };
            default:
                Debug.LogError("Unhandled BuffEffect Type[" + effectType + "]");
                return null;
        }
    }

    /// <summary>
    /// Each subclass reads its parameters by position. Too few parameters throw from the array
    /// index, and non-numeric text throws from Parse.
    /// </summary>
    public abstract void SetBuffEffectParam(params string[] effectParam);

    /// <summary>
    /// The base value is 0. SkillBuffData reads this from its first effect only.
    /// </summary>
    public virtual float SkillEffectValue
    {
        get
        {
            return 0;
        }
    }

    /// <summary>
    /// Writes the effect id as an int, then its type as a byte. Overrides call this first, so every
    /// record starts the same way.
    /// </summary>
    public virtual void SetBuffEffectDataLog(MessageBase message)
    {
        //buffEffectId id
        message.writeInt(id);
        //buffEffectId type
        message.writeByte((byte)buffEffectType);
    }
}

public class AbsorbBuffEffectData : ABuffEffectData
{
    public float baseAbsorbValue;

    public float absorbValueLevelStep;

    public DamageAbsorbType absorbType;

    public ShieldType shieldType;

    public override float SkillEffectValue
    {
        get
        {
            return absorbValueLevelStep;
        }
    }

    public override void SetBuffEffectParam(params string[] effectParam)
    {
        // Order: base value, level step, absorb type, shield type. Floats parse with the invariant
        // culture, so a dot is always the decimal separator. The two byte fields must be 0 to 255.
        baseAbsorbValue = float.Parse(effectParam[0], CultureInfo.InvariantCulture);
        absorbValueLevelStep = float.Parse(effectParam[1], CultureInfo.InvariantCulture);

        absorbType = (DamageAbsorbType)byte.Parse(effectParam[2]);
        shieldType = (ShieldType)byte.Parse(effectParam[3]);
    }

    /// <summary>
    /// Writes two floats and then two bytes after the shared header.
    /// </summary>
    public override void SetBuffEffectDataLog(MessageBase message)
    {
        base.SetBuffEffectDataLog(message);

        //baseAbsorbValue
        message.writeFloat(baseAbsorbValue);
        //absorbValueLevelStep
        message.writeFloat(absorbValueLevelStep);
        //absorbType
        message.writeByte((byte)absorbType);
        //shieldType
        message.writeByte((byte)shieldType);
    }

}

public class DOTBuffEffectData : ABuffEffectData
{
    public float damageCalcuParam;
    public float damageLevelStep;

    public DamageCalcuType damageCalcuType;

    public override float SkillEffectValue
    {
        get
        {
            return damageLevelStep;
        }
    }

    /// <summary>
    /// Order: calculation parameter, level step, then the calculation type as a byte.
    /// </summary>
    public override void SetBuffEffectParam(params string[] effectParam)
    {
        damageCalcuParam = float.Parse(effectParam[0], CultureInfo.InvariantCulture);
        damageLevelStep = float.Parse(effectParam[1], CultureInfo.InvariantCulture);
        // The cast keeps any byte given, even one that names no calculation type.
        damageCalcuType = (DamageCalcuType)(byte.Parse(effectParam[2]));
    }

    public override void SetBuffEffectDataLog(MessageBase message)
    {
        base.SetBuffEffectDataLog(message);

        message.writeFloat(damageCalcuParam);
        message.writeFloat(damageLevelStep);
        message.writeByte((byte)damageCalcuType);
    }

}

public class HOTBuffEffectData : ABuffEffectData
{

    public float damageCalcuParam;

    public float damageLevelStep;

    public DamageCalcuType damageCalcuType;


    public override float SkillEffectValue
    {
        get
        {
            return damageLevelStep;
        }
    }

    /// <summary>
    /// Same parameter layout as the damage-over-time data.
    /// </summary>
    public override void SetBuffEffectParam(params string[] effectParam)
    {
        damageCalcuParam = float.Parse(effectParam[0], CultureInfo.InvariantCulture);
        damageLevelStep = float.Parse(effectParam[1], CultureInfo.InvariantCulture);
        damageCalcuType = (DamageCalcuType)(byte.Parse(effectParam[2]));
    }

    public override void SetBuffEffectDataLog(MessageBase message)
    {
        base.SetBuffEffectDataLog(message);

        message.writeFloat(damageCalcuParam);
        message.writeFloat(damageLevelStep);
        message.writeByte((byte)damageCalcuType);
    }

}

public class ChangePropertyBuffEffectData : ABuffEffectData
{
    public float basicValue;
    public float levelStepValue;
    public int propertyId;

    public SkillValueType changeType;

    public override float SkillEffectValue
    {
        get
        {
            return levelStepValue;
        }
    }

    /// <summary>
    /// Order: base value, level step, property id, change type. The change type parses as a signed
    /// byte, so values from -128 to 127 are accepted.
    /// </summary>
    public override void SetBuffEffectParam(params string[] effectParam)
    {
        basicValue = float.Parse(effectParam[0], CultureInfo.InvariantCulture);
        levelStepValue = float.Parse(effectParam[1], CultureInfo.InvariantCulture);
        propertyId = int.Parse(effectParam[2]);
        sbyte type = sbyte.Parse(effectParam[3]);
        changeType = (SkillValueType)type;
    }

    public override void SetBuffEffectDataLog(MessageBase message)
    {
        base.SetBuffEffectDataLog(message);

        message.writeFloat(basicValue);
        message.writeFloat(levelStepValue);
        // Property id and change type are each narrowed to one byte in the log, so a property id
        // above 255 keeps only its low byte.
        message.writeByte((byte)propertyId);
        message.writeByte((byte)changeType);
    }

}

public class StateChangeBuffEffectData : ABuffEffectData
{
    public CharacterSpecialStateType specialEffectType;
    /// <summary>
    /// Raw index from the parameters, kept for the log. Effects use specialEffectType instead.
    /// </summary>
    private CharacterSpecialStateIndex index;
    public float LevelStep;

    /// <summary>
    /// State changes report a fixed 1.
    /// </summary>
    public override float SkillEffectValue
    {
        get
        {
            return 1;
        }
    }

    /// <summary>
    /// Parameter 0 is the state index and parameter 1 is the level step.
    /// </summary>
    public override void SetBuffEffectParam(params string[] paramArr)
    {
        LevelStep = float.Parse(paramArr[1], CultureInfo.InvariantCulture);
        index = (CharacterSpecialStateIndex)int.Parse(paramArr[0]);
        specialEffectType = IndexToType(index);
    }

    /// <summary>
    /// Maps each listed index to the state of the same name; any other index gives None.
    /// </summary>
    CharacterSpecialStateType IndexToType(CharacterSpecialStateIndex index)
    {
        switch (index)
        {
            case CharacterSpecialStateIndex.Silence:
                return CharacterSpecialStateType.Silence;
            case CharacterSpecialStateIndex.Stun:
                return CharacterSpecialStateType.Stun;
            case CharacterSpecialStateIndex.Stone:
                return CharacterSpecialStateType.Stone;
            case CharacterSpecialStateIndex.Web:
                return CharacterSpecialStateType.Web;
            case CharacterSpecialStateIndex.Charm:
                return CharacterSpecialStateType.Charm;
            case CharacterSpecialStateIndex.Imprison:
                return CharacterSpecialStateType.Imprison;
            case CharacterSpecialStateIndex.WindUp:
                return CharacterSpecialStateType.WindUp;
            case CharacterSpecialStateIndex.Aged:
                return CharacterSpecialStateType.Aged;
            case CharacterSpecialStateIndex.Frozen:
                return CharacterSpecialStateType.Frozen;
            case CharacterSpecialStateIndex.Transformed:
                return CharacterSpecialStateType.Transformed;
            default:
                return CharacterSpecialStateType.None;
        }
    }

    public override void SetBuffEffectDataLog(MessageBase message)
    {
        base.SetBuffEffectDataLog(message);

        // Logs the raw index rather than the mapped state type.
        message.writeByte((byte)index);
    }
}

public class TriggerTypeBuffEffectData : ABuffEffectData
{
    public int skillId;

    /// <summary>
    /// Parameter 0 is the skill id.
    /// </summary>
    public override void SetBuffEffectParam(params string[] effectParam)
    {
        skillId = int.Parse(effectParam[0]);
    }

    public override void SetBuffEffectDataLog(MessageBase message)
    {
        base.SetBuffEffectDataLog(message);

        message.writeInt(skillId);
    }
}
