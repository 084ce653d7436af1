/// <summary>
/// Kinds of battle log entry; written to the battle log message as a byte.
/// </summary>
public enum LogEntryType
{
    None,
    Damage,
    CastSkill,
    CombatComplete,
    BattleComplete,
    PropertyChange,
    RandomDamage,
    Deadth,
    Property,
    Skill,
    SkillEffect,
    Buff,
    BuffEffect,
    Resurrection,
    EnergyUpdate,
}
