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
    /// <summary>
    /// The ultra skill (CharacterBase.GetUltraSkill), cast by tapping a full-energy hero: the same cast type as
    /// ManualSkill, which the skill controller, energy cost, cast pause and interrupt rules read as the ultra.
    /// </summary>
    TriggerSkill = ManualSkill,
}
