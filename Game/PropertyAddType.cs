/// <summary>
/// Property slots an outfit adds to, the same numbers as HeroPropertyType.
/// </summary>
public enum PropertyAddType
{
    /// <summary>
    /// Every member takes its number from the HeroPropertyType member it names, so a cast between
    /// the two enums keeps the slot, and renumbering HeroPropertyType renumbers these members with
    /// it.
    /// </summary>
    POWER_ADDITION = HeroPropertyType.Power,
    AGILITY_ADDITION = HeroPropertyType.Agility,
    BRAINS_ADDITION = HeroPropertyType.Intelligence,
    MAXHP_ADDITION = HeroPropertyType.MaxHp,
    PHYSICALATK_ADDITION = HeroPropertyType.PhysicialAtt,
    MAGICATT_ADDITION = HeroPropertyType.MagicAtt,
    PHYSICALDEF_ADDITION = HeroPropertyType.PhysicialDef,
    MAGICDEF_ADDITION = HeroPropertyType.MagicDef,
    HPRECOVER_ADDITION = HeroPropertyType.HpRecover,
    MPRECOVER_ADDITION = HeroPropertyType.MpRecover,
    EVADE_ADDITION = HeroPropertyType.Evade,
    PHYSICALCRIT_ADDITION = HeroPropertyType.PhysicalCrit,
    MAGICCRIT_ADDITION = HeroPropertyType.MagicCrit,
    VAMPIRE_ADDITION = HeroPropertyType.Vampire,
    PHYSICALARMOR_ADDITION = HeroPropertyType.PhysicalArmor,
    MAGICRESISTANCE_ADDITION = HeroPropertyType.MagicResistance,
    HEAL_ADDITIVE = HeroPropertyType.Heal,
    MPDECREASE_ADDITION = HeroPropertyType.MpDecrease,
    SPEED = HeroPropertyType.Speed,
    ATTACK_INTERVAL_MODIFIER = HeroPropertyType.AttackIntervalModifier,
    /// <summary>
    /// The plain reductions and their _RATE forms map to different HeroPropertyType members, so
    /// each is its own slot in this enum.
    /// </summary>
    DAMAGE_REDUCTION = HeroPropertyType.DamageReduction,
    MAGIC_REDUCE = HeroPropertyType.MagReduce,
    DAMAGE_REDUCTION_RATE = HeroPropertyType.DamageReductionRate,
    MAGIC_REDUCE_RATE = HeroPropertyType.MagReduceRate,
    /// <summary>
    /// HIT is listed last, but that order gives it no number; its value still comes from
    /// HeroPropertyType.Hit.
    /// </summary>
    HIT = HeroPropertyType.Hit,
}
