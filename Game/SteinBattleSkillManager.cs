/*
 * Creates, starts, cancels and tracks the skills running in one combat. CreateSkill picks an
 * ASkillBase subclass from the action type and subscribes to its phase changes. CastSkill starts
 * the skill and adds it to the running list, and the skill leaves that list when it enters
 * SkillPhaseFinish. Update ticks every running skill each frame. A separate list holds timers
 * registered through AddTimer, so they can be paused, resumed or stopped together.
 */
using System.Collections.Generic;
using UnityEngine;



public class SteinBattleSkillManager {

    /** 正在进行的skill列表，技能结束时自动移除 */
    CachedLinkedList<ASkillBase> skillList = new CachedLinkedList<ASkillBase>();

    List<SteinTimer> skillTimerList = new List<SteinTimer>();

    public SteinBattleSkillManager() {

    }

    public ASkillBase CreateSkill(CharacterSkill data, ASteinCharacterBase caster) {
        ASkillBase skill = null;

        // This mapping differs from ASkilllActionData.GetActionData: Puncture gets WaveSkill,
        // Continuous gets SequenceSkill, Resurrection and NoAction get their own classes, and any
        // other type falls back to NoneSkill, so skill is never null below.
        switch (data.actionType) {
            case SkillActionType.Normal:    // 近战攻击->伤害->结束
                skill = new NormalSkill();
                break;
            case SkillActionType.Bullet:    // 远程攻击->子弹飞行->碰撞->伤害->消失
            case SkillActionType.CollideBullet:
                skill = new BulletSkill();
                break;
            case SkillActionType.Continuous:// sequence射击
                skill = new SequenceSkill();
                break;
            case SkillActionType.FlakCannon://高射炮（加特林）
                skill = new FlakCannonSkill();
                break;
            case SkillActionType.Puncture://直线子弹
                skill = new WaveSkill();
                break;
            case SkillActionType.Chain://施法所有人
                skill = new ChainSkill();
                break;
            case SkillActionType.Resurrection://复活
                skill = new ResurrectionSkill();
                break;
            case SkillActionType.NoAction://没有动作播放
                skill = new NoActionSkill();
                break;
            case SkillActionType.DynamicSelectTarget://动态ALOE选择
                skill = new DynamicSelectTargetSkill();
                break;
            case SkillActionType.Maintenance: //2013/8/15实现吟游诗人技音的效果
                skill = new MaintenanceSkill();
                break;
            case SkillActionType.MaintenanceAndShift: //2014/6/5实现战士持续技能的AOE效果
                skill = new MaintenanceAndShiftSkill();
                break;
            case SkillActionType.MaintenanceAndHide://隐藏与持续
                skill = new MaintenanceAndHideSkill();
                break;
            case SkillActionType.BulletChain:               // 射线子弹技能
                skill = new BulletChainSkill();
                break;
            case SkillActionType.LichChain:                // 射线子弹技能 子弹技能
                skill = new LichChainSkill();
                break;
            case SkillActionType.MaintenanceAndHealWhenComplete:    // 持续治疗技能
                skill = new MaintenanceAndHealWhenCompleteSkill();
                break;
            default:
                skill = new NoneSkill();
                break;
        }
        skill.SetupSkill(data, caster);
        // This subscription is what lets the finish phase remove the skill from skillList.
        skill.AddSkillPhaseEventListener(StateChangeDele);
        return skill;
    }

    public void CastSkill(ASkillBase skill) 
    {
        // The cooldown clock starts at the cast request, before any phase runs.
        skill.skillData.LastCastTime = Time.time;
        if (skill.skillData.castType != SkillCastType.Aura)
        {
            skill.Begin();
        }
        else
        {   //光环技能直接施放效果
            // Targets are selected first, because TriggerEffect reuses _target's list when the
            // aura has no separate effect area.
            skill._target.SelectTarget();
            skill.TriggerEffect();
        }
        skillList.Add(skill);
        // Applies the queued add at once rather than waiting for the end of Update.
        skillList.CacheApply();
    }

    public void CancelSkill(ASkillBase skill) 
    {
        if (skill != null)
        {
            if (skill.skillData.castType != SkillCastType.Aura)
            {
                skill.Cancel();
            }
            else
            {   //光环技能直接取消效果
                skill.RemoveEffect();
            }
        }
        else
        {
            Debug.LogWarning("Try to cancel a NULL Skill");
        }
    }

    public void DestroySkill(ASkillBase skill) 
    {

    }

    public void RemoveSkill(ASkillBase skill) 
    {
        skill.RemoveSkillPhaseEventListener(StateChangeDele);
        skillList.Remove(skill);
    }

    public void StateChangeDele(SState<ASkillBase> oldState,SState<ASkillBase> newState,ASkillBase skill) 
    {
        if (newState is SkillPhaseFinish) 
        {
            // This can run while Update is looping over skillList, so the removal has to go
            // through the list's deferred apply.
            RemoveSkill(skill);
        }
    }

    public void CastSkillEventHandler(CharacterSkill skillData,ASteinCharacterBase caster) 
    {
        ASkillBase skill = CreateSkill(skillData, caster);
        CastSkill(skill);
    }

    /// <summary>
    /// Cancels every running skill that was cast from this skill data.
    /// </summary>
    public void CancelSkillEventHandler(CharacterSkill toCancel)
    {
        // Matches by reference to the same CharacterSkill, so every running cast of it is
        // cancelled.
        foreach (ASkillBase skill in skillList)
        {
            if (skill.skillData == toCancel)
            {
                CancelSkill(skill);
            }
        }
    }

    /// <summary>
    /// Updates the running skills, then applies the adds and removes queued meanwhile.
    /// </summary>
    public void Update(float deltaTime)
    {
        foreach (ASkillBase skill in skillList)
        {
            skill.Update(deltaTime);
        }
        skillList.CacheApply();
    }

    /// <summary>
    /// Stops the registered timers and forgets all skills and timers.
    /// </summary>
    public void Release()
    {
        // A snapshot is iterated, so the loop is not disturbed if stopping a timer changes the
        // list.
        foreach (SteinTimer timer in skillTimerList.ToArray())
        {
            timer.StopTimer();
        }
        skillTimerList.Clear();
        skillList.Clear();
    }

    public void AddTimer(SteinTimer timer)
    {
        // There is no duplicate check, so the same timer can be added twice.
        skillTimerList.Add(timer);
    }

    public void RemoveTimer(SteinTimer timer)
    {
        // Unknown timers are ignored, and only one occurrence is removed.
        if (skillTimerList.Contains(timer))
        {
            skillTimerList.Remove(timer);
        }
    }

    public void PauseTimer()
    {
        foreach (SteinTimer timer in skillTimerList)
        {
            // Only running timers are toggled, so calling this twice does not resume anything.
            if (!timer.IsPaused)
            {
                timer.TogglePause();
            }
        }
    }

    /// <summary>
    /// TogglePause is called again on timers that are already paused, which resumes them.
    /// </summary>
    public void ResumeTimer()
    {
        foreach (SteinTimer timer in skillTimerList)
        {
            if (timer.IsPaused)
            {
                timer.TogglePause();
            }
        }
    }
}
