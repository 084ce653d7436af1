/// <summary>
/// Walks to the point given on entry; update comes from the base class.
/// </summary>
public class CharacterAIMoveTo : ACharacterAIState
{
    public CharacterAIMoveTo()
    {
    }

    public override bool PreEnterCheck(object param)
    {
        return true;
    }

    public override void OnEnter(object param)
    {
        // A null param enters the state without moving; otherwise param must be a boxed Vector3.
        if (param != null)
            Character.MoveTo((UnityEngine.Vector3)param);
    }

    public override void OnExit(object param)
    {
    }

    #region implemented abstract members of ICharacterAIState
    public override void AttackTo(UnityEngine.Vector3 dest)
    {
        // The point becomes the next state's param, which CharacterAIAttackTo.OnEnter stores as
        // its destination.
        _fsm.ChangeState(typeof(CharacterAIAttackTo), dest);
    }

    public override void Attack(ASteinCharacterBase target)
    {
        _fsm.ChangeState(typeof(CharacterAIAttackTarget), target);
    }

	public override void ManualCast (CharacterSkill skill)
	{
		// The skill is handled by the state that is current after the switch, not by this one.
		_fsm.ChangeState(typeof(CharacterAIAttackTarget), null);
		(_fsm.currentState as ACharacterAIState).ManualCast(skill);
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
    }
}
