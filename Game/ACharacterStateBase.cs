/*
 * Base class for the character's action states, run by SState with an ASteinCharacterBase owner.
 * It keeps each state's own list of allowed next states and gives subclasses the owner and its
 * view. Every command (move, cast, be hit, cheer, position fix) is abstract, so each concrete
 * state decides whether to act on it, ignore it or switch state through _fsm.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class ACharacterStateBase : SState<ASteinCharacterBase>
{

    protected List<SState<ASteinCharacterBase>> _canChangeToList = new List<SState<ASteinCharacterBase>>();
    protected ACharacterStateBase()
        : base()
    {
    }

    protected override SState<ASteinCharacterBase>[] CanChangeToList
    {
        // A new array is built on each read, so callers cannot alter the list through it.
        get { return _canChangeToList.ToArray(); }
    }

    public override void AddCanChangeToState(SState<ASteinCharacterBase> canChangeToState)
    {
        // There is no duplicate check, so a state added twice is stored twice.
        _canChangeToList.Add(canChangeToState);
    }

    protected override bool CanChangeToListContains(SState<ASteinCharacterBase> state)
    {
        return _canChangeToList.Contains(state);
    }

    protected ASteinCharacterView CharacterView
    {
        get { return _owner.characterView; }
    }

    public ASteinCharacterBase Character
    {
        get { return _owner; }
    }

    public override void Update(float deltaTime)
    {

    }

    public class SkillCastStateParam
    {
        public CharacterSkill skillData;
        public ASkillTargetBase target;
        public SkillCastStateParam(CharacterSkill skillData, ASkillTargetBase target)
        {
            this.skillData = skillData;
            this.target = target;
        }
    }

    // basic
    public abstract void CheerUp();
    public abstract void MoveTo(Vector3 dest);
    public abstract void CancelMove();

    //cast
    public abstract void Cast(CharacterSkill skillData);
    public abstract void CancelCast();
    public abstract void HandleSkillEvent(SkillEvent skillEvent);

    //beHit
    public abstract void BeHit(ASkillBase skill);

    public abstract void ModifyPos(Vector3 modifier);

}
