/// <summary>
/// Kind of a skill effect; read from the skill effect table's "type" and written as a byte in the
/// battle log.
/// </summary>
public enum SkillEffectType : byte
{
    None = 0,
    Damage = 1,
    SuspendSKill = 2,
    AddBuff = 3,
    Heal = 4,
    IncreaseAttribute = 5,
    AxeBehead = 6,
    BlowFly = 7,
    EnergyReduce = 8,
    Resurrection = 9,
    IntelligenceHeal = 10,
    MultipleCast = 11,
    NecrolyteBehead = 12,
    Summon = 13,
    EnergyStolen = 14,
    EnergyTransfer = 15,
    DamageSelf = 16,
}
