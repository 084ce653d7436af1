/*
 * Resting character state from which most commands move on. On entry, if the view's pathAvoid
 * needs a position fix, the character is not shifting and it can move, it goes straight to
 * CharacterPosModify with pathAvoid.modifyDir; otherwise it sets Action 0. Commands switch to
 * CharacterMove, CharacterCasting, CharacterCheer, CharacterBeHit or CharacterPosModify.
 */
using UnityEngine;

public class CharacterIdle : ACharacterStateBase
{
    public CharacterIdle()
    {
    }
    #region implemented abstract members of SState
    public override bool PreEnterCheck(object param)
    {
        return true;
    }

    public override void OnEnter(object param)
    {
        if (Character.characterView.pathAvoid.needPosModify && !Character.inShifting
            && Character.CanMove)
        {
            _fsm.ChangeState(typeof(CharacterPosModify), Character.characterView.pathAvoid.modifyDir);

        }
        else
        {
            if (Character.characterModel.InStateByType(CharacterSpecialStateType.Frozen) ||
                Character.characterModel.InStateByType(CharacterSpecialStateType.Stone))
            {
                // Frozen or stoned characters keep their current Action.
                return;
            }

            CharacterView.Action = 0;
        }
    }

    public override void Update(float deltaTime)
    {
    }

    public override void OnExit(object param)
    {
    }
    #endregion
    #region implemented abstract members of ACharacterStateBase
    public override void MoveTo(UnityEngine.Vector3 dest)
    {
        _fsm.ChangeState(typeof(CharacterMove), dest);
    }

    public override void ModifyPos(UnityEngine.Vector3 modifyer)
    {
        // The offset becomes an absolute point: position (1,0,2) plus offset (0,0,3) gives
        // (1,0,5).
        _fsm.ChangeState(typeof(CharacterPosModify), Character.GetTransform.position + modifyer);
    }

    public override void CancelMove()
    {
        CharacterView.CancelMove();
    }

    public override void Cast(CharacterSkill skillData)
    {
        _fsm.ChangeState(typeof(CharacterCasting), skillData);
    }

    public override void CancelCast()
    {
    }

    public override void HandleSkillEvent(SkillEvent skillEvent)
    {
    }

    public override void CheerUp()
    {
        _fsm.ChangeState(typeof(CharacterCheer), null);
    }

    public override void BeHit(ASkillBase skill)
    {
        // The skill is not passed on, so CharacterBeHit gets null.
        _fsm.ChangeState(typeof(CharacterBeHit), null);
    }
    #endregion
}
