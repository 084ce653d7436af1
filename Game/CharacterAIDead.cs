/// <summary>
/// AI state for a dead character. Entering it sets the owner's combat style to Passive, which
/// installs NoneTargetFilter so target lookups return null, and every command and target hook does
/// nothing. In CharacterAI's transition table it can only leave to the idle state.
/// </summary>
public class CharacterAIDead : ACharacterAIState
{
    public CharacterAIDead()
    {
    }

    #region SState implementation
    public override bool PreEnterCheck(object param)
    {
        return true;
    }

    public override void OnEnter(object param)
    {
        _owner.AICombatStyle = CharacterAI.CombatStyle.Passive;
    }

    public override void OnExit(object param)
    {
    }

    public override void Update(float deltaTime)
    {
    }
    #endregion

    #region ICharacterAIState implementation
    public override void AttackTo(UnityEngine.Vector3 dest)
    {
    }

    public override void Attack(ASteinCharacterBase target)
    {
    }

    public override void ManualCast(CharacterSkill skill) 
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
    }
}
