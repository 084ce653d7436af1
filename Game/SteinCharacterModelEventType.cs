/// <summary>
/// What a hero's model tells its views: changes of its data, then the popups over it in battle.
/// </summary>
public enum SteinCharacterModelEventType
{
    HealthUpdate = 0,
    EnergyUpdate = 1,
    CanCastUltra = 2,
    Death = 3,
    Resurrection = 4,
    ResurrectionSuccess = 5,
    LevelUp = 6,
    CurExpUpdate = 7,
    StarLevelUp = 8,
    QualityUpdate = 9,
    EquipChange = 10,
    ItemListUpdate = 11,
    RefreshSkillList = 12,

    PopDamage = 13,
    PopCritDamage = 14,
    PopAbsorb = 15,
    PopEnergyRecover = 16,
    Miss = 17,
    Silence = 18,
    Immune = 19,
    MagicImmune = 20,
    PhysicalImmune = 21,
    SlowDown = 22,
    SpeedUp = 23,
    ArmorUpgrade = 24,
    ArmorReduced = 25,
    AttackUpgrade = 26,
    AttackReduced = 27,
    MultipleCasting = 28,
    KillReward = 29,
}
