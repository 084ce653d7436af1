/// <summary>
/// How a skill is acted out; read from the skill table's "skillType". SteinBattleSkillManager picks
/// the skill class by it.
/// </summary>
public enum SkillActionType : byte
{
    Normal = 0,
    Bullet = 1,
    CollideBullet = 2,
    Continuous = 3,
    FlakCannon = 4,
    Puncture = 5,
    Chain = 6,
    Resurrection = 7,
    NoAction = 8,
    DynamicSelectTarget = 9,
    Maintenance = 10,
    MaintenanceAndShift = 11,
    MaintenanceAndHide = 12,
    BulletChain = 13,
    LichChain = 14,
    MaintenanceAndHealWhenComplete = 15,
}
