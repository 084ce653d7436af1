/*
 * AI state that walks the character toward a stored point. On entry it keeps the point from param
 * when one is given, runs the base Update once with zero time, and starts the move only if Target
 * is null. Each later tick reissues the move when the character is not already in CharacterMove
 * and can move. OnTargetChange and ManualCast hand over to CharacterAIAttackTarget.
 */
using UnityEngine;

public class CharacterAIAttackTo : ACharacterAIState
{
    protected Vector3 dest;

    public CharacterAIAttackTo()
    {
    }

    #region implemented abstract members of SState
    public override bool PreEnterCheck(object param)
    {
        return true;
    }

    public override void OnEnter(object param)
    {
        if (param != null)
		    dest = (Vector3)param;
        base.Update(0f);
        if (Target == null)
        {
            InternalAttackTo(dest);
        }
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if (Character.CurCharacterState is CharacterMove)
            return;
        if (Character.CanMove)
            InternalAttackTo(dest);
    }

    public override void OnExit(object param)
    {

    }
    #endregion

    protected override void OnNothingToAttack()
    {
    }

    protected override void OnSameTarget()
    {

    }

    protected override void OnTargetChange()
    {
        Attack(Target);
    }

    public override void AttackTo(Vector3 dest)
    {
        InternalAttackTo(dest);
    }

    protected void InternalAttackTo(Vector3 dest)
    {
        // Aggressive makes the target list use AggressiveTargetFilter, which also picks
        // zero-weight targets; sight adds targets at weight 0, and the normal filter skips those.
        _owner.AICombatStyle = CharacterAI.CombatStyle.Agressive;
        Character.MoveTo(dest);
    }

    public override void Attack(ASteinCharacterBase target)
    {
        _fsm.ChangeState(typeof(CharacterAIAttackTarget), null);
    }

	public override void ManualCast (CharacterSkill skill)
	{
		_fsm.ChangeState(typeof(CharacterAIAttackTarget), null);
		(_fsm.currentState as ACharacterAIState).ManualCast(skill);
	}


}
