/// <summary>
/// How a skill picks its targets; read from the skill table's "selectType" and "actTargetType" and
/// written as a byte in the battle log.
/// </summary>
public enum SkillTargetAreaType : sbyte
{
    None = 0,
    EnemyMostFaraway = 1,
    EnemyMostClose = 2,
    EnemyAroundSelf = 3,
    AroundSelf = 4,
    EnemyAroundTargt = 5,
    Self = 6,
    FriendAll = 7,
    All = 8,
    EnemyAll = 9,
    FriendLowHealth = 10,
    FriendLowHealthPercent = 11,
    AllLowHealthPercent = 12,
    EnemyLowHealth = 13,
    EnemyLowHealthPercent = 14,
    EnemyProperty = 15,
    FriendProperty = 16,
    HeroPropertyType = 17,
    AI = 18,
    KeepSame = 19,
}
