/*
 * Holds the per-effect configuration that skill effects read at run time. CreateEffectData maps an
 * effect type to a data subclass, and several types share one subclass. Each subclass fills its
 * fields from a positional string array in SetEffectParam. Every override of SetSkillEffectLog
 * writes its own fields after the base writes effectId and effectType. GetSkillData builds a
 * temporary CharacterSkill for triggerSkillId, which ASkillEffectBase uses to chain a follow-up
 * skill.
 */
using UnityEngine;
using System;
using System.Globalization;

/// <summary>
/// 技能效果基类
/// </summary>
public abstract class ASkillEffectDataBase : IClientData
{
    /// <summary>
    /// ID
    /// </summary>
    public int effectId;

    /// <summary>
    /// 逻辑类型
    /// </summary>
    public SkillEffectType effectType;

    /// <summary>
    /// 作用目标
    /// </summary>
    public EffectTargetType targetType;

    /// <summary>
    /// 命中类型
    /// </summary>
    public EffectHitType hitType;

    /// <summary>
    /// 效果描述 ID
    /// </summary>
    public int skillEffectDesId;

    /// <summary>
    /// 子效果ID
    /// </summary>
    public int triggerEffectId;

    /// <summary>
    /// 子效果触发技能 ID
    /// </summary>
    public int triggerSkillId;

    #region IClientData 成员

    public int key { get; set; }

    /// <summary>
    /// 技能数值展示
    /// </summary>
    public virtual float SkillEffectValue
    {
        // The base display value is 0; subclasses override it to return one of their parsed
        // parameters.
        get
        {
            return 0;
        }
    }

    #endregion IClientData 成员

    /// <summary>
    /// 如果存在技能 ID，创建对应的临时技能数据
    /// </summary>
    /// <param name="hero"></param>
    /// <returns></returns>
    public CharacterSkill GetSkillData(GameHero hero, int internalLv = -1)
    {
        // Any exception during the table lookup or construction is logged and turned into null, so
        // callers only need a null check.
        try
        {
            SkillData skillData = GameSkillDataForm.GetInstance().GetData(triggerSkillId);
            if (skillData == null)
            {
                Debug.LogError("Hero[" + hero.heroId + "]GetSkillData[" + triggerSkillId + "] Failed");
                return null;
            }
            // internalLv is -1 when the caller passes none; ASkillEffectBase passes the owning
            // skill's InternalLevel.
            CharacterSkill skill = new CharacterSkill(hero, skillData, internalLv);
            return skill;
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.ToString());
            return null;
        }
    }

    /// <summary>
    /// 创建效果数据
    /// </summary>
    /// <param name="effectType"></param>
    /// <returns></returns>
    public static ASkillEffectDataBase CreateEffectData(SkillEffectType effectType)
    {
        // Several types share one layout. Heal parses into DamageSkillEffectData exactly like
        // Damage. IntelligenceHeal, EnergyReduce, Resurrection, EnergyStolen, EnergyTransfer and
        // DamageSelf all use EnergyReduceSkillEffectData. Types without a case, such as None and
        // SuspendSKill, get NoneSkillEffectData.
        switch (effectType)
        {
            case SkillEffectType.Damage:
            case SkillEffectType.Heal:
                return new DamageSkillEffectData();
            case SkillEffectType.IntelligenceHeal:
            case SkillEffectType.EnergyReduce:
            case SkillEffectType.Resurrection:
            case SkillEffectType.EnergyStolen:
            case SkillEffectType.EnergyTransfer:
            case SkillEffectType.DamageSelf:
                return new EnergyReduceSkillEffectData();
            case SkillEffectType.IncreaseAttribute:
                return new ChangePropertySkillEffectData();
            case SkillEffectType.Summon:
                return new SummonSkillEffectData();
            case SkillEffectType.AddBuff:
                return new AddBuffEffectData();
            case SkillEffectType.AxeBehead:
                return new AxeBeheadEffectData();
            case SkillEffectType.NecrolyteBehead:
                return new NecrolyteBeheadEffectData();
            case SkillEffectType.BlowFly:
                return new BlowFlySkillEffectData();
            case SkillEffectType.MultipleCast:
                return new MultipleCastSkillEffectData();
            default:
                return new NoneSkillEffectData();
        }
    }

    /// <summary>
    /// Writes the common header of an effect log record. effectType is narrowed to one byte, and a
    /// reader must consume these two fields before any subclass fields.
    /// </summary>
    public virtual void SetSkillEffectLog(MessageBase message)
    {
        message.writeInt(effectId);
        message.writeByte((byte)effectType);
    }

    /// <summary>
    /// Parameters come in a fixed positional order that each subclass defines. A missing index or
    /// malformed number throws from the indexer or Parse rather than using a default.
    /// </summary>
    public abstract void SetEffectParam(params string[] effectParam);
}

/// <summary>
/// BUFF效果数据
/// </summary>
public class AddBuffEffectData : ASkillEffectDataBase
{
    public SkillBuffData buffData;
    public int modelId;
    public int bipId;

    public AddBuffEffectData()
	{
	}

    /// <summary>
    /// 技能数值展示
    /// </summary>
    public override float SkillEffectValue
    {
        get
        {
            // Returns 0 when no buff data was resolved from the buff table.
            return buffData == null ? 0 : buffData.SkillEffectValue;
        }
    }

    /// <summary>
    /// [0] is a buff id looked up in the buff table, [1] a model id and [2] a bip id. When the
    /// lookup yields null, AddBuffSkillEffect returns without doing anything.
    /// </summary>
    public override void SetEffectParam(params string[] effectParam)
    {
        int buffId = int.Parse(effectParam[0]);
        modelId = int.Parse(effectParam[1]);
        bipId = int.Parse(effectParam[2]);
        buffData = GameBuffDataForm.GetInstance().GetData(buffId);
    }

    public override void SetSkillEffectLog(MessageBase message)
    {
        base.SetSkillEffectLog(message);
        // Only the buff id is logged; the model and bip ids are not written.
        message.writeInt(buffData.id);
    }

    /// <summary>
    /// Logs the buff data as a Buff entry, then lets the buff data append its own effect log.
    /// </summary>
    public void SetBuffLog()
    {
        BattleLogBuilder.GetInstance().BuildLog(LogEntryType.Buff, buffData);
        buffData.SetBuffEffectLog();
    }
}

/// <summary>
/// 斩首效果data
/// </summary>
public class AxeBeheadEffectData : ASkillEffectDataBase
{
    public float baseValue;
    public float increaseValue;    
    public int beheadSeparateValue;
    public byte beheadEffectProportion;

    public AxeBeheadEffectData()
	{
	}

    /// <summary>
    /// 技能数值展示
    /// </summary>
    public override float SkillEffectValue
    {
        get
        {
            return increaseValue;
        }
    }

    /// <summary>
    /// [0] is the base value and [1] the per-level increase, both fed to CalcFinalDamage. [2] is
    /// the health threshold in ten-thousandths, so 3000 means at or below 0.3 health. [3] is the
    /// multiplier used below that threshold.
    /// </summary>
    public override void SetEffectParam(params string[] effectParam)
    {
        baseValue = float.Parse(effectParam[0], CultureInfo.InvariantCulture);
        increaseValue = float.Parse(effectParam[1], CultureInfo.InvariantCulture);
        beheadSeparateValue = int.Parse(effectParam[2]); //血量百分比乘以10000
        // The multiplier is parsed as a byte, so it must lie between 0 and 255.
        beheadEffectProportion = byte.Parse(effectParam[3]);//斩首倍率
    }

    public override void SetSkillEffectLog(MessageBase message)
    {
        base.SetSkillEffectLog(message);
        message.writeFloat(baseValue);
        message.writeFloat(increaseValue);
        // The threshold is written as a short, which holds values up to 32767.
        message.writeShort((short)beheadSeparateValue);
        message.writeByte(beheadEffectProportion);
    }
}

/// <summary>
/// 强制击飞效果数据
/// </summary>
public class BlowFlySkillEffectData : ASkillEffectDataBase
{
    #region myVar
    public float speed;
    public ShiftType shiftType;
    public float offset;
    public float totalTime;
    #endregion

    /// <summary>
    /// 强制击飞效果数据
    /// </summary>
    public BlowFlySkillEffectData()
        : base()
    {
    }

    /// <summary>
    /// 技能数值展示
    /// </summary>
    public override float SkillEffectValue
    {
        get
        {
            return offset;
        }
    }

    /// <summary>
    /// The parameter order differs from the field order: [0] speed, [1] offset, [2] shift type as a
    /// byte, [3] total time in milliseconds. For example, 1500 milliseconds is stored as 1.5
    /// seconds.
    /// </summary>
    public override void SetEffectParam(params string[] effectParam)
    {
        speed = float.Parse(effectParam[0], CultureInfo.InvariantCulture);
        shiftType = (ShiftType)byte.Parse(effectParam[2]);
        offset = float.Parse(effectParam[1], CultureInfo.InvariantCulture);
        totalTime = int.Parse(effectParam[3]) / 1000f;
    }

    public override void SetSkillEffectLog(MessageBase message)
    {
        base.SetSkillEffectLog(message);
        message.writeFloat(speed);
        message.writeFloat(offset);
        message.writeByte((byte)shiftType);
        // The time is logged back in milliseconds and truncated by the int cast, so 1.5 becomes
        // 1500.
        message.writeInt((int)(totalTime * 1000));
    }
}

/// <summary>
/// 属性变化效果数据
/// </summary>
public class ChangePropertySkillEffectData : ASkillEffectDataBase
{
    public float basicValue;
    public float levelStepValue;
    /// <summary>
    /// 这个属性id是需要列举出来的
    /// </summary>
    public int propertyId;
    public SkillValueType changeType;

    /// <summary>
    /// 属性变化效果数据
    /// </summary>
    public ChangePropertySkillEffectData()
        : base()
    {
    }

    /// <summary>
    /// 技能数值展示
    /// </summary>
    public override float SkillEffectValue
    {
        get
        {
            return levelStepValue;
        }
    }

    /// <summary>
    /// [0] is the base value, [1] the per-level step and [2] the property id. [3] is the value
    /// type, parsed as a signed byte so negative codes are accepted.
    /// </summary>
    public override void SetEffectParam(params string[] effectParam)
    {
        basicValue = float.Parse(effectParam[0], CultureInfo.InvariantCulture);
        levelStepValue = float.Parse(effectParam[1], CultureInfo.InvariantCulture);
        propertyId = int.Parse(effectParam[2]);
        sbyte changeTypeValue = sbyte.Parse(effectParam[3]);
        changeType = (SkillValueType)changeTypeValue;
    }

    public override void SetSkillEffectLog(MessageBase message)
    {       
        base.SetSkillEffectLog(message);
        message.writeFloat(basicValue);
        message.writeFloat(levelStepValue);
        // The property id and the change type are both narrowed to one byte in the log, so a
        // change type of -1 is written as 255.
        message.writeByte((byte)propertyId);
        message.writeByte((byte)changeType);
    }
}

/// <summary>
/// 造成伤害效果数据
/// </summary>
public class DamageSkillEffectData : ASkillEffectDataBase
{
    public float damageCalcuParam;
    public float damageLevelStep;
    public DamageCalcuType damageCalcuType;
    /// <summary>
    /// 伤害衰减
    /// </summary>
    public short attenuation;

    /// <summary>
    /// 造成伤害效果数据
    /// </summary>
    public DamageSkillEffectData()
        : base()
    {
    }    
  
    /// <summary>
    /// 技能数值展示
    /// </summary>
    public override float SkillEffectValue
    {
        get
        {
            return damageLevelStep;
        }
    }

    /// <summary>
    /// [0] is the calculation parameter, [1] the per-level step, [2] the calculation type as a byte
    /// and [3] the attenuation as a short.
    /// </summary>
    public override void SetEffectParam(params string[] effectParam)
    {
        damageCalcuParam = float.Parse(effectParam[0], CultureInfo.InvariantCulture);
        damageLevelStep = float.Parse(effectParam[1], CultureInfo.InvariantCulture);
        damageCalcuType = (DamageCalcuType)byte.Parse(effectParam[2]);
        attenuation = short.Parse(effectParam[3]);
    }    

    public override void SetSkillEffectLog(MessageBase message)
    {       
        base.SetSkillEffectLog(message);
        message.writeFloat(damageCalcuParam);
        message.writeFloat(damageLevelStep);
        message.writeByte((byte)damageCalcuType);
        message.writeShort(attenuation);
    }    
}

/// <summary>
/// Uses the same first three parameters and log fields as DamageSkillEffectData but has no
/// attenuation. CreateEffectData returns it for six effect types.
/// </summary>
public class EnergyReduceSkillEffectData : ASkillEffectDataBase
{
    public float damageCalcuParam;
    public float damageLevelStep;
    public DamageCalcuType damageCalcuType;    

    /// <summary>
    /// 能量削减效果数据
    /// </summary>
    public EnergyReduceSkillEffectData()
        : base()
    {
    }  

    /// <summary>
    /// 技能数值展示
    /// </summary>
    public override float SkillEffectValue
    {
        get
        {
            return damageLevelStep;
        }
    }

    public override void SetEffectParam(params string[] effectParam)
    {
        damageCalcuParam = float.Parse(effectParam[0], CultureInfo.InvariantCulture);
        damageLevelStep = float.Parse(effectParam[1], CultureInfo.InvariantCulture);
        damageCalcuType = (DamageCalcuType)byte.Parse(effectParam[2]);
    }

    public override void SetSkillEffectLog(MessageBase message)
    {      
        base.SetSkillEffectLog(message);
    message.writeFloat(damageCalcuParam);
    message.writeFloat(damageLevelStep);
    message.writeByte((byte)damageCalcuType);
    }
}

/// <summary>
/// 多重施法效果数据
/// </summary>
public class MultipleCastSkillEffectData : ASkillEffectDataBase
{
    public float damageCalcuParam;
    public float damageLevelStep;
    public DamageCalcuType damageCalcuType;
    public string probability;

    /// <summary>
    /// 多重施法效果数据
    /// </summary>
    public MultipleCastSkillEffectData()
        : base()
    {
    }

    /// <summary>
    /// 技能数值展示
    /// </summary>
    public override float SkillEffectValue
    {
        get
        {
            return damageLevelStep;
        }
    }

    public override void SetEffectParam(params string[] effectParam)
    {
        damageCalcuParam = float.Parse(effectParam[0], CultureInfo.InvariantCulture);
        damageLevelStep = float.Parse(effectParam[1], CultureInfo.InvariantCulture);
        damageCalcuType = (DamageCalcuType)byte.Parse(effectParam[2]);
        // The probability is kept as the raw fourth string and logged with writeUTF; it is not
        // parsed here.
        probability = effectParam[3];
    }

    public override void SetSkillEffectLog(MessageBase message)
    {
        base.SetSkillEffectLog(message);
        message.writeFloat(damageCalcuParam);
        message.writeFloat(damageLevelStep);
        message.writeByte((byte)damageCalcuType);
        message.writeUTF(probability);
    }
}

/// <summary>
/// 首席斩首效果data
/// </summary>
public class NecrolyteBeheadEffectData : ASkillEffectDataBase
{
    public int baseValue;
    public float increaseValue;
    public string clampStr;

    public NecrolyteBeheadEffectData()
	{
	}

    /// <summary>
    /// 技能数值展示
    /// </summary>
    public override float SkillEffectValue
    {
        get
        {
            return increaseValue;
        }
    }

    public override void SetEffectParam(params string[] effectParam)
    {
        // Unlike the axe variant, the base value here is an integer (health percent times ten
        // thousand per its note). The third parameter stays an unparsed string.
        baseValue = int.Parse(effectParam[0]);//血量百分比乘以10000
        increaseValue = float.Parse(effectParam[1], CultureInfo.InvariantCulture);
        clampStr = effectParam[2];
    }

    public override void SetSkillEffectLog(MessageBase message)
    {
        base.SetSkillEffectLog(message);
        message.writeInt(baseValue);
        message.writeFloat(increaseValue);
        message.writeUTF(clampStr);
    }
}

/// <summary>
/// Serves None and every type without its own data class. It takes no parameters and logs only the
/// base header.
/// </summary>
public class NoneSkillEffectData : ASkillEffectDataBase
{
    public override void SetEffectParam(params string[] effectParam)
    {
    }
}

/// <summary>
/// 位移效果数据
/// </summary>
public class ShiftSkillEffectData : ASkillEffectDataBase
{
    public float damageCalcuParam;
    public float damageLevelStep;
    public DamageCalcuType damageCalcuType;
    /// <summary>
    /// 伤害衰减
    /// </summary>
    public short attenuation;

    /// <summary>
    /// 位移效果数据
    /// </summary>
    public ShiftSkillEffectData()
        : base()
    {
    }

    /// <summary>
    /// 技能数值展示
    /// </summary>
    public override float SkillEffectValue
    {
        get
        {
            return damageLevelStep;
        }
    }

    /// <summary>
    /// Same parameter layout and log format as DamageSkillEffectData.
    /// </summary>
    public override void SetEffectParam(params string[] effectParam)
    {
        damageCalcuParam = float.Parse(effectParam[0], CultureInfo.InvariantCulture);
        damageLevelStep = float.Parse(effectParam[1], CultureInfo.InvariantCulture);
        damageCalcuType = (DamageCalcuType)byte.Parse( effectParam[2]);
        attenuation = short.Parse(effectParam[3]);
    }

    public override void SetSkillEffectLog(MessageBase message)
    {
        base.SetSkillEffectLog(message);
        message.writeFloat(damageCalcuParam);
        message.writeFloat(damageLevelStep);
        message.writeByte((byte)damageCalcuType);
        message.writeShort(attenuation);
    }
}

/// <summary>
/// 召唤效果
/// </summary>
public class SummonSkillEffectData : ASkillEffectDataBase
{
    public HeroSimpleData heroData;
    /// <summary>
    /// The 0.5 default survives only when parsing stops early on an empty first parameter;
    /// otherwise parameter [3] replaces it.
    /// </summary>
    public float offset = 0.5f;
    public float lastTime;
    public byte summonType;
    
    private string heroInfo;
    public SummonSkillEffectData()
        : base()
    {
    }

    public override void SetEffectParam(params string[] effectParam)
    {
        // An empty or null first parameter leaves heroData null, lastTime 0, summonType 0 and
        // offset at 0.5.
        if (string.IsNullOrEmpty(effectParam[0])) return;
        heroInfo = effectParam[0];
        heroData = ArenaDataManager.ParseHeroData(heroInfo);
        // The duration is given in milliseconds and stored in seconds, so 3000 becomes 3.
        lastTime = int.Parse(effectParam[1]) / 1000f;
        summonType = byte.Parse(effectParam[2]);//召唤类型,如果召唤后直接上场被ai控制，设置为1，如果自己可控制，设置为0
        offset = float.Parse(effectParam[3], CultureInfo.InvariantCulture);//召唤偏移量
    }

    public override void SetSkillEffectLog(MessageBase message)
    {
        base.SetSkillEffectLog(message);
        // Logs the original hero string rather than the parsed heroData.
        message.writeUTF(heroInfo);
        message.writeInt((int)(lastTime * 1000));
        message.writeByte(summonType);
        message.writeFloat(offset);
    }
}
