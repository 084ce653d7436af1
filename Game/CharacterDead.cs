/// <summary>
/// Character state for death. On entry it sets AnimSpeed to 1 if it is 0, then sets Action to 3 and
/// plays the hero's Die sound through AudioManager. None of its methods change state; CancelMove
/// stops view movement and every other command, including BeHit and Cast, is ignored.
/// </summary>
public class CharacterDead : ACharacterStateBase
{
    public CharacterDead()
    {
    }

    #region implemented abstract members of SState
    public override bool PreEnterCheck(object param)
    {
        return true;
    }

    public override void OnEnter(object param)
    {
        if(Character.AnimSpeed == 0)
        {
            Character.AnimSpeed = 1;
        }
        Character.Action = 3;

        AudioManager.GetInstance().PlayCombatSound(Character.characterModel.GetHeroSound((int)GameCharacterSound.Die));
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
