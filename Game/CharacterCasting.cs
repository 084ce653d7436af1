/*
 * Character state that runs one skill cast. PreEnterCheck gates entry on distance to the target,
 * energy, health, the model's CanCast, cooldown and whether the AI target can be selected. OnEnter
 * then records castingSkill, gives the skill a seeded random generator, starts an effect for
 * common casts and calls Character.InternalCast. HandleSkillEvent decides when to return to
 * CharacterIdle, and OnExit cancels the cast unless the action type is
 * MaintenanceAndHealWhenComplete, then clears castingSkill.
 */
using UnityEngine;

public class CharacterCasting : ACharacterStateBase
{
    public CharacterSkill castingSkill;

    public CharacterCasting()
    {
    }

    #region implemented abstract members of SState
    public override bool PreEnterCheck(object param)
    {
        return CanCast(param as CharacterSkill);
    }

    public override void OnEnter(object param)
    {  
        InternalCast(param as CharacterSkill);
    }

    public override void Update(float deltaTime)
    {
    }

    public override void OnExit(object param)
    {
        // This assumes OnEnter set castingSkill; skills of type MaintenanceAndHealWhenComplete are
        // left running on exit.
        if(castingSkill.actionType != SkillActionType.MaintenanceAndHealWhenComplete)
        {
            InternalCancelCast();
        }

        castingSkill = null;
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
        InternalCancelCast();
    }

    public override void HandleSkillEvent(SkillEvent skillEvent)
    {
        switch (skillEvent)
        {
            case SkillEvent.CastComplete:
                // 连续普攻状态下，一次技能释放完不用返回Idle状态
                if (castingSkill.actionType == SkillActionType.Continuous)
                    break;
                _fsm.ChangeState(typeof(CharacterIdle), null);
                break;
            // For non-continuous skills this event is ignored; they leave on CastComplete instead.
            case SkillEvent.SequenceCastComplete:
                if (castingSkill.actionType == SkillActionType.Continuous)
                    _fsm.ChangeState(typeof(CharacterIdle), null);
                break;
        }
    }

    public override void CheerUp()
    {
        _fsm.ChangeState(typeof(CharacterCheer), null);
    }

    public override void BeHit(ASkillBase skill)
    {
        if (_fsm.currentState is CharacterCasting)
            return;
        _fsm.ChangeState(typeof(CharacterBeHit), skill);
    }

    #endregion

    void InternalCancelCast()
    {
        if(castingSkill != null)
        {
            Character.InternalCancelCast(castingSkill);
        }
    }

    void InternalCast(CharacterSkill skillData)
    {
        // An already set castingSkill is kept, yet skillData is what gets seeded and cast below.
        if (castingSkill == null)
        {
            castingSkill = skillData;
        }
        // Each cast stores a new RandomUtils on the skill, seeded with a value drawn through the
        // character.
        int initSeed = RandomUtils.Range(0, 10000, Character);
        skillData.random = new RandomUtils(initSeed, Character);
        if (castingSkill.castType == SkillCastType.Common)
        {
            GameEffectManager.GetInstance().StartEffect(GameEffectType.Common, 20393,
                                                            true, Character, null, null, null);
        }
            

        Character.InternalCast(skillData);
        
        // If the state was left during the call, OnExit has already cleared castingSkill, so the
        // index step is skipped.
        if (castingSkill == null)
            return;
        // Common and normal-attack casts advance the skill controller's index, except those with
        // the Resurrection action type.
        if (castingSkill.castType == SkillCastType.Common || castingSkill.castType == SkillCastType.NormalAtk)
        {
            if(castingSkill.actionType != SkillActionType.Resurrection)
            {
                Character.skillController.AddSkillIndex();
            }

        }
    }

    bool CanCast(CharacterSkill skillData)
    {
        bool result = true;
        // Distance is inclusive: a CastDistance of 5 allows a target at exactly 5.
        result &= (GameCombatUtils.DistanceZ(Character, Character.target) <= skillData.CastDistance);
        result &= (Character.characterModel.Energy >= skillData.EnergyCost);
        result &= (Character.characterModel.Health >= skillData.HealthCost);

		bool canCast = Character.characterModel.CanCast(skillData);
		// This is a side effect inside a check: a cast that the model refuses under a limited
		// state still advances the skill index.
		if (!canCast && Character.characterModel.isLimitedState)
		{
			Character.skillController.AddSkillIndex();
		}
        result &= Character.characterModel.CanCast(skillData);
        result &= skillData.CDCompleted;
        result &= Character.charAI.target.characterModel.CanBeSelected;
        return result;
    }
}
