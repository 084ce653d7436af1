/// <summary>
/// Has no state hooks of its own, so entry, exit and update come from the base class.
/// </summary>
public class CharacterAIMoveTo : ACharacterAIState
{
    public CharacterAIMoveTo()
    {
    }

    #region implemented abstract members of ICharacterAIState
    public override void Attack(ASteinCharacterBase target)
    {
        _fsm.ChangeState(typeof(CharacterAIAttackTarget), target);
    }

	public override void ManualCast (CharacterSkill skill)
	{
		// Same handover as in idle: change state first, then cast through the new state.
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
