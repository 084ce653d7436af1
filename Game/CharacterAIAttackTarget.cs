/*
 * AI state that chases and attacks the current target. Each Update first leaves for the previous
 * state if the target is dead. Otherwise the base class picks the enemy and UpdateCombat runs.
 * UpdateCombat picks a skill once, moves until within that skill's cast distance, then runs down
 * the attack timer stored on the character and casts. Each combat update also refreshes whether
 * the ultra skill may be cast.
 */
using UnityEngine;
using System.Linq;

public class CharacterAIAttackTarget : ACharacterAIState
{
    /// <summary>
    /// Number of updates to wait before sending MoveTo toward the target again.
    /// </summary>
    protected const int UPDATE_COUNT = 24;
    protected const float minNeedMoveDistance = 0;

    protected int updateCountDown = 0;
	

    private CharacterSkill toCastSkill = null;

    /// <summary>
    /// 绝杀技能
    /// </summary>
    private CharacterSkill ultraSkill = null;

    public override bool PreEnterCheck(object param)
    {
        return true;
    }
    public override void OnEnter(object param)
    {
        if (param is ASteinCharacterBase)
        {
            Target = (ASteinCharacterBase)param;
        }
        // The ultra skill is looked up once, on entering the state.
        ultraSkill = Character.GetUltraSkill();
    }

    public override void Update(float deltaTime)
    {
        // A dead target is moved to PrevTarget and cleared before reverting. The base update is
        // skipped, so no hook runs on the dead target.
        if (Target != null && Target.characterModel.IsDead)
        {
            PrevTarget = Target;
            Target = null;
            _fsm.revertToPreviousState();
            return;
        }
        base.Update(deltaTime);
    }

    public override void OnExit(object param){}


    ///对外接口
    public override void AttackTo(Vector3 dest)
    {
        _fsm.ChangeState(typeof(CharacterAIAttackTo), dest);
    }
    public override void Attack(ASteinCharacterBase target)
    {
        Target = target;
    }

    public override void ManualCast(CharacterSkill skill)
    {
        //Don't need to switch to State AttackTarget
        Character.skillController.ManualChoose(skill);
    }

	///自己沟通的方法
    protected override void OnNothingToAttack()
    {
        PrevTarget = Target;
        Target = null;
		_fsm.revertToPreviousState();
    }

    protected override void OnSameTarget()
    {
		UpdateCombat();
    }

    protected override void OnTargetChange()
    {
        // Reset so UpdateApproch heads for the new target at once.
        updateCountDown = 0;
		
		UpdateCombat();
    }

    protected void UpdateCombat()
    {
        UpdateCanCastUltra();
        // The chosen skill is kept until it is cast, so the range checks and the cast use the same
        // skill across updates.
        if (toCastSkill == null)
        {
            toCastSkill = GetSkill();
        }

        if (this.NeedMoveToTarget)
        {
            UpdateApproch();
        }
        else
        {
            Character.CancelMove();
            // Reset so the next approach sends a fresh MoveTo at once.
            updateCountDown = 0;
            if (nextAttackCountDown <= 0)
            {
                if (toCastSkill != null && Character.target.characterModel.CanBeSelected)
                {
                    Character.Cast(toCastSkill);
                    toCastSkill = null;
                }
            }
            else if (Character.characterModel.isControlledState == false)
            {
                // Each update reduces the timer by deltaTime times AttackIntervalModifier: with
                // 0.05 and 2 it drops by 0.1. The timer pauses while the character is in a
                // controlled state, and the cast happens on a later update once it is at or below
                // zero.
                nextAttackCountDown -= this.deltaTime * Character.characterModel.AttackIntervalModifier;
            }
        }
    }

    protected bool NeedMoveToTarget
    {
        get
        {
            if (toCastSkill == null)
            {
                // With no skill, any distance above zero counts as out of range. A negative
                // CastDistance is treated as zero.
                return GameCombatUtils.DistanceZ(Character, Target) > minNeedMoveDistance;
            }
            else
            {
                return GameCombatUtils.DistanceZ(Character, Target) > (toCastSkill.CastDistance > 0 ? toCastSkill.CastDistance : 0);
            }
        }
    }

    protected bool NeedUpdateMoveDest
    {
        get
        {
            return updateCountDown == 0;
        }
    }

    protected void UpdateApproch()
    {
        // MoveTo is sent again once every 25 updates: after a move the counter is set to 24 and
        // counts down to 0.
        if (NeedUpdateMoveDest)
        {
            Character.MoveTo(_owner.target.GetTransform.position);
            updateCountDown = UPDATE_COUNT;
        }
        else
        {
            updateCountDown--;
        }
    }

    public CharacterSkill GetSkill()
    {
        return Character.skillController.GetBestSkillChoice();
    }

    /// <summary>
    /// The timer lives on the character's nextAtkTime, so it carries over between AI states.
    /// </summary>
    private float nextAttackCountDown
    {
        get
        {
            return Character.nextAtkTime;
        }
        set
        {
            Character.nextAtkTime = value;
        }
    }

    #region Auto Casting Ultra Skill

    /// <summary>
    /// 能不能选择绝杀
    /// </summary>
    protected bool CanCastUltra
    {
        get
        {
            if (ultraSkill == null)
            {
                return false;
            }
            // Range here uses the target list's distance, not the DistanceZ that movement uses.
            return _owner.targetList.GetDistance(Target) <= (ultraSkill.CastDistance > 0 ? ultraSkill.CastDistance : 0);
        }
    }

    protected void UpdateCanCastUltra()
    {
        bool canCast = CanCastUltra;
        //CD判断
        if (ultraSkill != null)
        {
            canCast &= Character.characterModel.CanCast(ultraSkill);
        }
        // Pushes the result to the character model on each combat update, combining range with
        // CanCast.
        Character.characterModel.SetCanCastUltra(canCast);
    }

    #endregion
}
