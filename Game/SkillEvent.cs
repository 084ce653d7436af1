/// <summary>
/// What a skill tells its caster's current state.
/// </summary>
public enum SkillEvent
{
    CastComplete = 0,
    SequenceCastComplete = 1,
}
