/*
 * Ties one battle character's data model (GameHero), its scene view, AI, skill queue and a state
 * machine together. Init builds the view, hooks the model's events, then sets up skills, AI and
 * the state machine, which starts in Idle; Release undoes those hooks and destroys the view.
 * Commands such as MoveTo, Cast, BeHit, CheerUp and ModifyPos are handed to whichever state is
 * current, while model events drive death, ultimate casting and resurrection. Update advances
 * buffs and the state machine each frame unless Pause has frozen the character, and aura casts and
 * cancels are raised as events for a listener to run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public delegate void SteinCharacterEventDele(SteinCharacterEventType eventType, ASteinCharacterBase character);

public delegate void CastSkillDele(CharacterSkill toCast, ASteinCharacterBase caster);

public delegate void CancelSkillDele(CharacterSkill toCancel);

public abstract class ASteinCharacterBase : ICreatureBip
{
    /// <summary>
    /// Used twice: as the seconds a non-resurrectable corpse waits before sinking, and as the
    /// distance it sinks afterwards.
    /// </summary>
    const float BODY_DISAPPEAR_TIME = 3f;

    public int spriteId;
    public ASteinCharacterView characterView;

    public GameHero characterModel;

    public CharacterAI charAI;

    public CharacterCampType campType;

    public ASteinCharacterBase target;
    public ASteinCharacterBase preTarget;

    public QueueSkillController skillController;

    public event SteinCharacterEventDele CharacterEvent;
    public event CastSkillDele CharacterCastSkillEvent;
    public event CancelSkillDele CharacterCancelSkillEvent;

    /// <summary>
    /// Effects started by InitEntryEffect for immune types and bosses; RemoveEntryEffect removes
    /// them on death and in Release.
    /// </summary>
    GameEffectBase immueSpriteEffect;
    GameEffectBase bossSpriteEffect;

    //此处为这个精灵实例的Fsm
    SStateMachine<ASteinCharacterBase> _characterFsm = null;

    //所有状态的实例
    CharacterIdle _characterIdle = null;
    CharacterMove _characterMove = null;
    CharacterCasting _characterCasting = null;
    CharacterDead _characterDead = null;
    CharacterCheer _characterCheer = null;
    CharacterBeHit _characterBeHit = null;
    CharacterPosModify _characterPosModify = null;

    //尸体消失定时器
    SteinTimer _corpseDisapperTimer;

    public float nextAtkTime = 0;

    /// <summary>
    /// Running view effects keyed by effect id, so one id has at most one live instance on this
    /// character; PlayViewEffect, StopViewEffect and ClearViewEffect keep it in step with the
    /// effect manager.
    /// </summary>
    protected Dictionary<int, GameEffectBase> viewEffectDic = new Dictionary<int, GameEffectBase>();

    SteinTimer _resurrectionTimer;

    /// <summary>
    /// When set, this character removes itself from that character's summonList on death.
    /// </summary>
    public ASteinCharacterBase summonSpriteOwner;

    /// <summary>
    /// Characters added through AddSummonSprite; SummonDeathHandle walks it when this character
    /// dies.
    /// </summary>
    List<ASteinCharacterBase> summonList = new List<ASteinCharacterBase>();

    /// <summary>
    /// While true, MoveTo, ForceMove and Cast are dropped; cancel calls and the other commands
    /// still reach the current state.
    /// </summary>
    public bool inShifting;

    //初始化一个精灵实例。
    public void Init(int spriteId, GameHero hero)
    {
        // Order matters: the view must exist before the model's handlers can reach it and before
        // the AI component is added to its GameObject, and SetupFSM must run before anything uses
        // CurCharacterState, which reads the state machine.
        this.spriteId = spriteId;
        characterModel = hero;

        characterView = CreateSpriteView(this);

        characterModel.OnSteinCharacterModelEvent += HandleOnSteinCharacterModelEvent;
        characterModel.OnAddCharacterViewEffect += PlayViewEffect;
        characterModel.OnRemoveCharacterViewEffect += StopViewEffect;

        characterModel.character = this;

        characterView.Init(characterModel);
        InitSkillController();

        charAI = characterView.gameObject.EnsureComponent<CharacterAI>();
        charAI.Setup(this);

        SetupFSM();

        InitEntryEffect();
    }

    void InitEntryEffect()
    {
        // ImmuneType 1 and 2 each start a different common effect on this character and other
        // values start none; a boss gets one more effect, independently of the immune type.
        if (characterModel.ImmuneType == 1)
        {
            immueSpriteEffect = GameEffectManager.GetInstance().StartEffect(GameEffectType.Common, 20395, true, this);
        }
        else if (characterModel.ImmuneType == 2)
        {
            immueSpriteEffect = GameEffectManager.GetInstance().StartEffect(GameEffectType.Common, 20043, true, this);
        }
        if (characterModel.isBoss)
        {
            bossSpriteEffect = GameEffectManager.GetInstance().StartEffect(GameEffectType.Common, 20394, true, this);
        }
    }

    public void InitPos(CombatUnitTransform unitTransform)
    {
        characterView.InitPos(unitTransform);
    }

    public void InitHUD()
    {
        characterView.InitHUD();
    }

    /// <summary>
    /// Height, Radius and Scale live on the view; these accessors only pass through, so they need
    /// Init to have created characterView first.
    /// </summary>
    public float Height
    {
        get
        {
            return characterView.Height;
        }
        set
        {
            characterView.Height = value;
        }
    }

    public float Radius
    {
        get
        {
            return characterView.Radius;
        }
        set
        {
            characterView.Radius = value;
        }
    }

    public float Scale
    {
        get
        {
            return characterView.Scale;
        }
        set
        {
            characterView.Scale = value;
        }
    }

    protected ASteinCharacterView CreateSpriteView(ASteinCharacterBase owner)
    {
        GameObject viewGameObject = new GameObject("SpriteViewRoot");
        viewGameObject.layer = 8; //EnemyUnit
        // The back-reference is set before returning so the view knows which character owns it.
        ASteinCharacterView view = viewGameObject.EnsureComponent<ASteinCharacterView>();

        view.ownerCharacter = owner;
        return view;
    }

    public Transform GetTransform
    {
        get
        {
            return characterView.transform;
        }
    }

    public Transform FindBone(string boneName)
    {
        return characterView.FindMainCreatureBone(boneName);
    }

    public ACharacterStateBase CurCharacterState
    {
        get
        {
            // The state machine's current state, viewed as ACharacterStateBase; every forwarded
            // command below goes through it.
            return _characterFsm.currentState as ACharacterStateBase;
        }
    }

    protected void SetupFSM()
    {
        // The transitions registered below form the graph: Idle reaches every other state, Dead's
        // only registered transition is back to Idle, PosModify is entered only from Idle, and
        // Cheer has no outgoing transition registered.
        _characterFsm = new SStateMachine<ASteinCharacterBase>(this);

        _characterIdle = new CharacterIdle();
        _characterMove = new CharacterMove();
        _characterCasting = new CharacterCasting();
        _characterDead = new CharacterDead();
        _characterCheer = new CharacterCheer();
        _characterBeHit = new CharacterBeHit();
        _characterPosModify = new CharacterPosModify();

        _characterFsm.RegistState(_characterIdle);
        _characterFsm.RegistState(_characterMove);
        _characterFsm.RegistState(_characterCasting);
        _characterFsm.RegistState(_characterDead);
        _characterFsm.RegistState(_characterCheer);
        _characterFsm.RegistState(_characterBeHit);
        _characterFsm.RegistState(_characterPosModify);
        //设定状态关系
        _characterFsm.RegistTransition(_characterIdle, _characterMove);
        _characterFsm.RegistTransition(_characterIdle, _characterCasting);
        _characterFsm.RegistTransition(_characterIdle, _characterDead);
        _characterFsm.RegistTransition(_characterIdle, _characterCheer);
        _characterFsm.RegistTransition(_characterIdle, _characterBeHit);
        _characterFsm.RegistTransition(_characterIdle, _characterPosModify);

        _characterFsm.RegistTransition(_characterDead, _characterIdle);

        _characterFsm.RegistTransition(_characterMove, _characterCasting);
        _characterFsm.RegistTransition(_characterMove, _characterDead);
        _characterFsm.RegistTransition(_characterMove, _characterCheer);
        _characterFsm.RegistTransition(_characterMove, _characterIdle);
        _characterFsm.RegistTransition(_characterMove, _characterBeHit);

        _characterFsm.RegistTransition(_characterPosModify, _characterCasting);
        _characterFsm.RegistTransition(_characterPosModify, _characterDead);
        _characterFsm.RegistTransition(_characterPosModify, _characterCheer);
        _characterFsm.RegistTransition(_characterPosModify, _characterIdle);
        _characterFsm.RegistTransition(_characterPosModify, _characterBeHit);
        _characterFsm.RegistTransition(_characterPosModify, _characterMove);

        _characterFsm.RegistTransition(_characterCasting, _characterIdle);
        _characterFsm.RegistTransition(_characterCasting, _characterDead);
        _characterFsm.RegistTransition(_characterCasting, _characterCheer);
        _characterFsm.RegistTransition(_characterCasting, _characterMove);
        _characterFsm.RegistTransition(_characterCasting, _characterBeHit);

        _characterFsm.RegistTransition(_characterBeHit, _characterIdle);
        _characterFsm.RegistTransition(_characterBeHit, _characterDead);
        _characterFsm.RegistTransition(_characterBeHit, _characterMove);
        _characterFsm.RegistTransition(_characterBeHit, _characterCasting);

        //把状态切到Idle
        _characterFsm.ChangeState(typeof(CharacterIdle));
    }

    /// <summary>
    /// Raises CharacterEvent only when someone is subscribed.
    /// </summary>
    protected void InvokeCharacterEvent(SteinCharacterEventType eventType)
    {
        if (CharacterEvent != null)
        {
            CharacterEvent(eventType, this);
        }
    }

    void HandleOnSteinCharacterModelEvent(SteinCharacterModelEventType eventType, GameHero modelEvent, object param = null)
    {
        switch (eventType)
        {
            // Death tears down in this order: view effects, auras and the current cast are
            // cleared, the collider is disabled and unregistered from the character manager, both
            // the character and AI state machines switch to their dead states, and summons are
            // handled before the corpse-or-feign-death branch.
            case SteinCharacterModelEventType.Death:
                ClearViewEffect();
                CancelAura();
                CancelCast();
                CapsuleCollider collider = characterView.GetComponent<CapsuleCollider>();
                collider.enabled = false;
                SteinCharacterManager.GetInstance().RemoveCollider(this);
                _characterFsm.ChangeState(typeof(CharacterDead));
                charAI.aiFSM.ChangeState(typeof(CharacterAIDead));

                SummonDeathHandle();

                // A character that cannot resurrect raises CharacterDeath and starts the corpse
                // timer; one that can is marked isFakeDeath, raises FeignDeath and keeps its body
                // until a Resurrection model event.
                if (!modelEvent.canResurrection)
                {
                    InvokeCharacterEvent(SteinCharacterEventType.CharacterDeath);
                    // The timer and its handler are created once and reused, so a later death only
                    // restarts it.
                    if (_corpseDisapperTimer == null)
                    {
                        _corpseDisapperTimer = new SteinTimer();
                        _corpseDisapperTimer.OnSteinTimerEvent += HandleOnCorpseDisapperTimerEvent;
                    }
                    _corpseDisapperTimer.StartTimer(BODY_DISAPPEAR_TIME);
                }
                else
                {
                    characterModel.isFakeDeath = true;
                    InvokeCharacterEvent(SteinCharacterEventType.FeignDeath);
                }

                RemoveEntryEffect();

                // Any shift this character is in is ended by its sprite id.
                ShiftManager.GetInstance().EndShiftBySpriteId(spriteId);

                break;
            case SteinCharacterModelEventType.CanCastUltra:
                // Enemies cast the ultimate as soon as the model allows; friendly characters do so
                // only when the current battle is NormalPVP, and any other camp type does nothing
                // here.
                if (characterModel.CanCastUltra)
                {
					if(campType == CharacterCampType.Enemy)
					{
                    	CastUltraSkill();
					}
					else if(campType == CharacterCampType.Friendly)
					{
                        if(GameBattleManager.GetInstance().CurBattle.battleType == BattleType.NormalPVP)
                        {
                            CastUltraSkill();
                        }
					}
                }
                break;
            case SteinCharacterModelEventType.Resurrection:
                ExcuteResurrection();
                break;
            case SteinCharacterModelEventType.ResurrectionSuccess:
                ResurrectionSuccess();
                break;
        }
    }

    void HandleOnCorpseDisapperTimerEvent(SteinTimerEvent eventType, float[] paramArray)
    {
        if (eventType == SteinTimerEvent.TimeUp)
        {
            // The handler is removed first so later events from this timer are ignored. Example: a
            // corpse at y = 0 sinks to y = -3 over 2.5 seconds.
            _corpseDisapperTimer.OnSteinTimerEvent -= HandleOnCorpseDisapperTimerEvent;
            Vector3 dest = GetTransform.position - new Vector3(0, BODY_DISAPPEAR_TIME, 0);
            TweenPosition.Begin(characterView.gameObject, 2.5f, dest);
        }
    }

    void RemoveEntryEffect()
    {
        if (immueSpriteEffect != null)
        {
            GameEffectManager.GetInstance().RemoveEffect(immueSpriteEffect);
        }
        if (bossSpriteEffect != null)
        {
            GameEffectManager.GetInstance().RemoveEffect(bossSpriteEffect);
        }
    }

    public void MoveTo(Vector3 dest)
    {
        if (inShifting)
        {
            return;
        }
        CurCharacterState.MoveTo(dest);
    }

    public void ForceMove(Vector3 dest)
    {
        // Switches to CharacterMove when not already there, then goes through MoveTo, so
        // inShifting still blocks the move.
        if (!(CurCharacterState is CharacterMove))
        {
            _characterFsm.ChangeState(typeof(CharacterMove));
        }

        MoveTo(dest);
    }

    public void CancelMove()
    {
        CurCharacterState.CancelMove();
    }

    //此接口用来告诉精灵放哪一个技能
    public void Cast(CharacterSkill skillData)
    {
        bool canCast = true;

        // If the skill's endTime still lies ahead of realtimeSinceStartup, the current cast is
        // cancelled first; for example endTime 105 with the clock at 100 cancels, while endTime 95
        // does not.
        if (skillData.endTime > Time.realtimeSinceStartup)
        {
            CancelCast();
        }

        if (canCast && !inShifting)
        {
            CurCharacterState.Cast(skillData);
        }
    }

    public void CancelCast()
    {
        CurCharacterState.CancelCast();
    }

    public void HandleSkillEvent(SkillEvent skillEvent)
    {
        CurCharacterState.HandleSkillEvent(skillEvent);
    }

    public int Action
    {
        get
        {
            return characterView.Action;
        }
        set
        {
            characterView.Action = value;
        }
    }

    public void CheerUp()
    {
        CurCharacterState.CheerUp();
    }

    public void ModifyPos(Vector3 pos)
    {
        CurCharacterState.ModifyPos(pos);
    }

    public void Release()
    {
        // Teardown order: both timers are stopped and unhooked, model handlers removed, view
        // effects and the model's effect events cleared, AI and view released, shield and entry
        // effects removed, and the view's GameObject destroyed last because the earlier steps
        // still use it.
        if (_corpseDisapperTimer != null)
        {
            _corpseDisapperTimer.StopTimer();
            _corpseDisapperTimer.OnSteinTimerEvent -= HandleOnCorpseDisapperTimerEvent;
            _corpseDisapperTimer = null;
        }
        if (_resurrectionTimer != null)
        {
            _resurrectionTimer.StopTimer();
            _resurrectionTimer.OnSteinTimerEvent -= HandleOnResurrectionTimerEvent;
            _resurrectionTimer = null;
        }
        characterModel.OnSteinCharacterModelEvent -= HandleOnSteinCharacterModelEvent;
        characterModel.OnAddCharacterViewEffect -= PlayViewEffect;
        characterModel.OnRemoveCharacterViewEffect -= StopViewEffect;
        ClearViewEffect();
        characterModel.ClearViewEffectEvent();
        charAI.Release();
        characterView.Release();
        characterModel.ClearShield();
        RemoveEntryEffect();
        UnityEngine.Object.Destroy(characterView.gameObject);
    }

    public void Update(float deltaTime)
    {
        // While paused, neither buffs nor the state machine advance.
        if (_isAnimPause)
        {
            return;
        }
        characterModel.UpdateBuff(deltaTime);
        _characterFsm.FrameUpdate(deltaTime);
    }

    //-------------------分割线-------------------

    public void BeHit(ASkillBase skill)
    {
        CurCharacterState.BeHit(skill);
    }

    public bool CanMove
    {
        get
        {
            return characterModel.CanMove;
        }
    }

    //-------------------分割线-------------------

    //获得觉醒
    public CharacterSkill GetUltraSkill()
    {
        return characterModel.skillList.GetSkill(SkillCastType.TriggerSkill);
    }

    //放觉醒技
    public void CastUltraSkill()
    {
        CharacterSkill ultraSkill = GetUltraSkill();
        // A manual skill already being cast is not interrupted by the ultimate; anything else is
        // cancelled before the ultimate goes through Cast, which still drops it while inShifting.
        if (CurCharacterState is CharacterCasting && _characterCasting.castingSkill.castType == SkillCastType.ManualSkill)
        {
            return;
        }

        CancelCast();
        Cast(ultraSkill);
    }

    //获取光环技能并释放
    public void CastAura()
    {
        // Only auras the model currently has are raised as cast events, while CancelAura raises a
        // cancel for every aura in the list.
        CharacterSkill[] auraSkills = characterModel.skillList.GetSkillAll(SkillCastType.Aura);
        foreach (var aura in auraSkills)
        {
            if (characterModel.HaveSkill(aura.id))
            {
                InternalCast(aura);
            }
        }
    }

    //取消光环技能
    public void CancelAura()
    {
        CharacterSkill[] auraSkills = characterModel.skillList.GetSkillAll(SkillCastType.Aura);
        foreach (var aura in auraSkills)
        {
            InternalCancelCast(aura);
        }
    }

    //给Battle抛出需要释放的技能
    public void InternalCast(CharacterSkill skillData)
    {
        if (CharacterCastSkillEvent != null)
        {
            CharacterCastSkillEvent(skillData, this);
        }
    }

    //抛出取消技能
    public void InternalCancelCast(CharacterSkill toCancel)
    {
        if (CharacterCancelSkillEvent != null)
        {
            CharacterCancelSkillEvent(toCancel);
        }
    }

    public float AnimSpeed
    {
        set
        {
            characterView.AnimSpeed = value;
        }
        get
        {
            return characterView.AnimSpeed;
        }
    }

    public void PlayViewEffect(int effectId)
    {
        // Playing an id that is already running only logs a warning; a new effect is attached to
        // the view's main creature view.
        if (viewEffectDic.ContainsKey(effectId))
        {
            UnityEngine.Debug.LogWarning("Try play an FX[" + effectId + "] that has been played on character");
            return;
        }
        GameEffectBase effect = GameEffectManager.GetInstance().StartEffect(GameEffectType.Common, effectId, true, characterView._mainCreatureView);
        viewEffectDic.Add(effectId, effect);
    }

    public void StopViewEffect(int effectId)
    {
        if (viewEffectDic.ContainsKey(effectId))
        {
            GameEffectManager.GetInstance().RemoveEffect(viewEffectDic[effectId]);
            viewEffectDic.Remove(effectId);
        }
        else
        {
            UnityEngine.Debug.LogWarning("Try to stop an FX[" + effectId + "] that has never been played on character");
        }
    }

    public void ClearViewEffect()
    {
        // Removes every running view effect from the manager, then empties the map; used on death
        // and in Release.
        foreach (var effect in viewEffectDic.Values)
        {
            GameEffectManager.GetInstance().RemoveEffect(effect);
        }
        viewEffectDic.Clear();
    }

    //初始化技能队列
    public void InitSkillController()
    {
        // The controller gets the owner and the auto-ultimate flag, then the full skill list, then
        // the use and quality skill lists.
        skillController = new QueueSkillController();
        skillController.Init(this, characterModel.autoCastUltra);
        skillController.Setup(characterModel.skillList);
        skillController.SetData(characterModel.useSKillList, characterModel.qualitySkillList);
    }

    public void RemoveEvent()
    {
        // Returns early when Init has not set a model, so it can be called on an uninitialised
        // character.
        if (characterModel == null)
        {
            return;
        }
        characterModel.OnSteinCharacterModelEvent -= HandleOnSteinCharacterModelEvent;
        characterModel.OnAddCharacterViewEffect -= PlayViewEffect;
        characterModel.OnRemoveCharacterViewEffect -= StopViewEffect;
    }

    //执行复活
    void ExcuteResurrection()
    {
        // The resurrection delay is the death-trigger skill's skillDelayTime; if that skill is not
        // in the list the timer never starts and the character stays in the dead state.
        if (_resurrectionTimer == null)
        {
            _resurrectionTimer = new SteinTimer();
            _resurrectionTimer.OnSteinTimerEvent += HandleOnResurrectionTimerEvent;
        }
        CharacterSkill skillData = characterModel.skillList.GetSkill(characterModel.deathTriggerSkill);
        if (skillData != null)
        {
            _resurrectionTimer.StartTimer(skillData.SkillData.skillDelayTime);
        }
    }

    //复活成功
    void ResurrectionSuccess()
    {
        // Clears fake death, logs and announces the revival, then drops the AI target and sends
        // the AI to attack toward the enemy from GetEnemy, or toward its own position when there
        // is none, in aggressive mode.
        characterModel.isFakeDeath = false;

        BattleLogBuilder.GetInstance().BuildLog(LogEntryType.Resurrection, characterModel);

        InvokeCharacterEvent(SteinCharacterEventType.ResurrectionSuccess);

        charAI.target = null;
        ASteinCharacterBase enemy = charAI.GetEnemy();
        if (enemy == null)
        {
            enemy = this;
        }
        charAI.AttackTo(enemy.GetTransform.position);
        charAI.AICombatStyle = CharacterAI.CombatStyle.Agressive;
    }

    public ASteinCharacterBase lastTarget;

    void HandleOnResurrectionTimerEvent(SteinTimerEvent eventType, float[] paramArray)
    {
        if (eventType == SteinTimerEvent.TimeUp)
        {
            // Dead's only registered transition is to Idle, so the state machine returns there
            // first; auras cancelled at death are cast again, then the death-trigger skill itself
            // is cast.
            _characterFsm.ChangeState(typeof(CharacterIdle));
            charAI.aiFSM.ChangeState(typeof(CharacterAIIdle));
            CastAura();
            CharacterSkill skillData = characterModel.skillList.GetSkill(characterModel.deathTriggerSkill);
            Cast(skillData);
        }
    }

    public void AddSummonSprite(ASteinCharacterBase sprite)
    {
        summonList.Add(sprite);
    }

    public void RemoveSummonSprite(ASteinCharacterBase sprite)
    {
        summonList.Remove(sprite);
    }

    void SummonDeathHandle()
    {
        if (summonSpriteOwner != null)
        {
            summonSpriteOwner.RemoveSummonSprite(this);
        }

        // When this model's owner has RoleId -1 the character cancels its cast and leaves the
        // character manager at once; each summon whose owner has RoleId -1 gets Health set to 0.
        if (characterModel.owner.RoleId == -1)
        {
            CancelCast();
            SteinCharacterManager.GetInstance().Remove(this);
        }

        foreach (var summon in summonList)
        {
            if (summon.characterModel.owner.RoleId == -1)
            {
                summon.characterModel.Health = 0;
            }
        }
    }

    public void ResetCharacterState()
    {
        charAI.aiFSM.ChangeState(typeof(CharacterAIIdle));
    }

    #region 暂停/继续
    /// <summary>
    /// Read at Resume time, so the view gets the model's current Speed rather than a value saved at
    /// Pause.
    /// </summary>
    float oldSpeed
    {
        get
        {
            return characterModel.Speed;
        }
    }

    bool _isAnimPause = false;
    public bool isAnimPause { get { return _isAnimPause; } }
    /// <summary>
    /// Last nonzero animation speed seen by Pause; if the animation was already at 0, the earlier
    /// value is kept, so a saved 1.2 survives a pause taken while frozen.
    /// </summary>
    public float oldAnimSpeed = 0;

    /// <summary>
    /// 暂停对象，此为核心流程调用
    /// </summary>
    public void Pause(float timeDelay) 
    {
        // Pausing twice does nothing; Resume likewise returns unless a pause is active.
        if (_isAnimPause) 
        {
            return;
        }

        _isAnimPause = true;

        //Buff暂停
        characterModel.PauseBuff();
        //速度暂停
        characterView.SetSpeed(0f);
        //动作暂停
        if (AnimSpeed != 0)
        {
            oldAnimSpeed = AnimSpeed;
        }
        AnimSpeed = 0;
        //AI暂停
        charAI.Pause();
    }

    /// <summary>
    /// 继续对象，此为核心流程调用
    /// </summary>
    public void Resume()
    {
        if (!_isAnimPause)
        {
            return;
        }

        _isAnimPause = false;
        //Buff继续
        characterModel.ResumeBuff();
        //速度继续
        characterView.SetSpeed(oldSpeed);
        //动作继续
        if (characterModel.InStateByType(CharacterSpecialStateType.Frozen) || characterModel.InStateByType(CharacterSpecialStateType.Stone))
        {
            AnimSpeed = 0;
        }
        else
        {
            AnimSpeed = oldAnimSpeed;
        }
        //AI继续
        charAI.Resume();
    }
    #endregion

}
