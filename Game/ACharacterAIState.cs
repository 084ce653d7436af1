/*
 * Base state for a character's AI state machine. On each Update it asks the owning CharacterAI for
 * an enemy and records any change in Target and PrevTarget. It turns the character to face forward
 * or back along Z, then calls one of three hooks that subclasses implement. Target data lives on
 * the CharacterAI owner, so every state sees the same target across transitions. Subclasses also
 * implement the outside commands AttackTo, Attack and ManualCast.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class ACharacterAIState : SState<CharacterAI>
{
    /// <summary>
    /// States this one may switch to. CanChangeToList returns a new array copy, so callers cannot
    /// change this list through it.
    /// </summary>
    protected List<SState<CharacterAI>> _canChangeToList = new List<SState<CharacterAI>>();
	/// <summary>
	/// Frame time from the last Update, kept so the subclass hooks, which take no arguments, can
	/// use it.
	/// </summary>
	protected float deltaTime = 0;
    public Vector3 lastDir;
    public Vector3 curDir;

    public ASteinCharacterBase Character
    {
        get
        {
            return _owner.owner;
        }
    }

    public ASteinCharacterBase Target
    {
        get
        {
            return _owner.target;
        }
        set
        {
            _owner.target = value;
        }
    }

    public ASteinCharacterBase PrevTarget
    {
        get
        {
            return _owner.prevTarget;
        }
        set
        {
            _owner.prevTarget = value;
        }
    }

    protected override SState<CharacterAI>[] CanChangeToList
    {
        get
        {
            return _canChangeToList.ToArray();
        }
    }

    public override void AddCanChangeToState(SState<CharacterAI> canChangeToState)
    {
        _canChangeToList.Add(canChangeToState);
    }

    protected override bool CanChangeToListContains(SState<CharacterAI> state)
    {
        return _canChangeToList.Contains(state);
    }

    public override void Update(float deltaTime)
    {
        this.deltaTime = deltaTime;
        // If GetEnemy returns the character itself, Target is set and then the method returns, so
        // no rotation happens and no hook runs this frame.
        ASteinCharacterBase lastTarget = _owner.GetEnemy();
        if (lastTarget == Character)
        {
            Target = lastTarget;
            return;
        }

        if(lastTarget == null)
        {
            OnNothingToAttack();
        }
        else if (Target == lastTarget)
        {
            TryRotate(Target);
            OnSameTarget();
        }
        else
        {
            // Keeps the old target before it is replaced.
            PrevTarget = Target;
            Target = lastTarget;

            TryRotate(Target);
            OnTargetChange();
        }
	}
	

	protected void TryChangeTo(System.Type stateType)
    {
        // Skips the change when the current state already has this exact type, so the same state
        // is not entered again.
        if (_owner.CurState.GetType() != stateType)
        {
            _fsm.ChangeState(stateType, null);
        }
    }

    protected abstract void OnNothingToAttack();

    protected abstract void OnSameTarget();

    protected abstract void OnTargetChange();

    private void TryRotate(ASteinCharacterBase target)
    {
		if(Character.inShifting)
		{
			return;
		}

        Vector3 distance = target.GetTransform.position - Character.GetTransform.position;

		Vector3 dir = distance.normalized;

        // Only the sign matters. A target ahead in +Z gives a positive dot and one behind gives a
        // negative dot. Exactly zero leaves curDir as it was.
        float angle = Vector3.Dot(dir, Vector3.forward);

        lastDir = curDir;

        if (angle > 0)
        {
            curDir = Vector3.forward;
        }
        else if (angle < 0)
        {
            curDir = Vector3.back;
        }


        // Rotates only when the facing direction flips and the transform is at least 5 degrees
        // away from it. curDir starts as zero, so the first call with a target counts as a flip.
        if (lastDir != curDir)
        {
            float changeAngle = Vector3.Angle(curDir, Character.GetTransform.forward); 
            if (changeAngle >= 5)
            {
                RotateTowards(curDir);
            }
        }
    }

    protected virtual void RotateTowards(Vector3 dir)
    {
        if (dir == Vector3.zero)
        {
            return;
        }

        // Keeps only the yaw of the look rotation so the character stays upright. A zero direction
        // is turned away above because LookRotation cannot use it.
        Quaternion rot = Quaternion.LookRotation(dir);
        Vector3 angles = rot.eulerAngles;
        angles.z = 0;
        angles.x = 0;
        rot = Quaternion.Euler(angles);
        Character.GetTransform.rotation = rot;
    }

	///对外接口
	public abstract void AttackTo(Vector3 dest);
	public abstract void Attack(ASteinCharacterBase target);
	public abstract void ManualCast(CharacterSkill skill);
}
