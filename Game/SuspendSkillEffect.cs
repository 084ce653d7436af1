/// <summary>
/// Skill effect that cancels whatever the target's character is currently casting.
/// </summary>
public class SuspendSkillEffect : ASkillEffectBase
{
    public SuspendSkillEffect()
    {
    }

    public override SkillEffectType effectType
    {
        get
        {
            return SkillEffectType.SuspendSKill;
        }
    }

    protected override void InternalInvocate()
    {
        this.target.character.CancelCast();
    }
}
