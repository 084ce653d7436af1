/*
 * The phase in which the skill's action plays. On entry it sets the caster's action to the value
 * passed by SkillPhaseBegin, unless the skill has no action. Caster animation events then drive
 * the skill: sound and cast effects, attack effects, energy recovery with bullet launch, animation
 * completion and chaining to the next action. Cancelling moves to SkillPhaseFinish.
 */
using System;

public class SkillPhaseCast : ASkillPhaseBase
{
    public SkillPhaseCast()
    {
    }

    public override bool PreEnterCheck(object param)
    {
        return true;
    }

    public override void OnEnter(object param)
    {
        if (this.Skill.skillData.actionType == SkillActionType.NoAction)
        {
            return;
        }
        // The parameter must be a boxed int, the castAction that SkillPhaseBegin passes.
        this.Caster.Action = (int)param;
    }

    public override void Update(float deltaTime)
    {
    }

    public override void OnExit(object param)
    {
    }

    public override void CancelSkill()
    {
        this._fsm.ChangeState(typeof(SkillPhaseFinish), null);
    }

    public override void HandleCasterEvent()
    {
    }

    public override void HandleCasterActionEvent(SteinAnimEventType eventType)
    {
        // Subscribers to OnCasterAction see the event before this phase reacts to it.
        base.HandleCasterActionEvent(eventType);
        switch (eventType)
        {
        case SteinAnimEventType.TriggerEffect:
            this.PlayCastSound();
            this.Skill.PlayCastGameEffect();
            break;
        case SteinAnimEventType.TriggerAttackEffect:
            this.Skill.PlayAttackGameEffect();
            break;
        case SteinAnimEventType.TriggerAttack:
            // TriggerAttack also logs the cast and grants attack energy when RecoveryEnergy allows
            // it.
            this.RecoveryEnergy();
            this.Skill.PlayBulletEffect();
            this.Skill.StopUltraPause();
            break;
        case SteinAnimEventType.AnimComplete:
            this.Skill.OnSkillAnimComplete();
            break;
        case SteinAnimEventType.TriggerNextAction:
            this.Skill.OnTriggerNextAction();
            break;
        }
    }

    protected void PlayCastSound()
    {
        AudioManager.GetInstance().PlayCombatSound(this.Skill.skillData.CastSound);
    }

    protected void PlayCastHeroSound()
    {
        AudioManager.GetInstance().PlayCombatSound(this.Caster.characterModel.GetHeroSound(this.Skill.skillData.CastHeroSound));
    }

    private void RecoveryEnergy()
    {
        // Nothing is logged or recovered if the caster no longer has this skill id or the skill's
        // action is Continuous.
        if (!this.Caster.characterModel.HaveSkill(this.Skill.skillData.id) || this.Skill.skillData.actionType == SkillActionType.Continuous)
        {
            return;
        }
        if (this.Skill.skillData.castType != SkillCastType.Aura && this.Skill.skillData.actionType != SkillActionType.Resurrection && this.Caster.characterModel.heroType != 5)
        {
            BattleLogBuilder.GetInstance().BuildLog(new object[]
            {
                LogEntryType.CastSkill,
                this.Caster.characterModel,
                this.Skill.skillData
            });
            this.Caster.characterModel.RecoveryEnergy(EnergyRecoveryEvent.Attack, this.Skill.skillData.SkillData.energyRecovery);
        }
    }
}
