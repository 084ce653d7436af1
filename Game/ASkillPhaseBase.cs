/*
 * Base class for the phases in a skill's state machine. Each phase is an SState owned by an
 * ASkillBase. A phase keeps its own list of the states it may change to and exposes the owning
 * skill and that skill's caster. It passes caster animation events on to OnCasterAction
 * subscribers, and subclasses supply cancelling and caster-event handling.
 */
using System;
using System.Collections.Generic;

public abstract class ASkillPhaseBase : SState<ASkillBase>
{
    protected List<SState<ASkillBase>> _canChangeToList = new List<SState<ASkillBase>>();

    public event SteinAnimEvent OnCasterAction;

    protected ASkillPhaseBase()
    {
    }

    protected override SState<ASkillBase>[] CanChangeToList
    {
        get
        {
            if (this._canChangeToList == null)
            {
                this._canChangeToList = new List<SState<ASkillBase>>();
            }
            // Returns a copy, so callers cannot change the allowed transitions through it. The
            // null check rebuilds an empty list if the field was set to null.
            return this._canChangeToList.ToArray();
        }
    }

    public override void AddCanChangeToState(SState<ASkillBase> canChangeToState)
    {
        this._canChangeToList.Add(canChangeToState);
    }

    protected override bool CanChangeToListContains(SState<ASkillBase> state)
    {
        return this._canChangeToList.Contains(state);
    }

    /// <summary>
    /// Subscribers are raised here, and subclasses that override this call it before running their
    /// own handling.
    /// </summary>
    public virtual void HandleCasterActionEvent(SteinAnimEventType eventType)
    {
        if (this.OnCasterAction != null)
        {
            this.OnCasterAction(eventType);
        }
    }

    public abstract void CancelSkill();

    public abstract void HandleCasterEvent();

    public ASkillBase Skill
    {
        get
        {
            return this._owner;
        }
    }

    public ASteinCharacterBase Caster
    {
        get
        {
            return this.Skill._caster;
        }
    }
}
