/*
 * Drives the battle HUD: the countdown, coin and chest counters, the wave label, the hero list,
 * the auto-fight toggle and the next-combat button, plus the loot chests that enemies drop. OnOpen
 * loads the drop prefabs, assigns soul-stone drops to defender heroes, starts a 90-second
 * countdown, subscribes to the current battle's events and sets up the widgets for the battle
 * type. Enemy deaths add coins and, in NormalPVE, spawn chests. A tapped or collected chest
 * becomes an item that flies to the chest icon and raises the counter. When a combat is won, the
 * next wave starts from the button or, with auto battle on, after 1.1 s: living challengers march
 * forward and, once all arrive, the battle starts its next combat. OnClose undoes the
 * subscriptions and releases the drop state, so every open must be paired with a close.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FightUI:AStein2DUIBase
{
    /// <summary>
    /// Set to 1 in OnOpen and incremented once per wave change in HandleOnMoveEvent; the stored
    /// field is capped at 3 and the label shows it over 3.
    /// </summary>
    public    int currentBattleIndex
    {
        get
        {
            return this._currentBattleIndex;
        }
        set
        {
            this._currentBattleIndex = ((value > 3) ? 3 : value);
            this.battleIndexLabel.text = value + "/3";
        }
    }

    /// <summary>
    /// Cast with as, so this is null if the base module is not a FightModule; used for OpenUI on
    /// pause and for the ModuleID given to spawned chests and items.
    /// </summary>
    private FightModule Module
    {
        get
        {
            return this._module as FightModule;
        }
    }

    public override SteinUILayer ownerLayer
    {
        get
        {
            return SteinUILayer.Main;
        }
    }

    public override float Thickness
    {
        get
        {
            return 10f;
        }
    }

    protected override int OpenSound
    {
        get
        {
            return -1;
        }
    }

    protected override int CloseSound
    {
        get
        {
            return -1;
        }
    }

    /// <summary>
    /// Binds widgets by child object name, using the same strings as ComponentName; nextCombatBtn
    /// is also assigned in OnAutoWidgetAssebled, so whichever of the two runs last sets it.
    /// </summary>
    protected override void ManualAssembleUI()
    {
        this.BaoxiangNum = base.GetGameObjectInChildren("Label_baoxiang", null).GetComponent<UILabel>();
        this.JinBiNum = base.GetGameObjectInChildren("Label_jinbi", null).GetComponent<UILabel>();
        this.TimeNum = base.GetGameObjectInChildren("Label_time", null).GetComponent<UILabel>();
        this.battleIndexLabel = base.GetGameObjectInChildren("lab_sceneCount", null).GetComponent<UILabel>();
        this.PlayerListGo = base.GetGameObjectInChildren("playerList", null);
        this.nextCombatBtn = base.GetGameObjectInChildren("next_combat_btn", null).GetComponent<UIButton>();
        this._autoFight = base.GetGameObjectInChildren("btn_auto", null).GetComponent<UIToggle>();
        this.coinNode = base.GetGameObjectInChildren("lab_jinbi", null);
        this.dropNode = base.GetGameObjectInChildren("lab_baoxiang", null);
        this._chestSprite = base.GetGameObjectInChildren("sprite_baoxiang", null).GetComponent<UISprite>();
    }

    /// <summary>
    /// pauseBtn is assigned only here, so SetAutoFightFlag depends on a button widget named
    /// btn_pause having been assembled before the HUD opens.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Container:
            {
                SUIContainerWidget sUIContainerWidget = widget as SUIContainerWidget;
                this._playerContainer = sUIContainerWidget.container;
                // The comparer orders hero items by teamSortIndex, highest first.
                this._playerContainer.defaultComparer = (new FightUI.FightHeroComparer());
                // HandleOnItemEvent has an empty body, so item events from the list have no
                // effect.
                this._playerContainer.OnItemEvent += new ASUIItemBase.ItemEventDele(this.HandleOnItemEvent);
                break;
            }
            case DynamicUIControlData.WidgetType.Button:
            {
                SUIButtonWidget sUIButtonWidget = widget as SUIButtonWidget;
                string name = sUIButtonWidget.button.name;
                if (name == "next_combat_btn")
                {
                    this.nextCombatBtn = sUIButtonWidget.button;
                }
                else if (name == "btn_pause")
                {
                    this.pauseBtn = sUIButtonWidget.button;
                }
                break;
            }
        }
    }

    private void HandleOnItemEvent(int eventOp, ASUIItemBase item)
    {
    }

    /// <summary>
    /// Needs _playerContainer and nextCombatBtn to be bound already; the button's resting local
    /// position is saved so PlayNextCombatAnim can tween back to it.
    /// </summary>
    protected override void InitUI()
    {
        this._playerContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<Fight_PlayerItem>(base.LoadGameObject("player_item")));
        this.nextCombatPos = this.nextCombatBtn.transform.localPosition;
        GameObject gameObjectInChildren = base.GetGameObjectInChildren("btn_pause", null);
    }

    /// <summary>
    /// Drop resources and drop data are prepared first, because chest drops read them as soon as
    /// enemies die; the next-combat button stays hidden until a combat is won.
    /// </summary>
    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        this.LoadDropItemRes();
        this.SetupDropData();
        NGUITools.SetActive(this.nextCombatBtn.gameObject, false);
        // The countdown timer is created once and reused on later opens.
        if (this.timer == null)
        {
            this.timer = new SteinTimer();
        }
        // Added on every open and removed in OnClose; without a matching close, each tick would
        // reach this handler twice.
        this.timer.OnSteinTimerEvent += new TimerEvent(this.HandleOnSteinTimerEvent);
        this.ResetTimer();
        this.RefreshData();
        this.RefreshPlayers();
        this.currentBattleIndex = 1;
        // OnClose unsubscribes from CurBattle as it is at close time, so CurBattle must still be
        // the same battle object then.
        GameBattleManager.GetInstance().CurBattle.battleStateChange += new BattleStateChangeDele(this.HandlebattleStateChange);
        GameBattleManager.GetInstance().CurBattle.OnCombatStart += new SteinSimpleDele(this.HandleOnCombatStart);
        this.SetAutoFightFlag();
        // Clears the guide's next-fight arrow flag; with isShow false and no click, no guide event
        // is sent.
        this.SetNextFightState(false, true, false);
    }

    /// <summary>
    /// Each new combat brings new characters, so RefreshPlayers re-hooks their events and refills
    /// the hero list; guide id 13 is re-notified only while auto play is active in the guide.
    /// </summary>
    private void HandleOnCombatStart()
    {
        if (GuideSystem.GetInstance().IsOpenGuide(13) && GuideSystem.GetInstance().IsActive_Auto)
        {
            GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.IsAutoFightInPlot, new UIGuideEventData(this, SteinModuleId.Fight, 0));
        }
        this.RefreshPlayers();
    }

    /// <summary>
    /// Sets up the toggle and HUD parts for the battle type. NormalPVP turns the manager's auto
    /// battle on and locks the toggle unchecked. Expedition and NormalPVE start with auto battle
    /// off and the toggle checked. NormalPVE also shows pause, coins, chests and wave index, and
    /// shows the toggle only if the battle allows auto fight. Guide hides and disables all of
    /// these. Any other type only re-enables the toggle.
    /// </summary>
    private void SetAutoFightFlag()
    {
        // Re-enables the toggle first, because the PVP and Guide branches may have disabled it on
        // an earlier open.
        this._autoFight.enabled = (true);
        BattleType battleType = GameBattleManager.GetInstance().CurBattle.battleType;
        if (battleType == BattleType.NormalPVP)
        {
            GameBattleManager.GetInstance().autoBattle = true;
            this._autoFight.value = false;
            this._autoFight.enabled = (false);
            NGUITools.SetActive(this.pauseBtn.gameObject, false);
            NGUITools.SetActive(this.coinNode, false);
            NGUITools.SetActive(this.dropNode, false);
            NGUITools.SetActive(this.battleIndexLabel.gameObject, false);
            NGUITools.SetActive(this._autoFight.gameObject, true);
            this.SetAutoState(this._autoFight.value, false);
        }
        else
        {
            if (battleType == BattleType.Expedition)
            {
                GameBattleManager.GetInstance().autoBattle = false;
                this._autoFight.value = true;
                NGUITools.SetActive(this.pauseBtn.gameObject, false);
                NGUITools.SetActive(this.coinNode, false);
                NGUITools.SetActive(this.dropNode, false);
                NGUITools.SetActive(this.battleIndexLabel.gameObject, false);
                NGUITools.SetActive(this._autoFight.gameObject, true);
                this.SetAutoState(this._autoFight.value, false);
                return;
            }
            if (battleType == BattleType.NormalPVE)
            {
                GameBattleManager.GetInstance().autoBattle = false;
                this._autoFight.value = true;
                NGUITools.SetActive(this.pauseBtn.gameObject, true);
                NGUITools.SetActive(this.coinNode, true);
                NGUITools.SetActive(this.dropNode, true);
                NGUITools.SetActive(this.battleIndexLabel.gameObject, true);
                // Relies on a NormalPVE battle being a PVEBattle instance.
                PVEBattle pVEBattle = GameBattleManager.GetInstance().CurBattle as PVEBattle;
                if (pVEBattle.canAutoFight)
                {
                    NGUITools.SetActive(this._autoFight.gameObject, true);
                }
                else
                {
                    NGUITools.SetActive(this._autoFight.gameObject, false);
                }
                // The guide's auto state follows canAutoFight rather than the toggle value.
                this.SetAutoState(pVEBattle.canAutoFight, false);
                return;
            }
            if (battleType != BattleType.Guide)
            {
                return;
            }
            GameBattleManager.GetInstance().autoBattle = false;
            this._autoFight.value = false;
            this._autoFight.enabled = (false);
            NGUITools.SetActive(this.pauseBtn.gameObject, false);
            NGUITools.SetActive(this.coinNode, false);
            NGUITools.SetActive(this.dropNode, false);
            NGUITools.SetActive(this.battleIndexLabel.gameObject, false);
            NGUITools.SetActive(this._autoFight.gameObject, false);
            this.SetAutoState(this._autoFight.value, false);
        }
    }

    /// <summary>
    /// Flips the countdown's pause state on every state change, whatever the state. On a battle
    /// win, chests are collected after a one-second wait. On a loss, they are destroyed with no
    /// reward animation. On a challenger win, the next-combat button slides in and the guide arrow
    /// is shown. A challenger or defender win also sets triggerNextCombatFlag, which OnUpdate
    /// consumes when auto battle is on.
    /// </summary>
    private void HandlebattleStateChange(BattleState state)
    {
        this.timer.TogglePause();
        switch (state)
        {
            case BattleState.BattleWin:
                // This handler is added on each BattleWin and removed in
                // HandleOnCollectTimerEvent, so only one subscription exists at a time.
                this.collectWaitTimer.OnSteinTimerEvent += new TimerEvent(this.HandleOnCollectTimerEvent);
                this.collectWaitTimer.StartTimer(1f, 0f);
                break;
            case BattleState.BattleLost:
                this.DestroyAllChest();
                break;
            case BattleState.ChallengerWin:
                NGUITools.SetActive(this.nextCombatBtn.gameObject, true);
                this.PlayNextCombatAnim();
                this.SetNextFightState(true, true, false);
                break;
            case BattleState.DefenderWin:
                break;
        }
        this.ClearPlayerEffect();
        if (state == BattleState.ChallengerWin || state == BattleState.DefenderWin)
        {
            this.triggerNextCombatFlag = true;
        }
    }

    private void HandleOnCollectTimerEvent(SteinTimerEvent eventType, float[] paramArray)
    {
        if (eventType == SteinTimerEvent.TimeUp)
        {
                // Unsubscribes before collecting, so a later BattleWin adds exactly one handler
                // again.
                this.collectWaitTimer.OnSteinTimerEvent -= new TimerEvent(this.HandleOnCollectTimerEvent);
                this.CollectAllChest();
        }
    }

    /// <summary>
    /// autoBattle is checked when the wait ends, so turning auto off during the 1.1 s delay cancels
    /// the advance.
    /// </summary>
    private void HandleOnAutoFightTimerEvent(SteinTimerEvent eventType, float[] paramArray)
    {
        if (eventType == SteinTimerEvent.TimeUp && GameBattleManager.GetInstance().autoBattle)
        {
            this.OnNextCombat();
        }
    }

    /// <summary>
    /// Stops the auto-advance and collect-wait timers and clears the trigger flag, so a reopened
    /// HUD does not advance a wave left over from the last session.
    /// </summary>
    public override void OnClose(object param)
    {
        base.OnClose(param);
        GameBattleManager.GetInstance().CurBattle.battleStateChange -= new BattleStateChangeDele(this.HandlebattleStateChange);
        GameBattleManager.GetInstance().CurBattle.OnCombatStart -= new SteinSimpleDele(this.HandleOnCombatStart);
        this.timer.OnSteinTimerEvent -= new TimerEvent(this.HandleOnSteinTimerEvent);
        this._playerContainer.Clear();
        this.ReleaseDropItemRes();
        this.ReleaseDropData();
        if (this._autoFightTimer != null)
        {
            this._autoFightTimer.StopTimer();
        }
        if (this.collectWaitTimer != null)
        {
            this.collectWaitTimer.StopTimer();
        }
        this.triggerNextCombatFlag = false;
    }

    /// <summary>
    /// Each interval event refreshes the label and reports elapsed whole seconds as 90 minus the
    /// ceiling of the time left; for example, 75.4 s left gives 90 - 76 = 14. Time up shows 00:00,
    /// resets the challenger team and declares the battle lost.
    /// </summary>
    private void HandleOnSteinTimerEvent(SteinTimerEvent eventType, float[] paramArray)
    {
        switch (eventType)
        {
            case SteinTimerEvent.TimeInterval:
                this.TimeNum.text = StringUtils.GetTimeStr(this.timer.leftTime, false, false, true, true);
                GameBattleManager.GetInstance().InvokeBattleGuideEvt(BattleGuideEvtType.TimeUpdate, 90 - Mathf.CeilToInt(this.timer.leftTime));
                return;
            case SteinTimerEvent.TimeUp:
                this.TimeNum.text = "00:00";
                GameBattleManager.GetInstance().curCombat.ResetCharacter(GameBattleManager.GetInstance().curCombat.challengerTeam);
                GameBattleManager.GetInstance().CurBattle.OnBattleLost();
                break;
            default:
                return;
        }
    }

    /// <summary>
    /// Every list item is cast to Fight_PlayerItem; after the effects are cleared, the ultra guide
    /// is recomputed because item states may have changed.
    /// </summary>
    private void ClearPlayerEffect()
    {
        for (int i = 0; i < this._playerContainer.Count; i++)
        {
            Fight_PlayerItem fight_PlayerItem = this._playerContainer.GetItem(i) as Fight_PlayerItem;
            fight_PlayerItem.ClearEffect();
        }
        this.RefreshGuideData_CanCastUltra();
    }

    /// <summary>
    /// Consumes triggerNextCombatFlag only while auto battle is on; if auto is off, the flag stays
    /// set, so switching auto on later still schedules the advance.
    /// </summary>
    protected override void OnUpdate()
    {
        base.OnUpdate();
        if (!GameBattleManager.GetInstance().autoBattle)
        {
            return;
        }
        if (!this.triggerNextCombatFlag)
        {
            return;
        }
        this.triggerNextCombatFlag = false;
        // The auto-advance timer is created lazily and its handler subscribed once; StartTimer
        // restarts the 1.1 s wait (autoFightTime) on each trigger.
        if (this._autoFightTimer == null)
        {
            this._autoFightTimer = new SteinTimer();
            this._autoFightTimer.OnSteinTimerEvent += new TimerEvent(this.HandleOnAutoFightTimerEvent);
        }
        this._autoFightTimer.StartTimer(1.1f, 0f);
    }

    /// <summary>
    /// Flips the countdown pause like HandlebattleStateChange; a challenger win reveals the button
    /// and guide arrow but does not play the slide animation.
    /// </summary>
    public void HandleCombatResultEvent(CombatResult result)
    {
        this.timer.TogglePause();
        if (result == CombatResult.ChallengerWin)
        {
            NGUITools.SetActive(this.nextCombatBtn.gameObject, true);
            this.SetNextFightState(true, true, false);
        }
    }

    public void TogglePauseTimer()
    {
        this.timer.TogglePause();
    }

    /// <summary>
    /// The chest label is reset to 0 here, while collectedChestCount itself is reset in
    /// ReleaseDropData on close.
    /// </summary>
    public void RefreshData()
    {
        ABattleResult battleResult = GameBattleManager.GetInstance().CurBattle.battleResult;
        this.JinBiNum.text = battleResult.coin.ToString();
        this.BaoxiangNum.text = "0";
    }

    /// <summary>
    /// Restarts the 90-second countdown (MaxTime) and writes the full time to the label at once.
    /// </summary>
    public void ResetTimer()
    {
        this.timer.StartTimer(90f, 1f);
        this.TimeNum.text = StringUtils.GetTimeStr(90f, false, false, true, true);
    }

    /// <summary>
    /// Uses a remove-then-add pattern so each character model keeps exactly one subscription, even
    /// though this runs on open and at every combat start. Defender deaths add coins; in NormalPVE,
    /// character death also drops chests. The list is filled from the battle's challengers, whose
    /// model events drive the ultra guide.
    /// </summary>
    private void RefreshPlayers()
    {
        RtsTeam defenderTeam = GameBattleManager.GetInstance().curCombat.defenderTeam;
        foreach (ASteinCharacterBase current in defenderTeam.units)
        {
            current.characterModel.OnSteinCharacterModelEvent -= new SteinCharacterModelEventDele(this.HandleOnSteinCharacterModelEvent);
            current.characterModel.OnSteinCharacterModelEvent += new SteinCharacterModelEventDele(this.HandleOnSteinCharacterModelEvent);
            if (GameBattleManager.GetInstance().CurBattle.battleType == BattleType.NormalPVE)
            {
                current.characterModel.character.CharacterEvent -= new SteinCharacterEventDele(this.HandleCharacterEvent);
                current.characterModel.character.CharacterEvent += new SteinCharacterEventDele(this.HandleCharacterEvent);
            }
        }
        this._playerContainer.SetContents(GameBattleManager.GetInstance().CurBattle.GetChallenger.ToArray(), -1);
        RtsTeam challengerTeam = GameBattleManager.GetInstance().curCombat.challengerTeam;
        foreach (ASteinCharacterBase current2 in challengerTeam.units)
        {
            current2.characterModel.OnSteinCharacterModelEvent -= new SteinCharacterModelEventDele(this.HandleOnSteinCharacterModelEvent_Challenger);
            current2.characterModel.OnSteinCharacterModelEvent += new SteinCharacterModelEventDele(this.HandleOnSteinCharacterModelEvent_Challenger);
        }
        this.RefreshGuideData_CanCastUltra();
    }

    /// <summary>
    /// Only CharacterDeath is handled; it spawns the chests assigned to that character.
    /// </summary>
    private void HandleCharacterEvent(SteinCharacterEventType eventType, ASteinCharacterBase character)
    {
        SteinCharacterEventType eventType2 = eventType;
        if (eventType2 == SteinCharacterEventType.CharacterDeath)
        {
            this.DropChest(character);
            return;
        }
    }

    /// <summary>
    /// Only Death matters. The hero's coins are added to the battle result, and the label grows to
    /// 1.1 over 0.2 s.
    /// </summary>
    private void HandleOnSteinCharacterModelEvent(SteinCharacterModelEventType eventType, GameHero model, object param = null)
    {
        SteinCharacterModelEventType modelEventType = eventType;
        if (modelEventType != SteinCharacterModelEventType.Death)
        {
            return;
        }
        ABattleResult battleResult = GameBattleManager.GetInstance().CurBattle.battleResult;
        battleResult.AddRewardCoin(model.coins);
        this.JinBiNum.text = battleResult.coin.ToString();
        TweenScale tweenScale = TweenScale.Begin(this.JinBiNum.gameObject, 0.2f, new Vector3(1.1f, 1.1f, 1.1f));
        // Registered as one-shot, so OnScaleFinished runs once per pulse and scales the label back
        // to 1.
        EventDelegate.Add(tweenScale.onFinished, new EventDelegate.Callback(this.OnScaleFinished), true);
    }

    /// <summary>
    /// Energy updates refresh the guide only while energy is below MaxEnergy; Death and
    /// CanCastUltra always refresh it.
    /// </summary>
    private void HandleOnSteinCharacterModelEvent_Challenger(SteinCharacterModelEventType eventType, GameHero model, object param = null)
    {
        switch (eventType)
        {
            case SteinCharacterModelEventType.EnergyUpdate:
                if (model.Energy != model.MaxEnergy)
                {
                    this.RefreshGuideData_CanCastUltra();
                }
                break;
            case SteinCharacterModelEventType.Death:
            case SteinCharacterModelEventType.CanCastUltra:
                this.RefreshGuideData_CanCastUltra();
                break;
        }
    }

    private void OnScaleFinished()
    {
        TweenScale.Begin(this.JinBiNum.gameObject, 0.2f, Vector3.one);
    }

    /// <summary>
    /// Opens another UI of FightModule through Module.
    /// </summary>
    public void OnPause()
    {
        this.Module.OpenUI(1, null);
    }

    /// <summary>
    /// In NormalPVP, a click is rejected: the toggle goes back to unchecked and text 31006 shows
    /// for 2 s. Otherwise, the manager's auto flag is flipped regardless of the toggle value, and
    /// the toggle value is passed to the guide with a click event.
    /// </summary>
    public void OnAuto()
    {
        BattleType battleType = GameBattleManager.GetInstance().CurBattle.battleType;
        if (battleType == BattleType.NormalPVP)
        {
            this._autoFight.value = false;
            string @string = ManualLangCommon.GetString(31006);
            AlertHelper.ShowTextAlert(@string, 2f);
            return;
        }
        GameBattleManager.GetInstance().autoBattle = !GameBattleManager.GetInstance().autoBattle;
        this.SetAutoState(this._autoFight.value, true);
    }

    /// <summary>
    /// Does nothing if the combat's havaRecoveryHpMpWhenCombatComplete flag is set. Otherwise, it
    /// hides the button, tells the guide it was clicked and collects the remaining chests. It then
    /// clears the trigger flag so OnUpdate does not schedule a second advance, marches the team,
    /// and resets HP and MP.
    /// </summary>
    public void OnNextCombat()
    {
        if (GameBattleManager.GetInstance().curCombat.havaRecoveryHpMpWhenCombatComplete)
        {
            return;
        }
        NGUITools.SetActive(this.nextCombatBtn.gameObject, false);
        this.SetNextFightState(false, true, true);
        this.CollectAllChest();
        this.triggerNextCombatFlag = false;
        this.MoveToNextCombat();
        GameBattleManager.GetInstance().curCombat.ResetCharacterHpAndMp();
        if (!(GameBattleManager.GetInstance().CurBattle is PVEBattle))
        {
            return;
        }
        PVEBattle pVEBattle = GameBattleManager.GetInstance().CurBattle as PVEBattle;
        // combatIndex is read here, before the marching team arrives and HandleOnMoveEvent calls
        // StartNextCombat, so index 0 marks continuing from the first wave of plot 1 or 2 in
        // chapter 1.
        if (pVEBattle.BattlePlot.chapterId == 1 && pVEBattle.BattlePlot.plotId == 1 && GameBattleManager.GetInstance().combatIndex == 0)
        {
            UserFootprintHelper.SetFootprint(UserFootprintType.FirstPressPlot1Wave1Continue);
        }
        if (pVEBattle.BattlePlot.chapterId == 1 && pVEBattle.BattlePlot.plotId == 1 && GameBattleManager.GetInstance().combatIndex == 1)
        {
            UserFootprintHelper.SetFootprint(UserFootprintType.FirstPressPlot1Wave2Continue);
        }
        if (pVEBattle.BattlePlot.chapterId == 1 && pVEBattle.BattlePlot.plotId == 2 && GameBattleManager.GetInstance().combatIndex == 0)
        {
            UserFootprintHelper.SetFootprint(UserFootprintType.FirstPressPlot2Wave1Continue);
        }
        if (pVEBattle.BattlePlot.chapterId == 1 && pVEBattle.BattlePlot.plotId == 2 && GameBattleManager.GetInstance().combatIndex == 1)
        {
            UserFootprintHelper.SetFootprint(UserFootprintType.FirstPressPlot2Wave2Continue);
        }
    }

    /// <summary>
    /// Places the button 30 units left of its rest position and ping-pongs it between there and the
    /// rest position every 0.4 s.
    /// </summary>
    private void PlayNextCombatAnim()
    {
        Vector3 localPosition = this.nextCombatPos - new Vector3(30f, 0f, 0f);
        this.nextCombatBtn.transform.localPosition = localPosition;
        this.nextCombatAnim = TweenPosition.Begin(this.nextCombatBtn.gameObject, 0.4f, this.nextCombatPos);
        this.nextCombatAnim.style = UITweener.Style.PingPong;
    }

    /// <summary>
    /// The team heads for the first defender-front slot, or the zone center if there is none. Only
    /// living challengers are counted and subscribed, so the next combat starts when the last of
    /// them arrives. With no living challengers, the count stays 0 and nothing here starts it.
    /// </summary>
    private void MoveToNextCombat()
    {
        SteinCombatZoneData combatZone = GameBattleManager.GetInstance().curCombat.combatZone;
        Vector3 zero = Vector3.zero;
        if (combatZone.defenderFront.Count > 0)
        {
            zero = combatZone.defenderFront[0].positon;
        }
        else
        {
            zero = combatZone.center;
        }
        this._moveToNextCount = 0;
        foreach (ASteinCharacterBase current in GameBattleManager.GetInstance().curCombat.challengerTeam.units)
        {
            if (!current.characterModel.IsDead)
            {
                this._moveToNextCount++;
                current.characterView.moveController.OnMoveEvent += new OnSteinMoveEvent(this.HandleOnMoveEvent);
            }
        }
        // Tap depth ordering restarts for each wave.
        this.chestTapedInCurCombat = 0;
        GameBattleManager.GetInstance().curCombat.challengerTeam.MoveTo(zero);
    }

    /// <summary>
    /// Each arrival hides that unit's model and lowers the count; for example, with 3 marching
    /// units, the third arrival reaches 0. The handler is then removed from every unit, the next
    /// combat starts, the countdown restarts and the wave index advances.
    /// </summary>
    private void HandleOnMoveEvent(SteinMoveEventType eventType, ASteinCharacterBase owner)
    {
        if (eventType == SteinMoveEventType.ReachDest)
        {
            this._moveToNextCount--;
            owner.characterView.ShowModel(false);
            if (this._moveToNextCount <= 0)
            {
                foreach (ASteinCharacterBase current in GameBattleManager.GetInstance().curCombat.challengerTeam.units)
                {
                    current.characterView.moveController.OnMoveEvent -= new OnSteinMoveEvent(this.HandleOnMoveEvent);
                }
                UnityEngine.Debug.Log("start next combat");
                GameBattleManager.GetInstance().CurBattle.StartNextCombat();
                this.ResetTimer();
                this.currentBattleIndex++;
            }
        }
    }

    protected void LoadDropItemRes()
    {
        // Both prefabs are loaded on every open; ReleaseDropItemRes only drops the references.
        this.chestPrefab = SteinGeneralUtils.EnsureComponent<FightDropChest>(base.LoadGameObject("battle_drop_chest"));
        this.dropItemPrefab = SteinGeneralUtils.EnsureComponent<FightDropItem>(base.LoadGameObject("battle_drop_item"));
    }

    protected void ReleaseDropItemRes()
    {
        this.chestPrefab = null;
        this.dropItemPrefab = null;
    }

    /// <summary>
    /// Spawns one chest per drop entry, passing a running index from 0 so StartDrop can tell the
    /// chests apart.
    /// </summary>
    protected void DropChest(ASteinCharacterBase dropHero)
    {
        if (this._dropMap == null)
        {
            return;
        }
        List<ItemCell> currentDropList = this.GetCurrentDropList(dropHero.characterModel);
        int num = 0;
        foreach (ItemCell current in currentDropList)
        {
            this.CreateChest(dropHero, current, num);
            num++;
        }
    }

    /// <summary>
    /// Every remaining chest becomes a flying item before it is destroyed; the list is cleared
    /// after the loop because changing it during foreach would throw.
    /// </summary>
    protected void CollectAllChest()
    {
        foreach (FightDropChest current in this.chestList)
        {
            this.CreateItem(current);
            UnityEngine.Object.Destroy(current.gameObject);
        }
        this.chestList.Clear();
    }

    protected void DestroyAllChest()
    {
        foreach (FightDropChest current in this.chestList)
        {
            UnityEngine.Object.Destroy(current.gameObject);
        }
        this.chestList.Clear();
    }

    /// <summary>
    /// The chest is parented to the HUD, registered in chestList and subscribed for taps. It drops
    /// from the hero's position projected into UI space toward that point plus (1, 0, 1).
    /// </summary>
    protected void CreateChest(ASteinCharacterBase dropHero, ItemCell drop, int dropIndex)
    {
        FightDropChest component = (UnityEngine.Object.Instantiate(this.chestPrefab.gameObject) as GameObject).GetComponent<FightDropChest>();
        component.transform.parent = base.transform;
        component.transform.localScale = Vector3.one;
        component.SetModule(this.Module.ModuleID);
        component.OnCreate();
        component.SetContent(drop);
        component.OnTaped += new FightDropChestDele(this.HandleOnTaped);
        this.chestList.Add(component);
        component.StartDrop(this.WorldToUI(dropHero.GetTransform.position), this.WorldToUI(dropHero.GetTransform.position) + new Vector3(1f, 0f, 1f), dropIndex);
    }

    /// <summary>
    /// Projects through the scene's main camera to screen space and back through the UI camera; z
    /// is zeroed to keep the result on the UI plane.
    /// </summary>
    public Vector3 WorldToUI(Vector3 point)
    {
        Vector3 position = SteinSceneCamManager.GetInstance().mainCamera._camera.WorldToScreenPoint(point);
        Vector3 result = SteinGUIManager.GetInstance().front2DDisplayer.UICamera.ScreenToWorldPoint(position);
        result.z = 0f;
        return result;
    }

    /// <summary>
    /// Removing the chest from chestList keeps CollectAllChest and DestroyAllChest from handling it
    /// again.
    /// </summary>
    private void HandleOnTaped(FightDropChest chest)
    {
        this.CreateItem(chest);
        this.chestList.Remove(chest);
        UnityEngine.Object.Destroy(chest.gameObject);
    }

    /// <summary>
    /// The per-wave tap count sets draw depth: the first item gets depth index 0 and the second 1,
    /// so later items layer above earlier ones. Each item flies toward the chest icon.
    /// </summary>
    protected void CreateItem(FightDropChest lootChest)
    {
        this.chestTapedInCurCombat++;
        FightDropItem component = (UnityEngine.Object.Instantiate(this.dropItemPrefab.gameObject) as GameObject).GetComponent<FightDropItem>();
        component.transform.parent = base.transform;
        component.transform.localScale = Vector3.one;
        component.transform.localPosition = lootChest.transform.localPosition;
        component.SetModule(this.Module.ModuleID);
        component.OnCreate();
        component.ResetDepth(this.chestTapedInCurCombat - 1);
        component.SetContent(lootChest.Item);
        component.OnDropItemMoveComplete += new FightDropItemDele(this.HandleOnDropItemMoveComplete);
        component.StartMove(this._chestSprite.transform);
    }

    /// <summary>
    /// The counter rises when an item finishes its flight, not when its chest is spawned or tapped.
    /// </summary>
    private void HandleOnDropItemMoveComplete(FightDropItem item)
    {
        this.collectedChestCount++;
        this.BaoxiangNum.text = this.collectedChestCount.ToString();
        TweenScale.Begin(this.BaoxiangNum.gameObject, 0.2f, new Vector3(1.1f, 1.1f, 1.1f));
        UnityEngine.Object.Destroy(item.gameObject);
    }

    /// <summary>
    /// Runs only for a PVEBattle. Every defender hero of every wave gets an empty drop list; adding
    /// the same GameHero instance twice would make Dictionary.Add throw. Each type 3 goods entry is
    /// read as SoulStoneData and given to the first mapped hero whose heroId matches. Entries with
    /// no match are dropped silently.
    /// </summary>
    protected void SetupDropData()
    {
        PVEBattle pVEBattle = null;
        if (GameBattleManager.GetInstance().CurBattle is PVEBattle)
        {
            pVEBattle = (GameBattleManager.GetInstance().CurBattle as PVEBattle);
        }
        else
        {
            return;
        }
        if (GameBattleManager.GetInstance().CurBattle is PVEBattle)
        {
            for (int i = 0; i < pVEBattle.BattlePlot.monsterIdArray.Length; i++)
            {
                GameCombatTeam defenderTeam = pVEBattle.GetDefenderTeam(i);
                foreach (GameHero current in defenderTeam)
                {
                    this._dropMap.Add(current, new List<ItemCell>());
                }
            }
        }
        foreach (ItemCell current2 in GameBattleManager.GetInstance().CurBattle.battleResult.GoodsList)
        {
            if (current2.Data.type == 3)
            {
                foreach (GameHero current3 in this._dropMap.Keys)
                {
                    if (current3.heroId == (current2.Data as SoulStoneData).heroId)
                    {
                        // The DropList cursor advances once per matched soul stone, so GetNextDrop
                        // later starts that many entries in.
                        this.dropItemCellIndex++;
                        this._dropMap[current3].Add(current2);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns a copy of the hero's mapped soul stones, plus, for a PVEBattle with DropList entries
    /// left, up to that hero's drop count for the current wave taken through GetNextDrop. The count
    /// is looked up by target.GetHashCode(), and a missing key throws. For example, 1 stone, a drop
    /// count of 2 and a cursor at 4 of 5 entries gives the stone, entry 4 if it is not type 3, and
    /// then stops on null.
    /// </summary>
    public List<ItemCell> GetCurrentDropList(GameHero target)
    {
        List<ItemCell> list = new List<ItemCell>();
        if (this._dropMap.ContainsKey(target))
        {
            list.AddRange(this._dropMap[target]);
        }

        if (this.dropItemCellIndex >= GameBattleManager.GetInstance().CurBattle.battleResult.DropList.Count)
        {
            return list;
        }
        int combatIndex = GameBattleManager.GetInstance().combatIndex;
        PVEBattle pVEBattle = GameBattleManager.GetInstance().CurBattle as PVEBattle;
        if (pVEBattle == null)
        {
            return list;
        }
        GameCombatTeam defenderTeam = pVEBattle.GetDefenderTeam(combatIndex);
        Dictionary<int, int> defenderDropNum = pVEBattle.GetDefenderDropNum(combatIndex);
        int num = defenderDropNum[target.GetHashCode()];
        for (int i = 0; i < num; i++)
        {
            ItemCell nextDrop = this.GetNextDrop();
            if (nextDrop == null)
            {
                break;
            }
            list.Add(nextDrop);
        }

        return list;
    }

    /// <summary>
    /// Destroys chests still on screen and resets all drop counters so the next open starts clean.
    /// </summary>
    protected void ReleaseDropData()
    {
        this.DestroyAllChest();
        this._dropMap.Clear();
        this.dropItemCellIndex = 0;
        this.collectedChestCount = 0;
        this.chestTapedInCurCombat = 0;
    }

    /// <summary>
    /// Post-increments the cursor; type 3 entries are skipped by recursion because soul stones
    /// reach heroes through _dropMap, and null marks the end of the list.
    /// </summary>
    protected ItemCell GetNextDrop()
    {
        if (this.dropItemCellIndex >= GameBattleManager.GetInstance().CurBattle.battleResult.DropList.Count)
        {
            return null;
        }
        ItemCell itemCell = GameBattleManager.GetInstance().CurBattle.battleResult.DropList[this.dropItemCellIndex++];
        if (itemCell.Data.type == 3)
        {
            return this.GetNextDrop();
        }
        return itemCell;
    }

    public override void OnOpenComplete(object param)
    {
        base.OnOpenComplete(param);
        GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.OnUIOpenComplete, new UIGuideEventData(this, SteinModuleId.Fight, 0));
    }

    /// <summary>
    /// Always stores the arrow flag. A click sends a GuideTargetClick for the next-combat button.
    /// Showing without a click closes the current guide step and announces that the next fight is
    /// possible. Hiding without a click sends nothing.
    /// </summary>
    private void SetNextFightState(bool isShow, bool throwEvt = true, bool isClickBtn = false)
    {
        GuideSystem.GetInstance().IsActive_NextFightArrow = isShow;
        if (throwEvt)
        {
            if (isClickBtn)
            {
                GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.GuideTargetClick, new WidgetGuideEventData(this, DynamicUIControlData.WidgetType.Button, "next_combat_btn"));
            }
            else
            {
                if (isShow)
                {
                    GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.OnCloseCurStep, null);
                    GuideSystem.GetInstance().OnCanNextFightInPlot();
                    GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.IsCanNextFightInPlot, new UIGuideEventData(this, SteinModuleId.Fight, 0));
                }
            }
        }
    }

    /// <summary>
    /// Same pattern as SetNextFightState for the auto toggle; a non-click call with isAuto false
    /// only stores the flag.
    /// </summary>
    private void SetAutoState(bool isAuto, bool isClickBtn = true)
    {
        GuideSystem.GetInstance().IsActive_Auto = isAuto;
        if (isClickBtn)
        {
            GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.GuideTargetClick, new WidgetGuideEventData(this, DynamicUIControlData.WidgetType.Button, "btn_auto"));
        }
        else
        {
            if (isAuto)
            {
                GuideSystem.GetInstance().OnCanAutoFightInPlot();
                GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.IsAutoFightInPlot, new UIGuideEventData(this, SteinModuleId.Fight, 0));
            }
        }
    }

    /// <summary>
    /// Keeps the previously guided item while it can still cast, so the guide stays on the same
    /// hero; otherwise, it picks the first capable item in list order. With none, it clears the
    /// guide flag and closes guide 12; with one, it notifies the guide and remembers that item.
    /// </summary>
    private void RefreshGuideData_CanCastUltra()
    {
        Fight_PlayerItem fight_PlayerItem = null;
        if (this._guidePlayerItem != null)
        {
            if (this._guidePlayerItem.IsCanCastUltra)
            {
                fight_PlayerItem = this._guidePlayerItem;
            }
            else
            {
                this._guidePlayerItem = null;
            }
        }
        if (fight_PlayerItem == null)
        {
            int i = 0;
            int count = this._playerContainer.Count;
            while (i < count)
            {
                Fight_PlayerItem item = this._playerContainer.GetItem(i) as Fight_PlayerItem;
                if (item.IsCanCastUltra)
                {
                    fight_PlayerItem = item;
                    break;
                }
                i++;
            }
        }
        bool flag = fight_PlayerItem != null;
        GuideSystem.GetInstance().HaveCanCastULtraplayer = (flag);
        if (!flag)
        {
            GuideSystem.GetInstance().CloseGuide(12);
            return;
        }
        GuideSystem.GetInstance().OnCanCastUltra();
        GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.IsCanCastUltra, new UIGuideEventData(fight_PlayerItem, SteinModuleId.Fight, 0));
        this._guidePlayerItem = fight_PlayerItem;
    }

    private const int Width_PlayerItme = 150;

    private const int Width_PlayerItme_Snp = 10;

    private const sbyte MaxShowNum_Player = 5;

    /// <summary>
    /// Same value as the literal 90 used in ResetTimer and in the elapsed-time calculation.
    /// </summary>
    private const float MaxTime = 90f;

    private const float autoFightTime = 1.1f;

    /// <summary>
    /// Child names matching the strings used in ManualAssembleUI and OnAutoWidgetAssebled.
    /// </summary>
    public class ComponentName
    {
        public const  string TimeLabel         = "Label_time";

        public const string Name_JinBi        = "Label_jinbi";

        public const string Name_BaoXiang     = "Label_baoxiang";

        public const string Name_PlayerList   = "playerList";

        public const string Name_Prefab_PlayerItem = "player_item";

        public const string NextCombatBtn          = "next_combat_btn";

        public const string BattleIndexLabel      = "lab_sceneCount";

        public const string AutoFight             = "btn_auto";

        public const string PauseBtn              = "btn_pause";

        public const string CoinNode              = "lab_jinbi";

        public const string DropNode              = "lab_baoxiang";

        public const string ChestSprite          = "sprite_baoxiang";
    }

    private UILabel BaoxiangNum;

    private UILabel JinBiNum;

    private UILabel TimeNum;

    private UILabel battleIndexLabel;

    private UIButton nextCombatBtn;

    private UIButton pauseBtn;

    private GameObject coinNode;

    private GameObject dropNode;

    /// <summary>
    /// Main countdown: paused and resumed by battle state changes and restarted for each wave.
    /// </summary>
    private SteinTimer timer;

    private GameObject PlayerListGo;

    private Fight_PlayerItem[] items;

    private SteinTimer _autoFightTimer;

    private UIToggle _autoFight;

    private UISprite _chestSprite;

    private SUIFactoryContainer _playerContainer;

    private int _currentBattleIndex;

    /// <summary>
    /// Set when a combat ends in a challenger or defender win; cleared by OnUpdate, OnNextCombat
    /// and OnClose.
    /// </summary>
    private bool triggerNextCombatFlag;

    private TweenPosition nextCombatAnim;

    private Vector3 nextCombatPos;

    /// <summary>
    /// Living challengers still marching to the next combat; the next combat starts when this
    /// reaches 0.
    /// </summary>
    private int _moveToNextCount;

    private FightDropChest chestPrefab;

    private FightDropItem dropItemPrefab;

    /// <summary>
    /// Chests on screen that have not been tapped or collected yet.
    /// </summary>
    private List<FightDropChest> chestList = new List<FightDropChest>();

    /// <summary>
    /// Cursor into the battle result's DropList, shared by GetCurrentDropList and GetNextDrop.
    /// </summary>
    private int dropItemCellIndex;

    /// <summary>
    /// Per defender hero soul-stone drops, filled in SetupDropData and cleared on close.
    /// </summary>
    private Dictionary<GameHero, List<ItemCell>> _dropMap = new Dictionary<GameHero, List<ItemCell>>();

    private int collectedChestCount;

    private Fight_PlayerItem _guidePlayerItem;

    /// <summary>
    /// Created with the HUD, so the null check in OnClose always passes in the code here.
    /// </summary>
    protected SteinTimer collectWaitTimer = new SteinTimer();

    /// <summary>
    /// Items created in the current wave; reset in MoveToNextCombat and used for item depth.
    /// </summary>
    private int chestTapedInCurCombat;

    /// <summary>
    /// Null items sort before non-null ones. Others are ordered by teamSortIndex with y compared to
    /// x, so 5 comes before 2.
    /// </summary>
    protected class FightHeroComparer : IComparer<ASUIItemBase>
    {
        public int Compare(ASUIItemBase x, ASUIItemBase y)
        {
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }
                return -1;
            }
            else
            {
                if (y == null)
                {
                    return 1;
                }
                GameHero gameHero = x.GetData() as GameHero;
                GameHero gameHero2 = y.GetData() as GameHero;
                return gameHero2.teamSortIndex.CompareTo(gameHero.teamSortIndex);
            }
        }
    }

    private static Dictionary<string, int> dk;
}
