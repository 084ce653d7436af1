/// <summary>
/// Skill effect of type None that only calls InternalRevocate when invoked.
/// </summary>
public class NoneSkillEffect : ASkillEffectBase
{
    public NoneSkillEffect()
    {
    }

    public override SkillEffectType effectType
    {
        get
        {
            return SkillEffectType.None;
        }
    }

    protected override void InternalInvocate()
    {
        this.InternalRevocate();
    }
}
