/*
 * Three effects move energy using EnergyReduceSkillEffectData. Each computes one amount with
 * SkillUtils.CalcEnergyReduce from the target, the calculation type, level and the two table
 * values. It then changes energy through RecoveryEnergy, where the event type sets the direction,
 * and writes one EnergyUpdate log entry per hero changed. Reduce drains the target, stolen drains
 * the target and gives the caster the same amount, and transfer adds the amount to the target.
 */
using UnityEngine;

public class EnergyReduceSkillEffect : ASkillEffectBase
{
    private EnergyReduceSkillEffectData EffectData
    {
        get { return effectData as EnergyReduceSkillEffectData; }
    }

    public override SkillEffectType effectType
    {
        get { return SkillEffectType.EnergyReduce; }
    }

    public EnergyReduceSkillEffect()
        : base()
    {
    }

    protected override void InternalInvocate()
    {
        // The amount is computed from the target and logged as a negative change.
        int value = SkillUtils.CalcEnergyReduce(target, EffectData.damageCalcuType, level, EffectData.damageCalcuParam, EffectData.damageLevelStep);
        // The level field was set from the owner skill's internal level in SetupSkillData, so it
        // matches ownerSkill.InternalLevel.
        target.RecoveryEnergy(EnergyRecoveryEvent.EnergyDecrease, value);
        BattleLogBuilder.GetInstance().BuildLog(LogEntryType.EnergyUpdate, target, -value);
    }
}

public class EnergyStolenSkillEffect : ASkillEffectBase
{
    private EnergyReduceSkillEffectData EffectData
    {
        get { return effectData as EnergyReduceSkillEffectData; }
    }

    public override SkillEffectType effectType
    {
        // Returns EnergyReduce, but GetEffect still builds this class for EnergyStolen because the
        // factory switches on the data's type, not on this property.
        get { return SkillEffectType.EnergyReduce; }
    }

    public EnergyStolenSkillEffect()
        : base()
    {
    }

    protected override void InternalInvocate()
    {
        int value = SkillUtils.CalcEnergyReduce(target, EffectData.damageCalcuType, level, EffectData.damageCalcuParam, EffectData.damageLevelStep);
        target.RecoveryEnergy(EnergyRecoveryEvent.EnergyDecrease, value);
        // The amount is computed once, so the caster gains exactly what the target is asked to
        // lose, and both log entries carry the same value.
        source.RecoveryEnergy(EnergyRecoveryEvent.EnergyIncrease, value);
        // The target is logged as negative and the caster as positive for the same amount.
        BattleLogBuilder.GetInstance().BuildLog(LogEntryType.EnergyUpdate, target, -value);
        BattleLogBuilder.GetInstance().BuildLog(LogEntryType.EnergyUpdate, source, value);
    }
}

public class EnergyTransferSkillEffect : ASkillEffectBase
{
    private EnergyReduceSkillEffectData EffectData
    {
        get { return effectData as EnergyReduceSkillEffectData; }
    }

    public override SkillEffectType effectType
    {
        get { return SkillEffectType.EnergyTransfer; }
    }

    public EnergyTransferSkillEffect()
        : base()
    {
    }

    protected override void InternalInvocate()
    {
        // Although the amount is computed the same way as a reduction, the target gains it.
        int value = SkillUtils.CalcEnergyReduce(target, EffectData.damageCalcuType, level, EffectData.damageCalcuParam, EffectData.damageLevelStep);
        target.RecoveryEnergy(EnergyRecoveryEvent.EnergyIncrease, value);
        BattleLogBuilder.GetInstance().BuildLog(LogEntryType.EnergyUpdate, target, value);
    }
}
