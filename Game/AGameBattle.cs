/*
 * Runs a battle as a sequence of combats between lists of challenger and defender teams, from
 * scene and asset loading through to opening the result screen. StartBattle loads the scene; when
 * its main part is loaded, bip, body-part, effect and sound resources for every hero are requested
 * against pending counters, and each completion callback retries setup. Combat starts only once
 * hero resources and the full scene are both ready. Each combat's outcome advances the team
 * indices, either queuing the next combat for FrameUpdate or ending the battle, which waits three
 * seconds before trying to open the result UI. Server messages for battle start and results arrive
 * through OnMessage.
 */
using System.Collections.Generic;
using UnityEngine;
public abstract class AGameBattle : IMessageListener
{
    /// <summary>
    /// Index of the challenger team currently fighting; after the last challenger loses it is
    /// stepped back so GetChallenger still returns that team.
    /// </summary>
    protected int _chanllengerIndex;

    protected int _defenderIndex;
    public GameCombat curCombat;
    /// <summary>
    /// Set by StartNextCombat and consumed by FrameUpdate, which builds and starts the next combat
    /// there instead of inside the result handler.
    /// </summary>
    protected bool _startingNextCombat;

    /// <summary>
    /// Starts at -1 and SetupNextCombat increments it before building, so the first combat is index
    /// 0.
    /// </summary>
    public int combatIndex = -1;

    public abstract BattleType battleType { get; }

    protected int battleSceneResId;
    protected int battleSceneBgmId = -1;

    protected bool sceneResReady;

    public abstract void SendBattleStartMessage();

    protected abstract SteinCombatZoneData GetCombatZone { get; }

    bool isWin;

    #region resLoad
    /// <summary>
    /// Totals snapshotted after all requests are made, used as the denominator in progress events
    /// while the counters below count down.
    /// </summary>
    int _bipCount; int _bodyPartCount; int _effectCount;
    /// <summary>
    /// Pending counters: incremented per request and decremented in each ready callback; all zero
    /// plus soundResReady means hero resources are ready.
    /// </summary>
    int effectResCount;
    int bipResCount;
    int bodyPartCount;
    List<ASteinResourceBase> resList = new List<ASteinResourceBase>();
    bool heroResReady;
    List<int> soundResIdList = new List<int>();
    bool soundResReady;
    #endregion

    protected SteinTimer BattleCompleteWaitTimer = new SteinTimer();

    bool isBattleComplete;
    public ABattleResult battleResult;
    protected List<GameCombatTeam> _chanllengerTeamList = new List<GameCombatTeam>();
    protected List<GameCombatTeam> _defenderTeamList = new List<GameCombatTeam>();
    protected List<Dictionary<int, int>> _defenderDropNum = new List<Dictionary<int, int>>();
    public event SteinSimpleDele OnCombatStart;
    public event BattleResUpdateDelegate resUpdateEvt;
    public event BattleCompleteDele BattleCompleteEvent;
    public event BattleStateChangeDele battleStateChange;
    /// <summary>
    /// Needs battleResult assigned first: it captures hero levels and experience before the fight,
    /// then loads the scene, whose events drive the rest of the loading.
    /// </summary>
    public virtual void StartBattle()
    {
        Debug.LogWarning("StartBattle");

        battleResult.InitLevelMap();
        battleResult.InitExpMap();
        GameEffectManager.GetInstance().InitRes();
        LoadBattleScene(battleSceneResId);
        AudioManager.GetInstance().InitCombatAudio();
        combatIndex = -1;
        BattleLogBuilder.GetInstance().Release();
    }

    /// <summary>
    /// Ticks the current combat first; a combat queued by StartNextCombat is then set up and
    /// started in the same call and the flag cleared.
    /// </summary>
    public void FrameUpdate(float delta)
    {
        if (curCombat != null) curCombat.FrameUpdate(delta);

        if (_startingNextCombat)
        {
            SetupNextCombat();
            StartCombat();
            _startingNextCombat = false;
        }
    }

    /// <summary>
    /// Tears down the combat, result, timer subscription, loaded resources and combat audio;
    /// resList is left null, so Release ends this instance's use for loading.
    /// </summary>
    public virtual void Release()
    {
        if (curCombat != null)
        {
            curCombat.Release();
        }
        if (battleResult != null)
        {
            battleResult.Reset();
            battleResult = null;
        }
        GameEffectManager.GetInstance().Release();
        BattleCompleteWaitTimer.OnSteinTimerEvent -= HandleOnSteinTimerEvent;
        BattleCompleteWaitTimer.StopTimer();

        foreach (ASteinResourceBase resource in resList)
        {
            if (resource != null) resource.Release();
        }
        ReleaseSoundRes();
        resList.Clear();
        resList = null;

		SteinManualSkillEffect.GetInstance().Enabled = false;
    }

    /// <summary>
    /// Dispatches by command id: 14 battle start, 23 chapter battle result, 75 arena result, 69
    /// expedition result; returns false for any other id to report it was not handled.
    /// </summary>
    public bool OnMessage(MessageBase message)
    {
        bool flag = true;
        switch (message.commandId)
        {
            case 14:
                HandleBattleStartMessage(message);
                break;
            case 23:
                HandleBattleResult(message);
                break;

			case 75:
				HandlePvpBattleResultMsg(message);
				break;
            case 69:
				HandleExpeditionBattleResultMsg(message);
				break;
            default:
                flag = false;
                break;
        }
        return flag;
    }

    public GameCombatTeam GetChallenger
    {
        get
        {
            // Null once the index has passed the last team.
            if (HaveNextChallenger)
            {
                GameCombatTeam team = _chanllengerTeamList[_chanllengerIndex];
                return team;
            }
            else
                return null;
        }
    }

    protected bool HaveNextChallenger
    {
        get
        {
            return _chanllengerIndex < _chanllengerTeamList.Count;
        }
    }

    public GameCombatTeam GetDefenderTeam(int index)
    {
        return _defenderTeamList[index];
    }

    public Dictionary<int, int> GetDefenderDropNum(int index)
    {
        return _defenderDropNum[index];
    }

    protected GameCombatTeam GetDefender
    {
        get
        {
            if (HaveNextDefender)
            {
                GameCombatTeam team = _defenderTeamList[_defenderIndex];
                return team;
            }
            else
                return null;
        }
    }

    public bool HaveNextDefender
    {
        get
        {
            return _defenderIndex < _defenderTeamList.Count;
        }
    }

    /// <summary>
    /// True while the defender index points at the final defender team, e.g. index 2 of 3 teams.
    /// </summary>
    public bool isLastCombat
    {
        get { return _defenderIndex == _defenderTeamList.Count - 1; }
    }

    /// <summary>
    /// Has no effect until hero resources are ready, so early calls from load callbacks do nothing;
    /// otherwise replaces the current combat with a freshly built one.
    /// </summary>
    public void SetupCombat() //setup current combat state
    {
        if (!heroResReady) return;
        CloseCurCombat();
        SetupNextCombat();
    }


    public void CloseCurCombat()
    {
        if (curCombat != null)
        {
            curCombat.Release();
            curCombat = null;
        }
    }

    public void StartNextCombat()
    {
        CloseCurCombat();
        _startingNextCombat = true;
    }

    /// <summary>
    /// Builds the combat from the current zone and the teams at the two indices; the skill log is
    /// set only when fighting the final defender team.
    /// </summary>
    public void SetupNextCombat()
    {
        combatIndex++;
        BattleLogBuilder.GetInstance().addLogFlag = true;
        curCombat = new GameCombat();

        curCombat.SetupCombat(GetCombatZone, GetChallenger, GetDefender);

        if (_defenderIndex == _defenderTeamList.Count - 1)
            curCombat.SetSkillLog(GetChallenger, GetDefender);
    }

    /// <summary>
    /// Subscribes to the combat's result before starting it so HandleCombatResultEvent sees the
    /// outcome; also enables the manual skill effect, which Release disables.
    /// </summary>
    public virtual void StartCombat()
    {
        if (OnCombatStart != null) OnCombatStart();
        curCombat.CombatResultEvent += HandleCombatResultEvent;
        curCombat.Start();
		SteinManualSkillEffect.GetInstance().Enabled = true;
    }

    /// <summary>
    /// Maps a combat outcome to a battle state and advances indices. A challenger win moves to the
    /// next defender without starting another combat here, reporting ChallengerWin, or BattleWin
    /// when no defender is left. A loss moves to the next challenger and queues a new combat, or
    /// steps back and ends in BattleLost. A draw advances both sides; running out of challengers
    /// counts as a loss even if no defenders remain, e.g. one team each drawing ends as BattleLost.
    /// </summary>
    void HandleCombatResultEvent(CombatResult result)
    {
        BattleState state = BattleState.Processing;
        switch (result)
        {
            case CombatResult.ChallengerWin:
                _defenderIndex++;
                if (HaveNextDefender)
                {
                    SetupCombatCompleteLog();
                    state = BattleState.ChallengerWin;
                }
                else
                {
                    SetupBattleCompleteLog();
                    state = BattleState.BattleWin;
                    OnBattleWin();
                }
                break;
            case CombatResult.ChallengerLost:
                _chanllengerIndex++;
                if (HaveNextChallenger)
                {
                    SetupCombatCompleteLog();
                    state = BattleState.DefenderWin;
                    StartNextCombat();
                }
                else
                {
                    // Keeps the index on the last team so GetChallenger and later reads stay in
                    // range.
                    _chanllengerIndex--;
                    SetupBattleCompleteLog();
                    state = BattleState.BattleLost;
                    OnBattleLost();
                }
                break;
            case CombatResult.DrawGame:
                _chanllengerIndex++;
                _defenderIndex++;
                if (!HaveNextChallenger)
                {
                    _chanllengerIndex--;
                    state = BattleState.BattleLost;
                    OnBattleLost();
                }
                else
                {
                    if (HaveNextDefender)
                    {
                        state = BattleState.ChallengerWin;
                        StartNextCombat();
                    }
                    else
                    {
                        state = BattleState.BattleWin;
                        OnBattleWin();
                    }
                }
                break;
        }
        // Log writing is switched off after every result; SetupNextCombat switches it back on for
        // the next combat.
        BattleLogBuilder.GetInstance().addLogFlag = false;
        if (battleStateChange != null) battleStateChange(state);
    }

    void SetupCombatCompleteLog()
    {
        BattleLogBuilder.GetInstance().BuildLog(new object[] { LogEntryType.CombatComplete });
    }

    void SetupBattleCompleteLog()
    {
        BattleLogBuilder.GetInstance().BuildLog(new object[] { LogEntryType.BattleComplete });
    }

    /// <summary>
    /// Makes the winning challenger units cheer, records the win and starts the three-second end
    /// wait; ExpeditionBattle adds its result message after this.
    /// </summary>
    public virtual void OnBattleWin()
    {
        GameBattleManager.GetInstance().havaLivingSprite = false;

        foreach (ASteinCharacterBase spriteUnit in curCombat.challengerTeam.units)
        {
            spriteUnit.CheerUp();
        }

        isWin = true;
        BeginBattleEndWait();
    }

    public virtual void OnBattleLost()
    {
        GameBattleManager.GetInstance().havaLivingSprite = false;
        foreach (ASteinCharacterBase spriteUnit in curCombat.defenderTeam.units)
        {
            spriteUnit.CheerUp();
        }
        isWin = false;
        BeginBattleEndWait();
    }

    /// <summary>
    /// Subscribes before changing the scene so both the main-load and full-load events reach
    /// HandleOnSceneEvent.
    /// </summary>
    protected void LoadBattleScene(int sceneResId)
    {
        SceneModule.GetInstance().OnSceneEvent += HandleOnSceneEvent;
        SceneModule.GetInstance().ChangeScene(sceneResId);
    }

    void InvokeResUpdateEvt(BattleResNode type, int num, int count)
    {
		if (resUpdateEvt != null) {
			resUpdateEvt.Invoke(type, num, count);
		}
	}

    /// <summary>
    /// Main load reports scene progress and starts hero resource requests; full load marks the
    /// scene ready and unsubscribes, after which combat starts if hero resources are also ready.
    /// </summary>
    protected void HandleOnSceneEvent(SceneEventType eventType)
    {
        switch (eventType)
        {
            case SceneEventType.MainLoadComplete:
                InvokeResUpdateEvt(BattleResNode.Scene, 1, 1);
                LoadHeroRes();
                SetupCombat();
                break;
            case SceneEventType.LoadComplete:
                sceneResReady = true;
                TryStartCombat();
                SceneModule.GetInstance().OnSceneEvent -= HandleOnSceneEvent;
                break;
        }
    }

    /// <summary>
    /// Requests resources for every hero in all challenger and defender teams, then records the
    /// totals and starts loading the collected sound ids.
    /// </summary>
    void LoadHeroRes()
    {
        foreach (var units in _chanllengerTeamList)
        {
            foreach (GameHero hero in units)
            {
                LoadBip(hero.MainBipId);
                ApplyBodypartResRequests(hero);
                LoadSkillEffect(hero);
                CollectSoundRes(hero);
            }
        }

		foreach (var units in _defenderTeamList)
		{
            foreach (GameHero hero in units)
            {
                LoadBip(hero.MainBipId);
                ApplyBodypartResRequests(hero);
                LoadSkillEffect(hero);
                CollectSoundRes(hero);
            }
        }
        _bipCount = bipResCount;
        _bodyPartCount = bodyPartCount;
        _effectCount = effectResCount;

        LoadSoundRes();
    }

    /// <summary>
    /// Only positive ids are collected; repeated ids are not removed.
    /// </summary>
    void CollectSoundRes(GameHero hero)
    {
		foreach (int soundId in hero.HeroSoundList)
		{
			if (soundId > 0) soundResIdList.Add(soundId);
		}
    }

	void CollectSkillSoundRes(SkillViewData skillView)
	{
		if (skillView.castSound > 0)
		{
			soundResIdList.Add(skillView.castSound);
		}
		if (skillView.beHitSound > 0)
		{
			soundResIdList.Add(skillView.beHitSound);
		}
	}

    /// <summary>
    /// Clears readiness before subscribing; HandleOnCombatAudioResLoaded unsubscribes itself, so
    /// one load yields one callback here.
    /// </summary>
    void LoadSoundRes()
    {
        soundResReady = false;
        AudioManager.GetInstance().OnCombatAudioResLoaded += HandleOnCombatAudioResLoaded;
        AudioManager.GetInstance().LoadCombatAudioRes(soundResIdList.ToArray());
    }

	void ReleaseSoundRes()
	{
		AudioManager.GetInstance().ReleaseCombatAudioRes();
	}

    /// <summary>
    /// Sound progress is reported only when no bip requests are pending at that moment; readiness
    /// is set regardless and setup retried.
    /// </summary>
    void HandleOnCombatAudioResLoaded()
    {
        AudioManager.GetInstance().OnCombatAudioResLoaded -= HandleOnCombatAudioResLoaded;
        if (bipResCount == 0)
        {
            InvokeResUpdateEvt(BattleResNode.Sound, 1, 1);
        }
        soundResReady = true;
        TrySetupCombat();
    }

    /// <summary>
    /// Continuous skills load the view effects of each listed combo skill instead of their own;
    /// every skill also loads its add-buff view effects and collects its own cast and hit sounds.
    /// </summary>
    void LoadSkillEffect(GameHero hero)
    {
        foreach (CharacterSkill skill in hero.skillList.skillList)
        {
            //载入连续组合技的特效资源
            if (skill.actionType == SkillActionType.Continuous)
            {
                foreach (int id in skill.SkillData.comboSkillList)
                {
                    SkillData skillData = GameSkillDataForm.GetInstance().GetData(id);
                    LoadEffect(skillData.SkillView.attackEffect);
                    LoadEffect(skillData.SkillView.beHitEffect);
                    LoadEffect(skillData.SkillView.bulletEffect);
                    LoadEffect(skillData.SkillView.castEffect);
                    LoadEffect(skillData.SkillView.scopeEffect);
                    LoadEffect(skillData.SkillView.specialCastEffect);
                }
            }
            else
            {
                LoadEffect(skill.SkillData.SkillView.attackEffect);
                LoadEffect(skill.SkillData.SkillView.beHitEffect);
                LoadEffect(skill.SkillData.SkillView.bulletEffect);
                LoadEffect(skill.SkillData.SkillView.castEffect);
                LoadEffect(skill.SkillData.SkillView.scopeEffect);
                LoadEffect(skill.SkillData.SkillView.specialCastEffect);
            }

            foreach (ASkillEffectDataBase skillEffect in skill.SkillData.effectDataList)
            {
                if (skillEffect.effectType == SkillEffectType.AddBuff)
                {
                    AddBuffEffectData skillBuffEffect = skillEffect as AddBuffEffectData;
                    // An exception from a malformed buff entry is logged and the remaining effects
                    // still load.
                    try
                    {
                        if (skillBuffEffect.buffData.viewData != null)
                        {
                            LoadEffect(skillBuffEffect.buffData.viewData.viewEffectId);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogError("Load skill buffeffect data error" + ex.ToString());
                    }
                }

            }
            CollectSkillSoundRes(skill.SkillData.SkillView);
        }
    }

    /// <summary>
    /// Ids of zero or less are skipped and never counted, so they cannot hold the pending count
    /// above zero.
    /// </summary>
    void LoadEffect(int effect)
    {
        if (effect > 0)
        {
            effectResCount++;
            var res = SteinResourceManager.GetInstance().GetResource(SteinResType.Effect, effect);
            res.ApplyResource(HandleEffectResReady);
            resList.Add(res);
        }
    }

    /// <summary>
    /// Progress is reported only when the count reaches zero, as (0, total); every callback retries
    /// setup.
    /// </summary>
    void HandleEffectResReady(SteinResType resType, int resId)
    {
        effectResCount--;
        if (effectResCount == 0)
        {
            InvokeResUpdateEvt(BattleResNode.Effect, effectResCount, _effectCount);
        }
        TrySetupCombat();
    }

    /// <summary>
    /// Every bip id is requested and counted, with no check for zero.
    /// </summary>
    void LoadBip(int bipResId)
    {
        bipResCount++;
        var res = SteinResourceManager.GetInstance().GetResource(SteinResType.Prefab, bipResId) as AAssembleResourceBase;
        res.ApplyResource(HandleBipResReady);
        resList.Add(res);
    }

    void HandleBipResReady(SteinResType resType, int resId)
    {
        bipResCount--;
        if (bipResCount == 0)
        {
            InvokeResUpdateEvt(BattleResNode.Bip, bipResCount, _bipCount);
        }
        TrySetupCombat();
    }

    void ApplyBodypartResRequests(GameHero hero)
    {
        foreach (CreatureCorporalityElementData element in hero.BodypardMap.Values)
        {
            LoadBodypart(element);
        }
    }

    void LoadBodypart(CreatureCorporalityElementData bodypartData)
    {
        bodyPartCount++;
        var res = SteinResourceManager.GetInstance().GetResource(SteinResType.Prefab, bodypartData.resId) as AAssembleResourceBase;
        res.ApplyResource(HandleBodypartResReady);
        resList.Add(res);
    }

    void HandleBodypartResReady(SteinResType resType, int resId)
    {
        bodyPartCount--;
        if (bodyPartCount == 0)
        {
            InvokeResUpdateEvt(BattleResNode.BodyPart, bodyPartCount, _bodyPartCount);
        }
        TrySetupCombat();
    }

    /// <summary>
    /// All four conditions must hold before heroResReady is set; SetupCombat and TryStartCombat run
    /// on every callback but do nothing until their flags allow.
    /// </summary>
    void TrySetupCombat()
    {
        if (bipResCount == 0 && bodyPartCount == 0 && effectResCount == 0 && soundResReady)
        {
            heroResReady = true;
        }
        SetupCombat();
        TryStartCombat();
    }

    /// <summary>
    /// Runs its body once both hero and scene readiness are set, in whichever order they arrive:
    /// starts the combat, applies property bonuses, resets live data, fades to the scene music and
    /// switches the game to the battle state.
    /// </summary>
    void TryStartCombat()
    {
        if (heroResReady && sceneResReady)
        {
            StartCombat();

            GameBattleManager.GetInstance().UpdatePropertyAddtion();
            curCombat.ResetLiveData();
            SimpleBgmManager.GetInstance().CrossFade( battleSceneBgmId );
            
            SteinGameCore.GetInstance().GameMainStateMachine.ChangeState(typeof(SGameStateBattle));
        }
    }

    /// <summary>
    /// Gives a three-second pause after the last combat before completion is signalled.
    /// </summary>
    void BeginBattleEndWait()
    {
        BattleCompleteWaitTimer.OnSteinTimerEvent += HandleOnSteinTimerEvent;
        BattleCompleteWaitTimer.StartTimer(3f);
    }

    /// <summary>
    /// Unsubscribes on the first TimeUp so completion fires once per wait, then raises
    /// BattleCompleteEvent and tries to open the result UI.
    /// </summary>
    void HandleOnSteinTimerEvent(SteinTimerEvent eventType, float[] paramArray)
    {
        switch (eventType)
        {
            case SteinTimerEvent.TimeUp:
                BattleCompleteWaitTimer.OnSteinTimerEvent -= HandleOnSteinTimerEvent;
                isBattleComplete = true;
                if (BattleCompleteEvent != null) BattleCompleteEvent();
                OnBattleComplete();
                break;
        }
    }

    /// <summary>
    /// Opens the result UI only when both the result object and the end-wait timer report
    /// completion; it is tried from the timer and from each server result handler and opens on a
    /// try where both flags are set. Mode 0 of the result UI is shown for a win, 1 for a loss.
    /// </summary>
    public virtual void OnBattleComplete()
    {
        if (battleResult.isBattleComplete && isBattleComplete)
        {
            ASteinUIBase battleUI = SteinModuleManager.GetInstance().GetOpeningUI(SteinModuleId.Fight, 1);
            if (battleUI != null) SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.Fight, FightModule.FightCustomCommandId.ResumeBattle));
            //open battle result UI
            GameBattleManager.GetInstance().isInBattleResultUI = true;
            if (isWin)
                SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.CombatResult, 0));
            else
                SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.CombatResult, 1));
        }
    }

    void HandleBattleResult(MessageBase message)
    {
		GameChapterManager.GetInstance().HandleBattleResult(message);

        OnBattleComplete();
    }

    /// <summary>
    /// Fields are read in wire order: a status byte, map entity id and visit type, then on status 1
    /// the reward string, or on status 0 an error code. Status 1 closes the team and chapter UIs,
    /// fills goods and drop lists from the same reward string and starts the battle; any other
    /// status is only logged.
    /// </summary>
    void HandleBattleStartMessage(MessageBase message)
    {
        byte failType = message.readByte();
        int mapEntityId = message.readInt();//thePlotId
        byte visitType = message.readByte();

        Debug.Log("BATTLE_START_MESSAGE["+failType+"]["+mapEntityId+"]");
        if (failType == 1)
        {
            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Close, SteinModuleId.Team));
            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Close, SteinModuleId.Chapter, 1));
            string reward = message.readUTF();
            battleResult.InitGoodsList(reward);
            battleResult.InitDropList(reward);
            StartBattle();
        }
        else if (failType == 0)
        {
            int failCode = message.readInt();
            Debug.LogError("BATTLE_START_MESSAGE Error [" + failCode + "]");
        }
    }

	void HandlePvpBattleResultMsg (MessageBase message)
	{
		ArenaDataManager.GetInstance().ArenaBattleCertificationResultMsg(message);
        OnBattleComplete();
    }

	void HandleExpeditionBattleResultMsg (MessageBase message)
	{
		ExpeditionDataManager.GetInstance().ExpeditionBattleResult(message);
        OnBattleComplete();
    }
}
