/// <summary>
/// Final phase of a skill. On entry it sets the caster's next attack interval, except for aura
/// skills. It stops the ultra pause, removes the animation-event handler that SkillPhaseBegin
/// added, and reports CastComplete to the caster. Cancelling in this phase does only the
/// unsubscribe and the report.
/// </summary>
public class SkillPhaseFinish : ASkillPhaseBase
{
    public SkillPhaseFinish()
    {
    }

    public override bool PreEnterCheck(object param)
    {
        return true;
    }

    public override void OnEnter(object param)
    {
        if (this.Skill.skillData.castType != SkillCastType.Aura)
        {
            this.Caster.nextAtkTime = this.Skill.skillData.SkillData.nextSkillInterval;
        }
        this.Skill.StopUltraPause();
        this.Caster.characterView.MainCreatureActionEvent -= new SteinAnimEvent(this._owner.HandleCreatureActionEvent);
        this.Caster.HandleSkillEvent(SkillEvent.CastComplete);
    }

    public override void Update(float deltaTime)
    {
    }

    public override void OnExit(object param)
    {
    }

    public override void CancelSkill()
    {
        this.Caster.characterView.MainCreatureActionEvent -= new SteinAnimEvent(this._owner.HandleCreatureActionEvent);
        this.Caster.HandleSkillEvent(SkillEvent.CastComplete);
    }

    public override void HandleCasterEvent()
    {
    }

    public override void HandleCasterActionEvent(SteinAnimEventType eventType)
    {
    }
}
