/*
 * First phase of a skill cast. On entry it takes the health cost and the energy cost from the
 * caster, the energy cost being reduced by property 17. It hooks the caster's animation events
 * into the skill, then plays the cast scale and effects. If the skill has a prepare time, it plays
 * the prepare action and waits on a timer. Otherwise it goes straight to SkillPhaseCast, passing
 * castAction as the parameter.
 */
using System;
using UnityEngine;

public class SkillPhaseBegin : ASkillPhaseBase
{
    private SteinTimer _timer;

    public SkillPhaseBegin()
    {
    }

    public override bool PreEnterCheck(object param)
    {
        return true;
    }

    public override void OnEnter(object param)
    {
        this.Caster.characterModel.Health -= this.Skill.skillData.HealthCost;
        if (this.Skill.skillData.EnergyCost != 0)
        {
            // Property 17 is a reduction in ten-thousandths. A value of 2000 cuts an energy cost
            // of 100 to 100 × 0.8 = 80.
            float num = (float)this.Caster.characterModel.heroProperty.GetPropertyValue(17) / 10000f;
            this.Caster.characterModel.Energy -= (int)((float)this.Skill.skillData.EnergyCost * (1f - num));
        }
        // This subscription is removed in SkillPhaseFinish, on both entering and cancelling.
        this.Caster.characterView.MainCreatureActionEvent += new SteinAnimEvent(this._owner.HandleCreatureActionEvent);
        this.Skill.ApplyCastScale();
        this.Skill.PlaySpecialCastFX();
        if (this.Skill.skillData.prepareTime > 0f)
        {
            Debug.Log("Start prepareAction [" + this.Skill.skillData.prepareTime + "]");
            // A negative prepareAction leaves the caster's current action unchanged.
            if (this.Skill.skillData.prepareAction >= 0)
            {
                this.Caster.Action = this.Skill.skillData.prepareAction;
            }
            // A fresh timer is made on every entry; its handler is removed on exit.
            this._timer = new SteinTimer();
            this._timer.OnSteinTimerEvent += new TimerEvent(this.HandleOnSteinTimerEvent);
            this._timer.StartTimer(this.Skill.skillData.prepareTime, 0f);
        }
        else
        {
            this._fsm.ChangeState(typeof(SkillPhaseCast), this.Skill.skillData.castAction);
        }
    }

    public override void Update(float deltaTime)
    {
    }

    /// <summary>
    /// Unhooking the timer keeps a late TimeUp from changing state once this phase has been left.
    /// </summary>
    public override void OnExit(object param)
    {
        if (this._timer != null)
        {
            this._timer.OnSteinTimerEvent -= new TimerEvent(this.HandleOnSteinTimerEvent);
            this._timer = null;
        }
    }

    public override void CancelSkill()
    {
        this._fsm.ChangeState(typeof(SkillPhaseFinish), null);
    }

    public override void HandleCasterEvent()
    {
    }

    private void HandleOnSteinTimerEvent(SteinTimerEvent eventType, float[] paramArray)
    {
        if (eventType == SteinTimerEvent.TimeUp)
        {
            this._fsm.ChangeState(typeof(SkillPhaseCast), this.Skill.skillData.castAction);
        }
    }
}
