/*
 * Character state for walking to a point through the view's move controller. Entry requires that
 * the owner can move. OnEnter subscribes to OnMoveEvent and starts a move when param is a Vector3,
 * and OnExit cancels movement and unsubscribes. ReachDest returns to CharacterIdle, BeginMove sets
 * Action 1, and MoveTo while in this state just retargets.
 */
using System;
using UnityEngine;

public class CharacterMove : ACharacterStateBase
{
    protected Vector3 curDest;

    public CharacterMove()
    {
    }
    #region implemented abstract members of SState
    public override bool PreEnterCheck(object param)
    {
        return _owner.CanMove;
    }

    public override void OnEnter(object param)
    {
        // The handler is subscribed before moving so that a move event raised during MoveTo is
        // still caught.
        CharacterView.moveController.OnMoveEvent += HandleOnMoveEvent;
        if (param is Vector3)
        {
            MoveTo((Vector3)param);
        }
    }

    public override void Update(float deltaTime)
    {
    }

    public override void OnExit(object param)
    {
        // Cancelling on every exit keeps the view from walking on after a cast, hit or cheer takes
        // over.
        InternalCancelMove();
        CharacterView.moveController.OnMoveEvent -= HandleOnMoveEvent;
    }
    #endregion

    #region implemented abstract members of ACharacterStateBase
    public override void MoveTo(UnityEngine.Vector3 dest)
    {
        curDest = dest;
        InternalMove();
    }

    public override void ModifyPos(UnityEngine.Vector3 modifier)
    {
    }

    public override void CancelMove()
    {
        InternalCancelMove();
        // Unlike other states, CancelMove here also returns to idle.
        _fsm.ChangeState(typeof(CharacterIdle), null);
    }

    public override void Cast(CharacterSkill skillData)
    {
        InternalCancelMove();
        _fsm.ChangeState(typeof(CharacterCasting), skillData);
    }

    public override void CancelCast()
    {
    }

    public override void HandleSkillEvent(SkillEvent skillEvent)
    {
    }
    #endregion

    protected void InternalMove()
    {
        CharacterView.MoveTo(curDest);
    }

    protected void InternalCancelMove()
    {
        CharacterView.CancelMove();
    }

    void HandleOnMoveEvent(SteinMoveEventType eventType, ASteinCharacterBase owner)
    {
        switch (eventType)
        {
            case SteinMoveEventType.ReachDest:
                _fsm.ChangeState(typeof(CharacterIdle), null);
                break;
            case SteinMoveEventType.BeginMove:
                CharacterView.Action = 1;
                break;
            case SteinMoveEventType.BeginFacing:
                // BeginFacing is received but does nothing.
                break;
        }
    }

    public override void CheerUp()
    {
        _fsm.ChangeState(typeof(CharacterCheer), null);
    }

    public override void BeHit(ASkillBase skill)
    {
        _fsm.ChangeState(typeof(CharacterBeHit), null);
    }
}
