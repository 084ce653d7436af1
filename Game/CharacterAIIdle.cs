/// <summary>
/// First AI state that CharacterAI.Setup enters. Entering it sets the combat style to Normal, so
/// only positive-weight targets are chosen. AttackTo passes the point to CharacterAIAttackTo,
/// Attack passes the target to CharacterAIAttackTarget, and ManualCast switches to
/// CharacterAIAttackTarget without a param, then forwards the skill to whatever state is now
/// current.
/// </summary>
public class CharacterAIIdle : ACharacterAIState
{
    public CharacterAIIdle()
    {
    }
    #region SState implementation
    public override bool PreEnterCheck(object param)
    {
        return true;
    }

    public override void OnEnter(object param)
    {
        _owner.AICombatStyle = CharacterAI.CombatStyle.Normal;
    }

    public override void Update(float deltaTime)
    {
    }

    public override void OnExit(object param)
    {
    }
    #endregion

    #region implemented abstract members of ICharacterAIState
    public override void AttackTo(UnityEngine.Vector3 dest)
    {
        _fsm.ChangeState(typeof(CharacterAIAttackTo), dest);
    }

    public override void Attack(ASteinCharacterBase target)
    {
        _fsm.ChangeState(typeof(CharacterAIAttackTarget), target);
    }

	public override void ManualCast (CharacterSkill skill)
	{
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
