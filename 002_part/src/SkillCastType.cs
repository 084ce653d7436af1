/// <summary>
/// When a skill is cast; read from the skill table's "castType".
/// </summary>
public enum SkillCastType : byte
{
    NormalAtk = 0,
    Common = 1,
    ActiveSkill = 2,
    ManualSkill = 3,
    Passive = 4,
    Aura = 5,
    TriggerSkill = 6,
}
