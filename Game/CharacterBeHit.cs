/// <summary>
/// Character state for reacting to a hit. Entering it subscribes to the view's
/// MainCreatureActionEvent and sets Action to 0 and then 2; another BeHit while here repeats that
/// pair. When AnimComplete arrives it unsubscribes and changes to CharacterIdle, and OnExit
/// unsubscribes again and removes the Stiff special state. The second removal is harmless, because
/// removing a handler that is not attached does nothing. Cast leaves for CharacterCasting with the
/// skill; other commands are ignored.
/// </summary>
public class CharacterBeHit : ACharacterStateBase
{
    public CharacterBeHit()
    {
    }
    #region implemented abstract members of SState
    public override bool PreEnterCheck(object param)
    {
        return true;
    }

    public override void OnEnter(object param)
    {
        ASkillBase skill = param as ASkillBase;
        Character.characterView.MainCreatureActionEvent += HandleCreatureActionEvent;

        Character.Action = 0;
        Character.Action = 2;
    }

    public override void Update(float deltaTime)
    {
    }

    public override void OnExit(object param)
    {
        Character.characterView.MainCreatureActionEvent -= HandleCreatureActionEvent;
        Character.characterModel.RemoveSpecialState(CharacterSpecialStateType.Stiff);
    }
    #endregion

    #region implemented abstract members of ACharacterStateBase
    public override void CheerUp()
    {
    }

    public override void MoveTo(UnityEngine.Vector3 dest)
    {
    }

    public override void ModifyPos(UnityEngine.Vector3 modifyer)
    {
    }

    public override void CancelMove()
    {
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

    public override void BeHit(ASkillBase skill)
    {
        Character.Action = 0;
        Character.Action = 2;
    }
    #endregion

    void HandleCreatureActionEvent(SteinAnimEventType eventType)
    {
        switch (eventType)
        {
            case SteinAnimEventType.AnimComplete:
                Character.characterView.MainCreatureActionEvent -= HandleCreatureActionEvent;
                OnHitComplete();
                break;
        }
    }

    protected void OnHitComplete()
    {
        _fsm.ChangeState(typeof(CharacterIdle), null);
    }
}
