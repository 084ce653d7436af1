/*
 * A character state that nudges the character 50 units along x and returns to idle when the move
 * reaches its end or path avoidance stops asking for it. It subscribes to the view's move events
 * on entry and unsubscribes on exit. Cancel, cast, cheer and hit each leave the state, and cancel
 * and cast stop the move first.
 */
using UnityEngine;

public class CharacterPosModify : ACharacterStateBase {
    protected Vector3 curDest;

	public CharacterPosModify()
	{
	}

    /// <summary>
    /// Entry is refused while the owner cannot move.
    /// </summary>
    public override bool PreEnterCheck(object param)
    {
        return this._owner.CanMove;
    }

	public override void OnEnter(object param)
	{
        CharacterView.moveController.OnMoveEvent += HandleOnMoveEvent;
		// param must be a boxed bool, where true moves +50 on x and false moves -50. Anything else
		// throws at the cast.
		if ((bool)param) {
	        MoveTo(Character.characterView.transform.position + new Vector3(50,0));
		} else {
			MoveTo(Character.characterView.transform.position + new Vector3(-50,0));
 		}

	}

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if(Character.characterView.pathAvoid.needPosModify == false)
        {
            // The state exits as soon as path avoidance clears its flag, even mid-move, and OnExit
            // then cancels the move.
            _fsm.ChangeState(typeof(CharacterIdle));
        }
    }

    public override void OnExit(object param)
    {
        InternalCancelMove();
        // Matches the subscription made in OnEnter, so handlers don't pile up across repeated
        // entries.
        CharacterView.moveController.OnMoveEvent -= HandleOnMoveEvent;
    }

    public override void MoveTo(Vector3 dest)
    {
        curDest = dest;
        InternalMove();
    }

    public override void ModifyPos(Vector3 modifier)
	{
	}

	public override void CancelMove()
	{
        InternalCancelMove();
		_fsm.ChangeState(typeof(CharacterIdle));
	}

	public override void Cast(CharacterSkill skillData)
	{
        InternalCancelMove();
		_fsm.ChangeState(typeof(CharacterCasting),skillData);
	}

    public override void CancelCast()
    {

    }

    public override void HandleSkillEvent(SkillEvent skillEvent)
    {
    }

	
    protected void InternalMove()
    {
        CharacterView.ModifyPosTo(curDest);
    }

    protected void InternalCancelMove()
    {
        CharacterView.CancelMove();
    }

    private void HandleOnMoveEvent(SteinMoveEventType eventType, ASteinCharacterBase owner)
    {
        switch (eventType)
        {
            case SteinMoveEventType.ReachDest:
                _fsm.ChangeState(typeof(CharacterIdle));
                break;
            case SteinMoveEventType.BeginMove:
                CharacterView.Action = 1;
                break;
            case SteinMoveEventType.BeginFacing:
                break;
        }
    }
    #region Tips

    public override void CheerUp()
    {
        _fsm.ChangeState(typeof(CharacterCheer));
    }
    public override void BeHit(ASkillBase skill)
    {
        _fsm.ChangeState(typeof(CharacterBeHit));
    }

	#endregion
}
