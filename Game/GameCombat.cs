/*
 * Runs one fight between a challenger team and a defender team. SetupCombat builds sprites from
 * hero data into the zone's front slots, hooks each to a fresh skill manager and to
 * HandleCharacterEvent, and fills every unit's sight list. Start then casts auras and sends each
 * side toward the other's front, and FrameUpdate steps the skill manager and both teams every
 * frame. Death, feigned-death and revive events decide whether a side has lost, must wait, or
 * attacks again, and a final result goes out through CombatResultEvent. Pause, Resume and the
 * ultimate push/pop share _ultraCount and inUltraStateList to freeze and thaw units, shifts, skill
 * timers and effects, and Release tears the fight down.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 游戏中的战斗对象
/// </summary>
public class GameCombat
{
    #region define

    /// <summary>
    /// Raised once a side has no living units and no revives left, with ChallengerWin or
    /// ChallengerLost; nothing is raised while either side can still be revived.
    /// </summary>
    public event CombatResultDele CombatResultEvent;

    /// <summary>
    /// Set by SetupCombat. Start, AddMember, the revive handling and the camera code all read its
    /// fronts, center or camera data, so it must be set before any of them run.
    /// </summary>
    public SteinCombatZoneData combatZone = null;

    /// <summary>
    /// The challenger side is always the Friendly camp and the defender side the Enemy camp;
    /// AddMember and GetHeroByCampAndPosition map a camp back to a team by this same rule.
    /// </summary>
    public RtsTeam challengerTeam = new RtsTeam(CharacterCampType.Friendly);
    public RtsTeam defenderTeam = new RtsTeam(CharacterCampType.Enemy);

    /// <summary>
    /// Counts ultimate skills still running; time stops on the first and restarts only when the
    /// last one ends.
    /// </summary>
    int _ultraCount = 0;

    protected SteinTimer combatTimer = new SteinTimer();

    /// <summary>
    /// Replaced by every SetupCombat and null before the first one, so FrameUpdate, AddMember,
    /// RemoveSkill and Release all need SetupCombat to have run.
    /// </summary>
    protected SteinBattleSkillManager _skillManager = null;
    public SteinBattleSkillManager SkillManager { get { return _skillManager; } }

    public bool havaRecoveryHpMpWhenCombatComplete = false; //本场战斗 是不是已经恢复过生命值和蓝


    /// <summary>
    /// Limits the property log to one write per combat; SetupCombat clears it and
    /// SetHeroPropertyLog sets it on the first qualifying death.
    /// </summary>
    bool sendHeroPropertyLogFlag;
    #endregion

    #region Constructor

    public GameCombat()
    { }

    #endregion

    #region private method

    /// <summary>
    /// Casters whose ultimate is still running. While _ultraCount is above zero, SetTimeScale(bool)
    /// resumes only the units in this list.
    /// </summary>
    List<ASteinCharacterBase> inUltraStateList = new List<ASteinCharacterBase>();

    /// <summary>
    /// Push and Pop must come in pairs for the same caster, or _ultraCount stays above zero and
    /// time never restarts.
    /// </summary>
    public void PushUltraSkill(ASteinCharacterBase caster)
    {
        // Outside NormalPVP, enemy ultimates return before touching the count or the list;
        // PopUltraSkill makes the same test, so the push and the pop for the same enemy both do
        // nothing.
        BattleType battleType = GameBattleManager.GetInstance().CurBattle.battleType;

        //如果是pve中的敌方释放大招，则不执行任何操作，所有buff正常释放
        if(caster.campType == CharacterCampType.Enemy && battleType != BattleType.NormalPVP)
        {
            return;
        }

        caster.characterView.IsManualSkill = true;

        // List.Add accepts duplicates, so a caster pushed twice is listed twice, and each pop
        // removes one entry.
        inUltraStateList.Add(caster);
        if (_ultraCount == 0)
        {
            // First ultimate: everyone but the caster is frozen, and skill timers, shifts and
            // effects pause.
            SetTimeScale(caster, 0f, 1.1f);
            ShiftManager.GetInstance().Pause();
            // Goes through the battle manager's curCombat instead of _skillManager; they are the
            // same object only when this combat is curCombat.
            GameBattleManager.GetInstance().curCombat.SkillManager.PauseTimer();

            GameEffectManager.GetInstance().Pause();

        }
        else
        {
            // A later ultimate during the stop only wakes its own caster, who was frozen by the
            // first one.
            caster.Resume();
            ShiftManager.GetInstance().ResumeBySpriteId(caster.spriteId);
        }
        // Example with two allied ultimates: the first push sees 0, freezes the others and makes
        // 1; the second wakes its own caster and makes 2; the first pop drops to 1 and resumes
        // nothing; the second pop reaches 0 and resumes all.
        _ultraCount++;
    }

    public void PopUltraSkill(ASteinCharacterBase caster)
    {
        BattleType battleType = GameBattleManager.GetInstance().CurBattle.battleType;

        if (caster.campType == CharacterCampType.Enemy && battleType != BattleType.NormalPVP)
        {
            return;
        }

        // Remove takes out one matching entry; popping a caster that is not listed leaves the list
        // unchanged but still lowers the count.
        inUltraStateList.Remove(caster);
        caster.characterView.IsManualSkill = false;

        _ultraCount--;
        if (_ultraCount == 0)
        {
            // Skill timers restart before units, shifts and effects resume, the reverse of the
            // order used when the first ultimate froze them.
            GameBattleManager.GetInstance().curCombat.SkillManager.ResumeTimer();

            // Passing 1 as the speed resumes every unit, the caster included.
            SetTimeScale(caster, 1f, 0f);
            ShiftManager.GetInstance().Resume();

            GameEffectManager.GetInstance().Resume();

        }
    }

    public void Pause()
    {
        // Tells the Fight module to show the pause button as on.
        SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.Fight, (int)EFightCommand.EFC_Pause_Btn_On));
        // Every unit on both sides is paused with zero delay, casters included, unlike the
        // ultimate freeze that spares its caster.
        SetTimeScale(true);
        ShiftManager.GetInstance().Pause();
        GameBattleManager.GetInstance().curCombat.SkillManager.PauseTimer();
        GameEffectManager.GetInstance().Pause();
    }


    public void Resume()
    {
        // Sends the same module command as Pause.
        SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.Fight, (int)EFightCommand.EFC_Pause_Btn_On));

        GameBattleManager.GetInstance().curCombat.SkillManager.ResumeTimer();
        // Skill timers, shifts and effects resume whatever the count, but while an ultimate runs
        // only its listed casters wake and all other units stay paused.
        SetTimeScale(false);
        ShiftManager.GetInstance().Resume();
        GameEffectManager.GetInstance().Resume();
    }


    /// <summary>
    /// Used by Pause and Resume. Both teams follow the same rule, so a unit's side never changes
    /// how it is paused or woken.
    /// </summary>
    public  void SetTimeScale(bool isPause)
    {
        
        foreach (ASteinCharacterBase item in challengerTeam.units)
        {
           
            if (isPause)
            {
                item.Pause(0f);

            }
            else
            {
                // While an ultimate is running, unpausing wakes only its casters and leaves the
                // others frozen.
                if( _ultraCount == 0)
                {
                    item.Resume();
                }
                else
                {
                    if(inUltraStateList.Contains(item))
                    {
                        item.Resume();
                    }
                }
                
            }
        }

        foreach (var item in defenderTeam.units)
        {
            if (isPause)
            {
                item.Pause(0f);

            }
            else
            {
                if (_ultraCount == 0)
                {
                    item.Resume();
                }
                else
                {
                    if (inUltraStateList.Contains(item))
                    {
                        item.Resume();
                    }
                }
            }
        }
    }


    /// <summary>
    /// Used by the ultimate push and pop. A speed of 0 pauses every unit whose spriteId differs
    /// from the caster's, with timeDelay passed to Pause; any other speed resumes every unit of
    /// both teams, and the caster and timeDelay play no part.
    /// </summary>
    public  void SetTimeScale(ASteinCharacterBase caster, float animSpeed , float timeDelay)
    {

        bool pause = false;
        // Only a speed of exactly 0 counts as a pause; any other value resumes every unit.
        if (animSpeed == 0f)
        {
            pause = true;
        }
        foreach (ASteinCharacterBase item in challengerTeam.units)
        {
            if (pause && item.spriteId != caster.spriteId)
            {
                item.Pause(timeDelay);

            }
            else
            {
                item.Resume();
            }
        }

        foreach (var item in defenderTeam.units)
        {
            if (pause && item.spriteId != caster.spriteId)
            {
                item.Pause(timeDelay);

            }
            else
            {
                item.Resume();
            } 
        }
    }

    /// <summary>
    /// SetupCombat must run before Start, FrameUpdate and Release. Old effects are cleared, the
    /// zone and a new skill manager are set, both teams are built, and then the camera and sight
    /// lists are set up from those teams.
    /// </summary>
    public void SetupCombat(SteinCombatZoneData zoneData, GameCombatTeam challengerTeamData, GameCombatTeam defenderTeamData)
    {
        // Effects from the last fight are cleared before the new teams are built.
        GameEffectManager.GetInstance().RemoveAllEffect();
        combatZone = zoneData;

        // A new skill manager is made before SetupTeam, because each sprite subscribes to its
        // handlers.
        _skillManager = new SteinBattleSkillManager();
        SetupTeam(CharacterCampType.Friendly, challengerTeam, challengerTeamData, zoneData.challengerFront);
        SetupTeam(CharacterCampType.Enemy, defenderTeam, defenderTeamData, zoneData.defenderFront);

        // Runs after both teams exist, because a FollowRole camera targets
        // challengerTeam._centerGO.
        SetCombatZoneCam();

        // Every unit lists all units from both teams, itself included.
        InitTeamUnitSight(challengerTeam, defenderTeam);
        InitTeamUnitSight(defenderTeam, challengerTeam);

        // Cleared so that the first death in a later last combat writes the property logs again.
        sendHeroPropertyLogFlag = false;
    }

    /// <summary>
    /// Expects SetupCombat to have set combatZone; with an empty front list a side aims at the zone
    /// center instead of a slot.
    /// </summary>
    public void Start()
    {
        Vector3 pos1 = Vector3.zero, pos2 = Vector3.zero;
        // Each side heads for the other side's first slot, or the zone center if there are none.
        if (combatZone.challengerFront.Count > 0)
        {
            pos1 = combatZone.challengerFront[0].positon;
        }
        else
        {
            pos1 = combatZone.center;
        }
        if (combatZone.defenderFront.Count > 0)
        {
            pos2 = combatZone.defenderFront[0].positon;
        }
        else
        {
            pos2 = combatZone.center;
        }

        //开战前调用被动专用释放技能
        foreach (ASteinCharacterBase item2 in challengerTeam.units)
            item2.CastAura();

        // Auras for both teams are cast before either team is ordered to attack; challengers then
        // go to the defenders' first slot (pos2) and defenders to the challengers' (pos1).
        foreach (ASteinCharacterBase item in defenderTeam.units)
            item.CastAura();
       
        //双方向对方前线进攻
        challengerTeam.Attack(pos2);
        defenderTeam.Attack(pos1);
    }

    /// <summary>
    /// Builds skill log entries from the hero data of both teams, not from the live sprites, so it
    /// works with the same GameCombatTeam lists given to SetupCombat.
    /// </summary>
    public void SetSkillLog(GameCombatTeam challengerTeamData, GameCombatTeam defenderTeamData)
    {
        SetupLog(challengerTeamData);
        SetupLog(defenderTeamData);
    }
	
    private void SetupLog(GameCombatTeam teamData)
    {
        for (int index = 0; index < teamData.Count; index++)
        {
            GameHero hero = teamData[index];
            // Heroes of type Ninjia get no skill log.
            if (hero.heroType == (sbyte)EHeroType.Ninjia)
                continue;

            for (int skillIndex = 0; skillIndex < hero.qualitySkillList.Length; skillIndex++)
            {
                // Each id in qualitySkillList is looked up in skillList and the result is used
                // directly, so every listed id is expected to be there.
                CharacterSkill characterSkill = hero.skillList.GetSkill(hero.qualitySkillList[skillIndex]);
                //先设置状态
                BattleLogBuilder.GetInstance().BuildLog(LogEntryType.Skill, hero, characterSkill);
                characterSkill.SetSkillEffectLog();
            }
        }
    }

    /// <summary>
    /// Each frame steps skills first, then challengers, then defenders, all with the same delta.
    /// </summary>
    public void FrameUpdate(float delta)
    {
        _skillManager.Update(delta);

        challengerTeam.Update(delta);
        defenderTeam.Update(delta);
    }

    /// <summary>
    /// The list is cleared and refilled, so calling this again rebuilds each unit's sight instead
    /// of appending to it.
    /// </summary>
    protected void InitTeamUnitSight(RtsTeam team, RtsTeam enemyTeam)
    {
        foreach (ASteinCharacterBase sprite in team.units)
        {
            sprite.charAI.allSprites.Clear();
            foreach (ASteinCharacterBase sprite2 in team.units)
            {
                sprite.charAI.allSprites.Add(sprite2);
            }
            foreach (ASteinCharacterBase sprite2 in enemyTeam.units)
            {
                sprite.charAI.allSprites.Add(sprite2);
            }
        }
    }

    /// <summary>
    /// Hero i in the team data is placed in slot front[i]; a hero list longer than the front list
    /// is rejected as a whole, not truncated.
    /// </summary>
    protected void SetupTeam(CharacterCampType camp, RtsTeam team, GameCombatTeam teamData, List<CombatUnitTransform> front)
    {
        // If there are more heroes than slots the team is left empty and no sprites are made.
        if (teamData.Count > front.Count)
        {
            Debug.LogError("Combat Zone Do NOT have enough space for teamUnit");
            return;
        }
        for (int i = 0; i < teamData.Count; i++)
        {
            GameHero hero = teamData[i];
            // Dead heroes are skipped but keep their slot, so positions stay matched to the team
            // list order.
            if (hero.IsDead)
                continue;

            // scenePos is 1-based: the hero at slot index 0 gets 1, and a skipped dead hero leaves
            // a gap in the numbering.
            hero.scenePos = (byte)(i + 1);
            hero.heroProperty.Reset();

            // Enemy ids get the slot number added, e.g. hero 123 in slot 0 becomes 1231, so the
            // same hero on both sides gets a different id.
            int spriteId = (camp == CharacterCampType.Friendly) ? hero.heroId : (hero.heroId * 10 + i + 1);
            ASteinCharacterBase sprite = SteinCharacterFactory.GenerateSprite(spriteId, hero, camp);
            sprite.CharacterCastSkillEvent += _skillManager.CastSkillEventHandler;
            sprite.CharacterCancelSkillEvent += _skillManager.CancelSkillEventHandler;
            team.Add(sprite);
            // Besides joining its team, each sprite is also registered with the global character
            // manager.
            SteinCharacterManager.GetInstance().Add(sprite);
            sprite.InitPos(front[i]);
            sprite.InitHUD();
            sprite.CharacterEvent += new SteinCharacterEventDele(HandleCharacterEvent);
        }
        // Init runs only after every living hero has been added and placed.
        team.Init();
    }

    /// <summary>
    /// Reset现场的战斗数据，从后往前挑战时，需要重置数据
    /// </summary>
    public void ResetLiveData()
    {
        // Resets the hero data behind every sprite on both teams; the battle type chooses how much
        // is reset.
        foreach (var item in challengerTeam.units)
        {
            ResetHeroLiveData(item.characterModel);
        }

        foreach (var item in defenderTeam.units)
        {
            ResetHeroLiveData(item.characterModel);
        }
    }

    /// <summary>
    /// Reset单个英雄的战斗数据
    /// </summary>
    private void ResetHeroLiveData(GameHero hero)
    {
        BattleType battleType = GameBattleManager.GetInstance().CurBattle.battleType;

        //远征时不重置血量、怒气
        if (battleType == BattleType.Expedition)
            hero.ResetExpeditionLiveData();
        else
        {
            hero.ResetLiveData();
            // Outside Expedition the revive count is cleared as well; the Expedition path runs
            // ResetExpeditionLiveData and does not touch resurrectionCount here.
            hero.resurrectionCount = 0;
        }
    }

    /// <summary>
    /// Spawns a unit in the middle of a fight at pos. With belongCombat it joins its team's unit
    /// list; without it, it is only registered with the character manager, its collider is
    /// disabled, and its index comes from the manager's sprite count for the camp.
    /// </summary>
    public ASteinCharacterBase AddMember(CharacterCampType camp, GameHero unit, Vector3 pos, bool belongCombat)
    {
        int index = 0;

        RtsTeam team;

        // A Friendly unit joins the challenger team and gets its index from the challenger count;
        // enemy units join the defender team.
        if (camp == CharacterCampType.Friendly)
        {
            team = challengerTeam;
            // The index is read from curCombat's team, not this object's, so it matches only when
            // this combat is curCombat.
            index = GameBattleManager.GetInstance().curCombat.challengerTeam.Count;
        }
        else
        {
            team = defenderTeam;
            index = GameBattleManager.GetInstance().curCombat.defenderTeam.Count;
        }

        //不属于某个阵营的不要index
        if (!belongCombat)
            index = SteinCharacterManager.GetInstance().GetSpriteNumByCamp(camp);

        // Example: an enemy added while the defender team holds 3 units gets index 3, scenePos 4
        // and spriteId heroId * 10 + 4; a Friendly unit keeps its heroId as the spriteId.
        unit.scenePos = (byte)(index + 1);
        int spriteId = (camp == CharacterCampType.Friendly) ? unit.heroId : (unit.heroId * 10 + index + 1);

        ASteinCharacterBase sprite = SteinCharacterFactory.GenerateSprite(spriteId, unit, camp);
        sprite.CharacterCastSkillEvent += _skillManager.CastSkillEventHandler;
        sprite.CharacterCancelSkillEvent += _skillManager.CancelSkillEventHandler;

        if (belongCombat)
        {
            team.Add(sprite);
        }
        SteinCharacterManager.GetInstance().Add(sprite);
        sprite.GetTransform.position = pos;

        sprite.InitHUD();
        sprite.CharacterEvent += new SteinCharacterEventDele(HandleCharacterEvent);

        if (belongCombat == false)
        {
            //碰撞体设置为不可用
            sprite.characterView.pathAvoid.DisableCollider();
        }

        // The new unit sees only its own team (itself too when it belongs to the combat), not the
        // enemy team, and the other units' sight lists are not updated here.
        foreach (ASteinCharacterBase item in team.units)//注册视野
        {
            sprite.charAI.allSprites.Add(item);
        }
        // New units head for the zone center, not for a front slot as in Start.
        sprite.charAI.AttackTo(combatZone.center);
        return sprite;
    }

    /// <summary>
    /// Dead units are skipped, and any type other than Idle or AttackTo leaves a unit as it is;
    /// dest is used only by AttackTo.
    /// </summary>
    public void ResetCharacterState(RtsTeam team, CharacterAIType type, Vector3 dest)
    {
        foreach (ASteinCharacterBase item in team.units)
        {
            if (item.characterModel.IsDead)
            {
                continue;
            }

            switch (type)
            {
                case CharacterAIType.Idle:
                    item.charAI.aiFSM.ChangeState(typeof(CharacterAIIdle), null);
                    break;
                case CharacterAIType.AttackTo:
                    // The current target is cleared before the state change, so the unit picks a
                    // new one on the way to dest.
                    item.charAI.CurState.Target = null;
                    item.charAI.aiFSM.ChangeState(typeof(CharacterAIAttackTo), dest);
                    item.charAI.AICombatStyle = CharacterAI.CombatStyle.Agressive;
                    break;
            }
        }
    }

    /// <summary>
    /// Only challenger units recover HP and energy; defenders are not touched.
    /// </summary>
    public void ResetCharacterHpAndMp()
    {
        // This flag is set to true here and nothing in this file sets it back.
        this.havaRecoveryHpMpWhenCombatComplete = true;
        foreach (ASteinCharacterBase item in challengerTeam.units)
        {
            item.characterModel.RecoveryHpWhenCombatComplete();
            item.characterModel.RecoveryEnergy(EnergyRecoveryEvent.CombatEndRecovery);
        }
    }

    /// <summary>
    /// Zeros the expedition HP and MP of every unit in the team, dead or alive.
    /// </summary>
    public void ClearHpAndMp(RtsTeam team)
    {
        for (int i = 0; i < team.units.Count; i++)
        {
            team.units[i].characterModel.expeditionHp = 0;
            team.units[i].characterModel.expeditionMp = 0;
        }
    }

    /// <summary>
    /// Called on the winning side when a fight ends: each unit stops casting and moving, resets its
    /// state and can no longer cast an ultimate.
    /// </summary>
    public void ResetCharacter(RtsTeam team)
    {
        foreach (ASteinCharacterBase item in team.units)
        {
            item.CancelCast();
            item.CancelMove();
            item.ResetCharacterState();
            item.characterModel.SetCanCastUltra(false);
        }
    }

    /// <summary>
    /// Subscribed for every sprite made by SetupTeam and AddMember, including AddMember units that
    /// are not in either team; those fail both Contains checks below.
    /// </summary>
    private void HandleCharacterEvent(SteinCharacterEventType eventType, ASteinCharacterBase character)
    {
        switch (eventType)
        {
            case SteinCharacterEventType.CharacterDeath:
                // Runs on every death, before the team checks; SetHeroPropertyLog itself limits
                // the write to once per combat.
                SetHeroPropertyLog();
                GameBattleManager.GetInstance().InvokeBattleGuideEvt(BattleGuideEvtType.HeroDeath, character.characterModel);

                // A side loses only when no living units are left and none can be revived;
                // otherwise the other side waits in Idle.
                if (challengerTeam.Contains(character))
                {
                    // Passes the number of challengers still alive to the battle guide after this
                    // death.
                    GameBattleManager.GetInstance().InvokeBattleGuideEvt(BattleGuideEvtType.HeroNumber, challengerTeam.LivingCount);

                    if (challengerTeam.LivingCount == 0)
                    {
                        if (challengerTeam.ResurrectionCount == 0)
                        {
                            Debug.LogWarning("Challenger lose");
                            // Buffs are cleared and shifts stopped before the result event is
                            // raised.
                            SteinCharacterManager.GetInstance().ClearBuff();

                            ShiftManager.GetInstance().StopShift();

                            InvokeCombatResultEvent(CombatResult.ChallengerLost);

                            // The loser's result is sent before the winners are reset; on a win
                            // the winners are reset before the result is sent.
                            ResetCharacter(defenderTeam);
                        }
                        else//复活队里面的下一个，并且继续打
                        {
                            // A ResurrectionSuccess that leaves exactly one living challenger
                            // sends the defenders back on the attack.
                            ResetCharacterState(defenderTeam, CharacterAIType.Idle, Vector3.zero);
                        }
                    }
                }

                // Not an else branch: the character is tested against both teams in turn.
                if (defenderTeam.Contains(character))
                {
                    GameBattleManager.GetInstance().InvokeBattleGuideEvt(BattleGuideEvtType.DefenderNumber, defenderTeam.LivingCount);

                    if (defenderTeam.LivingCount == 0)
                    {
                        if (defenderTeam.ResurrectionCount == 0)
                        {

                            Debug.LogWarning("Challenger win");
                            SteinCharacterManager.GetInstance().ClearBuff();

                            ShiftManager.GetInstance().StopShift();

                            ResetCharacter(challengerTeam);

                            InvokeCombatResultEvent(CombatResult.ChallengerWin);
                        }
                        else//复活队里面的下一个，并且继续打
                        {
                            ResetCharacterState(challengerTeam, CharacterAIType.Idle, Vector3.zero);
                        }
                    }
                }

                break;

            // Unlike a real death, a feigned death never ends the fight or reports to the guide;
            // it only stops the other side when no one is left standing.
            case SteinCharacterEventType.FeignDeath:

                // A feigned death that leaves no one standing makes the other side go Idle, the
                // same as waiting for a revive.
                if (challengerTeam.Contains(character))
                {
                    if (challengerTeam.LivingCount == 0)
                    {
                        ResetCharacterState(defenderTeam, CharacterAIType.Idle, Vector3.zero);
                    }
                }

                if (defenderTeam.Contains(character))
                {
                    if (defenderTeam.LivingCount == 0)
                    {
                        ResetCharacterState(challengerTeam, CharacterAIType.Idle, Vector3.zero);
                    }
                }

                break;

            // The other side attacks again only when the revive leaves exactly one living unit,
            // that is, when the revived unit is the only one standing; its target is that side's
            // first slot, or the zone center if the front list is empty.
            case SteinCharacterEventType.ResurrectionSuccess:

                if (challengerTeam.Contains(character))
                {
                    Vector3 pos = Vector3.zero;
                    if (combatZone.challengerFront.Count > 0)
                    {
                        pos = combatZone.challengerFront[0].positon;
                    }
                    else
                    {
                        pos = combatZone.center;
                    }

                    //如果只有一个侠客，那么对方向其位置进攻
                    if (challengerTeam.LivingCount == 1)
                    {
                        ResetCharacterState(defenderTeam, CharacterAIType.AttackTo, pos);
                    }
                }

                if (defenderTeam.Contains(character))
                {
                    Vector3 pos = Vector3.zero;

                    if (combatZone.defenderFront.Count > 0)
                    {
                        pos = combatZone.defenderFront[0].positon;
                    }
                    else
                    {
                        pos = combatZone.center;
                    }

                    if (defenderTeam.LivingCount == 1)
                    {
                        ResetCharacterState(challengerTeam, CharacterAIType.AttackTo, pos);
                    }
                }

                break;
        }
    }

    /// <summary>
    /// Writes a property log entry for each non-Ninjia unit on both teams.
    /// </summary>
    private void SetHeroPropertyLog()
    {
        // Property logs are written only in the last fight, and only once, on the first death.
        if (GameBattleManager.GetInstance().isLastCombat == false)
            return;

        // The flag is set before the loops, so a death raised during logging cannot start a second
        // write.
        if (sendHeroPropertyLogFlag == false)
        {
            sendHeroPropertyLogFlag = true;

            foreach (ASteinCharacterBase item in challengerTeam.units)
            {
                if (item.characterModel.heroType == (byte)EHeroType.Ninjia)
                    continue;
                BattleLogBuilder.GetInstance().BuildLog(LogEntryType.Property, item.characterModel);
            }

            foreach (ASteinCharacterBase item in defenderTeam.units)
            {
                if (item.characterModel.heroType == (byte)EHeroType.Ninjia)
                    continue;
                BattleLogBuilder.GetInstance().BuildLog(LogEntryType.Property, item.characterModel);
            }
        }
    }

    /// <summary>
    /// Auras are cancelled while the units still exist, then the skill manager is released and both
    /// teams destroyed; it needs the skill manager made by SetupCombat.
    /// </summary>
    public void Release()
    {
        foreach (var item in challengerTeam.units)
            item.CancelAura();
        foreach (var item in defenderTeam.units)
            item.CancelAura();
        _skillManager.Release();


        challengerTeam.Destory();
        defenderTeam.Destory();
    }
    /// <summary>
    /// Does nothing when nobody has subscribed.
    /// </summary>
    protected void InvokeCombatResultEvent(CombatResult result)
    {
        if (CombatResultEvent != null)
            CombatResultEvent(result);
    }

    #region CombatZone

    /// <summary>
    /// Applies the zone camera at once, with no delay.
    /// </summary>
    private void SetCombatZoneCam()
    {
        ApplyZoneCamSetting();
    }

    private SteinTimer camChangeTimer = new SteinTimer();
    private void HandleCamChangeTimerEvent(SteinTimerEvent eventType, float[] paramArray)
    {
        switch (eventType)
        {
            case SteinTimerEvent.TimeUpdate:
                // The handler removes itself, so the camera setting is applied only once per
                // subscription.
                camChangeTimer.OnSteinTimerEvent -= HandleCamChangeTimerEvent;
                ApplyZoneCamSetting();
                break;
        }
    }

    protected void ApplyZoneCamSetting()
    {
        //apply camera setting
        SceneCameraData cameraData = combatZone.GetComponent<SceneCameraData>();
        // Without a SceneCameraData on the zone object the camera is left as it is and only a
        // warning is logged.
        if (cameraData != null)
        {
            SteinSceneCamManager.GetInstance().ApplyMainCamSetting(cameraData);

            // The camera settings are applied first, then the camera is set up with its type and
            // parameters.
            SteinSceneCamManager.GetInstance().SetupMainCam(cameraData.camType, cameraData.GetCamParams());

            if (cameraData.camType == SteinCameraType.FollowRole)
            {
                Debug.Log("ApplyZoneCamSetting FollowRole");
                // In follow mode the camera tracks the challenger team's center object, which
                // exists only after SetupTeam.
                SteinSceneCamManager.GetInstance().SetMainCamParam(SteinTweenParamType.Target, challengerTeam._centerGO);
            }
        }
        else
        {
            Debug.LogWarning("ZoneCamData is NULL");
        }
    }

    /// <summary>
    /// Goes to the skill manager of the latest SetupCombat.
    /// </summary>
    public void RemoveSkill(ASkillBase skill)
    {
        _skillManager.RemoveSkill(skill);
    }
    #endregion

    /// <summary>
    /// 根据阵营和位置返回英雄
    /// </summary>
    public GameHero GetHeroByCampAndPosition(CharacterCampType camp, byte pos)
    {
        // Any camp other than Friendly is looked up on the defender team.
        GameHero hero = null;
        if (camp == CharacterCampType.Friendly)
            hero = challengerTeam.GetHeroByPosition(pos);
        else
            hero = defenderTeam.GetHeroByPosition(pos);

        return hero;
    }

    #endregion
}
