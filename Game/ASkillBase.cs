/*
 * Runs one cast of a configured skill for one caster. SetupSkill resolves two target selectors
 * from the table data and builds a three-phase state machine (begin, cast, finish); Begin enters
 * the first phase and Update drives it frame by frame. Phases and subclasses call back into
 * TriggerEffect, which applies every configured effect to the chosen characters and records the
 * created effects per spriteId so that RemoveEffect can revoke them later. ApplyCastScale enlarges
 * the caster for a fixed time and, for manual skills, pushes the caster onto the combat's
 * ultra-skill stack until StopUltraPause pops it. SetupSkill must run before any other member,
 * since they all read skillData, _caster or _fsm.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ASkillBase
{
    public ASteinCharacterBase _caster;
    public ASkillTargetBase _target;
    public ASkillTargetBase _effectTarget;
    public CharacterSkill skillData;

    /// <summary>
    /// Effects created per target, keyed by the target's spriteId; only the first list stored for a
    /// given spriteId is kept, and RemoveEffect revokes from this map.
    /// </summary>
    protected Dictionary<int, List<ASkillEffectBase>> skillEffectListMap = new Dictionary<int, List<ASkillEffectBase>>();
    protected GameEffectBase castEffect;

    public SStateMachine<ASkillBase> _fsm;

    protected SkillPhaseBegin _beginPhase;
    protected SkillPhaseCast _castPhase;
    protected SkillPhaseFinish _finishPhase;

    /// <summary>
    /// Index handed to each created effect. It starts at -1, so the first target that passes
    /// TriggerEffect's checks gets 0, and it keeps counting across later TriggerEffect calls on the
    /// same skill.
    /// </summary>
    private int _triggerEffectCount = -1;

    private SteinTimer _ultraScaleTimer;
    private SteinTimer _ultraPauseTimer;

    /// <summary>
    /// Number of ApplyCastScale calls not yet matched by StopUltraPause; StopUltraPause never takes
    /// it below 0.
    /// </summary>
    private int pauseCount = 0;

    public virtual SkillData castingSkillData
    {
        get
        {
            return skillData.SkillData;
        }
    }

    protected SteinBattleSkillManager skillManager {
        get {
            return GameBattleManager.GetInstance().curCombat.SkillManager;
        }
    }

    public virtual void SetupSkill(CharacterSkill data, ASteinCharacterBase caster)
    {
        skillData = data;
        // _caster must be set before GetTarget runs, because GetTarget reads it for Setup and for
        // the Self case.
        _caster = caster;
        _target = GetTarget(skillData.targetType, 0);
        _effectTarget = GetTarget(skillData.effectTargetType, 1);
        SetupFsm();
    }

    public int totalDamage;

    /** 根据技能配表的范围数据初始化技能作用对象
     * type = 0 : _target
     * type = 1 : _effectTarget
     *  */
    protected ASkillTargetBase GetTarget(SkillTargetAreaType targetType, byte type)
    {
        // Area types with no case below leave this null, so no Setup runs and null is returned.
        ASkillTargetBase targetBase = null;
        ASteinCharacterBase caster = _caster;
        switch (targetType)
        {
            case SkillTargetAreaType.None:
                targetBase = new NoneTarget();
                break;

            case SkillTargetAreaType.EnemyMostFaraway:
            case SkillTargetAreaType.EnemyMostClose:
                targetBase = new EnemySingleTarget();
                break;

            case SkillTargetAreaType.EnemyAroundSelf:
            case SkillTargetAreaType.AroundSelf:
                targetBase = new AroundCharacterTarget();
                break;

            case SkillTargetAreaType.EnemyAroundTargt:
                targetBase = new AroundCharacterTarget();
                break;

            case SkillTargetAreaType.Self:
                targetBase = new SingleCharacterTarget();
                ((SingleCharacterTarget)targetBase).target = _caster;
                break;

            case SkillTargetAreaType.FriendAll:
            case SkillTargetAreaType.All:
            case SkillTargetAreaType.EnemyAll:
                targetBase = new EveryoneInTeamTarget();
                break;
            case SkillTargetAreaType.FriendLowHealth:
            case SkillTargetAreaType.FriendLowHealthPercent:
            case SkillTargetAreaType.AllLowHealthPercent:
            case SkillTargetAreaType.EnemyLowHealth:
            case SkillTargetAreaType.EnemyLowHealthPercent:
                targetBase = new HealthTarget();
                break;
            case SkillTargetAreaType.EnemyProperty:
            case SkillTargetAreaType.FriendProperty:
                targetBase = new PropertyTarget();
                break;
            case SkillTargetAreaType.HeroPropertyType:
                targetBase = new HeroPropertyTypeTarget();
                break;
            case SkillTargetAreaType.AI:
                targetBase = new NoneTarget();
                break;
            case SkillTargetAreaType.KeepSame:
                targetBase = new KeepSameTarget();
                break;
        }
        if (targetBase != null)
        {
            // type picks which parameter block of the table row configures the selector; the area
            // type itself is passed through unchanged.
            if (type == 0)
            {
                targetBase.Setup(caster, skillData.targetParam, targetType);
            }
            else
            {
                targetBase.Setup(caster, skillData.effectTargetParam, targetType);
            }
        }

        return targetBase;
    }

    protected ASkillPhaseBase CurSkillPhase
    {
        get
        {
            // The as cast yields null when the current state is not a skill phase, and
            // HandleCreatureActionEvent and Cancel use the result without a null check, so both
            // rely on Begin having run.
            return _fsm.currentState as ASkillPhaseBase;
        }
    }

    protected virtual void SetupFsm()
    {
        _fsm = new SStateMachine<ASkillBase>(this);

        _beginPhase = new SkillPhaseBegin();
        _castPhase = new SkillPhaseCast();
        _finishPhase = new SkillPhaseFinish();

        _fsm.RegistState(_beginPhase);
        _fsm.RegistState(_castPhase);
        _fsm.RegistState(_finishPhase);

        // Only three transitions are registered: begin to cast, and begin or cast to finish; the
        // last two pass false as an extra argument.
        _fsm.RegistTransition(_beginPhase, _castPhase);

        _fsm.RegistTransition(_beginPhase, _finishPhase, false);
        _fsm.RegistTransition(_castPhase, _finishPhase, false);
    }

    public void HandleCreatureActionEvent(SteinAnimEventType eventType)
    {
        CurSkillPhase.HandleCasterActionEvent(eventType);
    }

    public virtual void Begin()
    {
        // Every cast starts in SkillPhaseBegin; the state object registered in SetupFsm is looked
        // up by its type.
        _fsm.ChangeState(typeof(SkillPhaseBegin), null);
    }

    public virtual void Cancel()
    {
        // The phase is cancelled first; the cast effect is then removed, but only if one has been
        // stored in castEffect.
        CurSkillPhase.CancelSkill();
        if (castEffect != null)
        {
            GameEffectManager.GetInstance().RemoveEffect(castEffect);
        }
    }

    public virtual void Update(float deltaTime)
    {
        _fsm.FrameUpdate(deltaTime);
    }

    public void HandleCasterEvent()
    {

    }

    public void AddSkillPhaseEventListener(SStateMachine<ASkillBase>.StateChangeDele listener)
    {
        // The listener receives the old state, the new state and this skill on each phase change.
        _fsm.StateChangeEvent += listener;
    }

    public void RemoveSkillPhaseEventListener(SStateMachine<ASkillBase>.StateChangeDele listener)
    {
        _fsm.StateChangeEvent -= listener;
    }

    public void ClearSkillPhaseEventListener()
    {
    }

    /// <summary>
    /// Scales the caster by CastScale and starts a 1.1 second timer that divides the factor back
    /// out, so with CastScale 1.5 a scale of 1 becomes 1.5 and returns to 1. Each call also raises
    /// pauseCount. Both timers are created once and reused on later calls.
    /// </summary>
    public void ApplyCastScale()
    {
        //2013/6/8:技能效果生效之后恢复角色缩放大小
        if (skillData.castType == SkillCastType.ManualSkill)
        {
            /* 2014/12/1
             * 为处理风语原画大招时缩放跟消失文字的问题
             * */
            GameBattleManager.GetInstance().curCombat.PushUltraSkill(_caster);
        }
        // The factor is multiplied in here and divided out in ReversCastScale, so overlapping
        // casts cancel out only while CastScale stays the same and non-zero.
        _caster.Scale *= skillData.CastScale;
        if (_ultraScaleTimer == null)
        {
            _ultraScaleTimer = new SteinTimer();
            _ultraScaleTimer.OnSteinTimerEvent += HandleOnSteinTimerEvent;
        }
        pauseCount++;
        if (_ultraPauseTimer == null)
        {
            _ultraPauseTimer = new SteinTimer();
            _ultraPauseTimer.OnSteinTimerEvent += HandleOnUltraPauseTimerEvent;
        }
        _ultraScaleTimer.StartTimer(1.1f);
        // The pause timer is started only for a manual skill whose caster has heroId 124. For
        // other casters, the matching PopUltraSkill happens only through a direct call to
        // StopUltraPause.
        if (skillData.castType == SkillCastType.ManualSkill && _caster.characterModel.heroId == 124)
        {
            _ultraPauseTimer.StartTimer(2);
        }
    }

    private void HandleOnUltraPauseTimerEvent(SteinTimerEvent eventType, float[] paramArray)
    {
        if (SteinTimerEvent.TimeUp == eventType && skillData.castType == SkillCastType.ManualSkill)
        {
            StopUltraPause();
        }
    }

    public void StopUltraPause()
    {
        // Stops the stack from being popped more times than ApplyCastScale pushed, for example
        // when both the timer and a direct call arrive.
        if (pauseCount <= 0)
        {
            return;
        }
        pauseCount--;
        if (skillData.castType == SkillCastType.ManualSkill)
        {
            // Only manual skills were pushed in ApplyCastScale, so only they are popped here,
            // although the count drops for every cast type.
            GameBattleManager.GetInstance().curCombat.PopUltraSkill(_caster);
        }
    }

    private void HandleOnSteinTimerEvent(SteinTimerEvent eventType, float[] paramArray)
    {
        if (eventType == SteinTimerEvent.TimeUp)
        {
            ReversCastScale();
        }
    }

    public void ReversCastScale()
    {
        _caster.Scale /= skillData.CastScale;
    }

    public void PlaySpecialCastFX()
    {
        GameEffectManager.GetInstance().StartEffect
        (GameEffectType.Common,
        skillData.SpecialCastEffect, true, _caster.characterView._mainCreatureView);
    }

    public abstract void PlayCastGameEffect();

    public abstract void PlayBulletEffect();

    public abstract void PlayAttackGameEffect();

    public virtual void OnSkillAnimComplete()
    {
        // When the skill was created by SteinBattleSkillManager.CreateSkill, entering
        // SkillPhaseFinish makes the manager's listener drop it from the running list.
        _fsm.ChangeState(typeof(SkillPhaseFinish), null);
    }

    public virtual void OnTriggerNextAction()
    {
        _fsm.ChangeState(typeof(SkillPhaseFinish), null);
    }

    private bool CanDamage(ASteinCharacterBase targetCharacter)
    {
        return SkillUtils.CanDamage(targetCharacter.characterModel, skillData.damageType);
    }

    /// <summary>
    /// Chooses who receives the effects. With no separate effect area, the skill's own targets are
    /// reused; otherwise the effect selector searches again now. Each chosen character then goes
    /// through TriggerEffect(target).
    /// </summary>
    public void TriggerEffect()
    {
        ASkillTargetBase triggerTarget = _effectTarget;
        if (skillData.effectTargetType == SkillTargetAreaType.None)
        {
            triggerTarget = _target; //2013/7/6：针对灵魂助战的特殊技能（攻击，buff一起作用）
            if (skillData.targetType == SkillTargetAreaType.AI)
            {
                // For AI targeting, the list is replaced by the caster's current target alone.
                // This changes _target's own list, which RemoveEffect later walks. If that target
                // is null, TriggerEffect(target) only logs a warning.
                triggerTarget.targetList.Clear();
                triggerTarget.targetList.Add(_caster.target);
            }
        }
        else
        {
            _effectTarget.SelectTarget();
            triggerTarget = _effectTarget;
        }
        foreach (ASteinCharacterBase target in triggerTarget.targetList)
        {
            List<ASkillEffectBase> skillEffectlist = TriggerEffect(target);
            // Null entries and spriteIds already in the map are skipped, so a repeated trigger on
            // the same character keeps the first effect list, even an empty one.
            if (target != null && !skillEffectListMap.ContainsKey(target.spriteId))
            {
                skillEffectListMap.Add(target.spriteId, skillEffectlist);
            }
        }
    }

    protected List<ASkillEffectBase> TriggerEffect(ASteinCharacterBase target)
    {
        List<ASkillEffectBase> effectlist = new List<ASkillEffectBase>();
        // Nothing is applied once the battle reports no living sprite.
        if (!GameBattleManager.GetInstance().havaLivingSprite)
        {
            return effectlist;
        }
        // Logs and returns an empty list for a null target.
        if (target == null)
        {
            Debug.LogWarning("target is null,which camp is[" + _caster.campType + "]name is[" + _caster.characterModel.heroName + "]skill id[" + skillData.id + "]");
            return effectlist;
        }

        // The camera shake runs before the dead, damage-type and selectable checks, so it happens
        // even when the target is then skipped.
        if (skillData.camShakeTime > 0)
        {
            SteinSceneCamManager.GetInstance().ShakeSceneCam(skillData.camShakeTime);
        }
        // A dead target is still hit when it is only in fake death.
        if (target.characterModel.IsDead && !target.characterModel.isFakeDeath)
        {
            return effectlist;
        }

        if (!CanDamage(target))
        {
            return effectlist;
        }
        if (!target.characterModel.CanBeSelected)
        {
            return effectlist;
        }
        // Counted only for targets that passed every check above.
        _triggerEffectCount++;


        // Aura skills never play the hit effect; other skills play it only when the effect id is
        // positive.
        if (skillData.castType != SkillCastType.Aura && skillData.BeHitEffect > 0)
        {
            GameEffectManager.GetInstance().StartEffect
                (GameEffectType.Common, skillData.BeHitEffect, true, target.characterView._mainCreatureView);
        }
        // The caster's lastTarget is kept only for skill id 1250 and is cleared by a hit from any
        // other skill.
        if (skillData.id == 1250)
        {
            _caster.lastTarget = target;
        }
        else
        {
            _caster.lastTarget = null;
        }

        // Each hit builds fresh effect objects from the configured data, with the caster's model
        // as source. A null from GetEffect is logged and that entry is skipped.
        foreach(ASkillEffectDataBase effectdata in skillData.effectDataList)
        {
            ASkillEffectBase effect = ASkillEffectBase.GetEffect(effectdata,
                skillData,
                this,
                _triggerEffectCount);
            if (effect == null)
            {
                Debug.LogError("Create Skill Effect failed !!!");
            }
            else
            {
                effect.source = _caster.characterModel;
                effect.Invoke(target.characterModel);
                effectlist.Add(effect);
            }
        }
        return effectlist;
    }

    public void RemoveEffect()
    {
        // Walks _target's current list and revokes every effect recorded for those spriteIds.
        foreach (ASteinCharacterBase target in _target.targetList)
        {
            if (skillEffectListMap.ContainsKey(target.spriteId))
            {
                List<ASkillEffectBase> removeSkillEffectList = skillEffectListMap[target.spriteId];
                foreach(ASkillEffectBase removeSkillEffect in removeSkillEffectList)
                {
                    removeSkillEffect.Revoke();
                }

            }
        }
    }
}
