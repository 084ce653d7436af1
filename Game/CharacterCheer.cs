/// <summary>
/// Character state for cheering: entering it sets the view's Action to 4. None of its methods
/// change state; CancelMove stops view movement and every other command is ignored, so it stays
/// until something outside it changes the state.
/// </summary>
public class CharacterCheer : ACharacterStateBase
{
    public CharacterCheer()
    {
    }
    #region implemented abstract members of SState
    public override bool PreEnterCheck(object param)
    {
        return true;
    }

    public override void OnEnter(object param)
    {
        CharacterView.Action = 4;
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

    }

    public override void ModifyPos(UnityEngine.Vector3 modifyer)
    {
    }

    public override void CancelMove()
    {
		CharacterView.CancelMove();
	}

    public override void Cast(CharacterSkill skillData)
    {
    }

    public override void CancelCast()
    {
    }

    public override void HandleSkillEvent(SkillEvent skillEvent)
    {
    }

    public override void CheerUp()
    {
    }

    public override void BeHit(ASkillBase skill)
    {
    }
    #endregion
}
