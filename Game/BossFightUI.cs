/*
 * Runs the boss-fight screen: a 90-second countdown, up to five challenger panels, a boss health
 * bar and label, and item chests that drop from enemies. OnOpen loads the drop prefabs, builds the
 * per-monster drop lists from the battle result, starts the timer and subscribes to battle, combat
 * and character events; OnClose undoes these and resets the drop state. In guide battles an
 * enemy's death spawns chests through DropChest. Tapping a chest, or the one-second wait after a
 * win, turns each chest into an item that flies to the chest icon and raises the collected count.
 * Guide-system flags for auto fight, the next-fight arrow and ultra readiness are kept in step
 * with what the screen shows.
 */
using System.Collections.Generic;

using UnityEngine;

public class BossFightUI : AStein2DUIBase
{
    public class ComponentName
    {
        public const string TimeLabel = "Label_time";
        public const string Name_BaoXiang = "Label_baoxiang";
        public const string Name_Prefab_PlayerItem = "player_item_";
        public const string AutoFight = "btn_auto";
        public const string PauseBtn = "btn_pause";
        public const string ChestSprite = "sprite_baoxiang";
        public const string BossHpLabel = "boss_hp_label";
    }

    // Const
    private const sbyte MaxShowNum_Player = 5;
    /// <summary>
    /// Length of the countdown in seconds. TimeUpdate reports elapsed whole seconds as 90 minus the
    /// rounded-up time left, so 84.3 seconds left gives 5.
    /// </summary>
    private const float MaxTime = 90f;
    /// <summary>
    /// Used only as the uniform scale (1.1) that the box-count label tweens to when an item
    /// arrives.
    /// </summary>
    private const float autoFightTime = 1.1f;

    // gui member
    UILabel _boxNumLabel;
    UILabel _leftTimeLabel;
    UILabel _bossHpLabel;

    UIButton pauseBtn;

    /// <summary>
    /// Created on the first open and then reused; OnOpen adds its handler and OnClose removes it.
    /// </summary>
    private SteinTimer timer;

    private Fight_PlayerItem[] _playerItems;

    private SteinTimer _autoFightTimer;
    private UIToggle _autoFight;
    private UISprite _chestSprite;
    private UIProgressBar_HideFGWhen0 _bossHpBar;

    private FightDropChest chestPrefab;
    private FightDropItem dropItemPrefab;

    /// <summary>
    /// Chests that are spawned but not yet collected. A tap removes one; CollectAllChest and
    /// DestroyAllChest empty the list.
    /// </summary>
    private List<FightDropChest> chestList = new List<FightDropChest>();
    /// <summary>
    /// Soul-stone drops per monster hero, filled in SetupDropData and cleared in ReleaseDropData.
    /// </summary>
    private Dictionary<GameHero, List<ItemCell>> _dropMap = new Dictionary<GameHero, List<ItemCell>>();
    /// <summary>
    /// Read position in battleResult.DropList used by GetNextDrop. SetupDropData also advances it
    /// once for each soul stone it assigns, so reading starts at that offset.
    /// </summary>
    private int dropItemCellIndex;
    /// <summary>
    /// One-second delay after a win before every remaining chest is collected automatically.
    /// </summary>
    protected SteinTimer collectWaitTimer = new SteinTimer();
    /// <summary>
    /// Items that have finished their flight to the chest icon, shown in _boxNumLabel.
    /// </summary>
    private int collectedChestCount;
    /// <summary>
    /// Counts created items; the nth item gets depth index n-1, so later items draw above earlier
    /// ones.
    /// </summary>
    private int chestTapedInCurCombat;

    /// <summary>
    /// Panel the ultra guide last pointed at. It stays the target while it can still cast, so the
    /// guide does not jump between panels.
    /// </summary>
    private Fight_PlayerItem _guidePlayerItem = null;

    private FightModule Module
    {
        get
        {
            // Null if the owning module is not a FightModule.
            return _module as FightModule;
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
            return 10.0f;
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
    /// Only the auto toggle and the chest sprite are looked up by name here; the other widgets
    /// arrive through OnAutoWidgetAssebled.
    /// </summary>
    protected override void ManualAssembleUI()
    {
        _autoFight = this.GetGameObjectInChildren(ComponentName.AutoFight).GetComponent<UIToggle>();
        _chestSprite = this.GetGameObjectInChildren(ComponentName.ChestSprite).GetComponent<UISprite>();
    }
    
    /// <summary>
    /// Sorts auto-assembled widgets into fields by widget type and object name; names that match no
    /// case are ignored. Any progress bar becomes the boss bar, and the as-cast gives null if it is
    /// not a UIProgressBar_HideFGWhen0.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);

        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.ProgressBar:
                SUIProgressBarWidget progressWidget = widget as SUIProgressBarWidget;
                _bossHpBar = progressWidget.progressbar as UIProgressBar_HideFGWhen0;
                break;
            case DynamicUIControlData.WidgetType.Button:
                SUIButtonWidget btnWidget = widget as SUIButtonWidget;
                switch(btnWidget.button.name)
                {
                    case ComponentName.PauseBtn:
                        pauseBtn = btnWidget.button;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget labelWidget = widget as SUILableWidget;
                switch (labelWidget.lable.name)
                {
                    case ComponentName.TimeLabel:
                        _leftTimeLabel = labelWidget.lable;
                        break;
                    case ComponentName.Name_BaoXiang:
                        _boxNumLabel = labelWidget.lable;
                        break;
                    case ComponentName.BossHpLabel:
                        _bossHpLabel = labelWidget.lable;
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Finds the children player_item_0 to player_item_4, gets a Fight_PlayerItem on each through
    /// EnsureComponent and runs its OnCreate and OnAdd once. RefreshPlayers later fills or hides
    /// them.
    /// </summary>
    protected override void InitUI()
    {
        _playerItems = new Fight_PlayerItem[MaxShowNum_Player];
        for (int i = 0; i < MaxShowNum_Player; ++i)
        {
            _playerItems[i] = SteinGeneralUtils.EnsureComponent<Fight_PlayerItem>(GetGameObjectInChildren(ComponentName.Name_Prefab_PlayerItem + i));
            _playerItems[i].OnCreate();
            _playerItems[i].OnAdd();
        }
    }

    /// <summary>
    /// The drop prefabs and drop map are set up before any event is subscribed, so an enemy death
    /// can already create chests. The boss bar starts full, the next-fight arrow flag starts off
    /// and automatic battle starts off on every open.
    /// </summary>
    public override void OnOpen(object param)
    {
        base.OnOpen(param);

        LoadDropItemRes();
        SetupDropData();

        if (timer == null)
        {
            timer = new SteinTimer();
        }
        
        // OnClose removes this handler; without that, reopening the cached screen would stack a
        // second handler and every tick would be handled twice.
        timer.OnSteinTimerEvent += new TimerEvent(HandleOnSteinTimerEvent);
        ResetTimer();

        RefreshData();
        RefreshPlayers();
        // Both handlers are removed in OnClose from the CurBattle current at that time.
        GameBattleManager.GetInstance().CurBattle.battleStateChange += HandlebattleStateChange;
        GameBattleManager.GetInstance().CurBattle.OnCombatStart += HandleOnCombatStart;

        _bossHpLabel.text = "100%";
        _bossHpBar.value = 1;

        SetWidgetStateByType();

        // With isShow false and no click, this only clears the arrow flag and raises no guide
        // event.
        SetNextFightState(false);
        GameBattleManager.GetInstance().autoBattle = false;

        
    }

    /// <summary>
    /// A new combat brings new units, so RefreshPlayers resubscribes to them. When guide 13 is open
    /// and the auto flag is set, the guide is told that auto fight is on.
    /// </summary>
    void HandleOnCombatStart()
    {
        if (GuideSystem.GetInstance().IsOpenGuide(13) && GuideSystem.GetInstance().IsActive_Auto)
        {
            GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.IsAutoFightInPlot, new UIGuideEventData(this, SteinModuleId.Fight, 0));
        }

        RefreshPlayers();
    }

    /// <summary>
    /// Guide battles hide the pause button and the auto toggle; every other battle type shows both.
    /// </summary>
    private void SetWidgetStateByType()
    {
        BattleType curBattleType = GameBattleManager.GetInstance().CurBattle.battleType;
        if (curBattleType == BattleType.Guide)
        {
            NGUITools.SetActive(pauseBtn.gameObject, false);
            NGUITools.SetActive(_autoFight.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(pauseBtn.gameObject, true);
            NGUITools.SetActive(_autoFight.gameObject, true);
        }
    }

    /// <summary>
    /// Every state change toggles the countdown's pause, so successive states alternately pause and
    /// resume it. A win collects the chests after one second, a loss destroys them without creating
    /// items, and ChallengerWin shows the next-fight arrow.
    /// </summary>
    private void HandlebattleStateChange(BattleState state)
    {
        timer.TogglePause();

        switch (state)
        {
            case BattleState.BattleWin:
                collectWaitTimer.OnSteinTimerEvent += HandleOnCollectTimerEvent;
                collectWaitTimer.StartTimer(1.0f, 0f);
                break;
            case BattleState.BattleLost:
                DestroyAllChest();
                break;
            case BattleState.ChallengerWin:
                SetNextFightState(true);
                break;
            case BattleState.DefenderWin:
                break;
            default:
                break;
        }

        
        ClearPlayerEffect();
    }

    /// <summary>
    /// Unsubscribes itself before collecting, so each win collects once even though the timer
    /// object is shared across fights.
    /// </summary>
    void HandleOnCollectTimerEvent(SteinTimerEvent eventType, float[] paramArray)
    {
        if (eventType == SteinTimerEvent.TimeUp)
        {
            collectWaitTimer.OnSteinTimerEvent -= HandleOnCollectTimerEvent;
            CollectAllChest();
        }
    }

    /// <summary>
    /// Mirrors OnOpen. ReleaseDropData also destroys any chests left over, and stopping
    /// collectWaitTimer cancels a pending collect.
    /// </summary>
    public override void OnClose(object param)
    {
        base.OnClose(param);
        GameBattleManager.GetInstance().CurBattle.battleStateChange -= HandlebattleStateChange;
        GameBattleManager.GetInstance().CurBattle.OnCombatStart -= HandleOnCombatStart;
        timer.OnSteinTimerEvent -= HandleOnSteinTimerEvent;

        ReleaseDropItemRes();
        ReleaseDropData();

        if (collectWaitTimer != null)
        {
            collectWaitTimer.StopTimer();
        }
    }

    /// <summary>
    /// On TimeUpdate the label shows the time left and the guide gets the elapsed seconds. On
    /// TimeUp the challenger characters are reset and the battle is declared lost.
    /// </summary>
    void HandleOnSteinTimerEvent(SteinTimerEvent eventType, float[] paramArray)
    {
        switch (eventType)
        {
            case SteinTimerEvent.TimeUpdate:
                _leftTimeLabel.text = StringUtils.GetTimeStr(timer.leftTime, false, false, true, true);
                GameBattleManager.GetInstance().InvokeBattleGuideEvt(BattleGuideEvtType.TimeUpdate, (int)MaxTime - Mathf.CeilToInt(timer.leftTime));
                break;
            case SteinTimerEvent.TimeUp:
                _leftTimeLabel.text = "00:00";
                GameBattleManager.GetInstance().curCombat.ResetCharacter(GameBattleManager.GetInstance().curCombat.challengerTeam);
                GameBattleManager.GetInstance().CurBattle.OnBattleLost();
                break;
        }
    }

    /// <summary>
    /// After effects are cleared the panels' state may have changed, so the ultra guide target is
    /// worked out again.
    /// </summary>
    private void ClearPlayerEffect()
    {
        for (int i = 0; i < MaxShowNum_Player; ++i)
        {
            // Panels beyond the team are hidden and hold no hero, which ClearEffect needs.
            if (NGUITools.GetActive(_playerItems[i].gameObject))
            {
                _playerItems[i].ClearEffect();
            }
        }

        RefreshGuideData_CanCastUltra();
    }

    /// <summary>
    /// Each call flips the state; FightModule uses it for GuidePause.
    /// </summary>
    public void TogglePauseTimer()
    {
        timer.TogglePause();
    }

    public void RefreshData()
    {
        ABattleResult result = GameBattleManager.GetInstance().CurBattle.battleResult;
        // The box count always restarts at zero when this runs.
        _boxNumLabel.text = "0";
    }

    public void ResetTimer()
    {
        // Starts the 90-second countdown with a 1-second tick and writes the full time to the
        // label directly.
        timer.StartTimer(MaxTime, 1f);
        _leftTimeLabel.text = StringUtils.GetTimeStr(MaxTime, false, false, true, true);
    }

    /// <summary>
    /// Runs on open and at each combat start. Defender units get the handler for coins and boss
    /// health, and challenger units get the handler for ultra readiness. Each handler is removed
    /// before it is added, so repeated calls leave one subscription per unit. For example, a team
    /// of 3 shows panels 0 to 2 and hides panels 3 and 4.
    /// </summary>
    private void RefreshPlayers()
    {
        RtsTeam defenderTeam = GameBattleManager.GetInstance().curCombat.defenderTeam;

        // Subscribe Proudct Drop
        foreach(ASteinCharacterBase enemyTeam in defenderTeam.units)
        {
            enemyTeam.characterModel.OnSteinCharacterModelEvent -= HandleOnSteinCharacterModelEvent;
            enemyTeam.characterModel.OnSteinCharacterModelEvent += HandleOnSteinCharacterModelEvent;

            if (GameBattleManager.GetInstance().CurBattle.battleType == BattleType.Guide)
            {
                // Only guide battles drop chests, because only they hook character death to
                // DropChest. Removing before adding keeps one subscription per unit.
                enemyTeam.characterModel.character.CharacterEvent -= HandleCharacterEvent;
                enemyTeam.characterModel.character.CharacterEvent += HandleCharacterEvent;
            }
            
        }

        GameCombatTeam playerTeam = GameBattleManager.GetInstance().CurBattle.GetChallenger;

        for (int i = 0; i < MaxShowNum_Player; ++i)
        {
            if (i < playerTeam.Count)
            {
                NGUITools.SetActive(_playerItems[i].gameObject, true);
                _playerItems[i].SetContent(playerTeam[i]);
            }
            else
            {
                NGUITools.SetActive(_playerItems[i].gameObject, false);
            }
        }

        RtsTeam defender = GameBattleManager.GetInstance().curCombat.challengerTeam;

        // Challenger units get the _Challenger handler, again removed before it is added.
        foreach (ASteinCharacterBase enemyTeam in defender.units)
        {
            enemyTeam.characterModel.OnSteinCharacterModelEvent -= HandleOnSteinCharacterModelEvent_Challenger;
            enemyTeam.characterModel.OnSteinCharacterModelEvent += HandleOnSteinCharacterModelEvent_Challenger;
        }

        RefreshGuideData_CanCastUltra();
    }

    /// <summary>
    /// Subscribed only in guide battles; a character's death spawns that character's chests.
    /// </summary>
    void HandleCharacterEvent(SteinCharacterEventType eventType, ASteinCharacterBase character)
    {
        switch (eventType)
        {
            case SteinCharacterEventType.CharacterDeath:
                DropChest(character);
                break;
        }
    }

    /// <summary>
    /// Death adds the dead model's coins to the battle reward. Health updates from any defender set
    /// the bar and the label, so the latest update wins; the label rounds up, so 0.123 shows 13%.
    /// </summary>
    void HandleOnSteinCharacterModelEvent(SteinCharacterModelEventType eventType, GameHero model, object param = null)
    {
        switch (eventType)
        {
            case SteinCharacterModelEventType.Death:
                ABattleResult winResult = GameBattleManager.GetInstance().CurBattle.battleResult;
                winResult.AddRewardCoin(model.coins);
                break;
            case SteinCharacterModelEventType.HealthUpdate:
                _bossHpBar.value = model.HealthPercent;
                _bossHpLabel.text = (Mathf.CeilToInt(model.HealthPercent * 100)) + "%";
                break;
        }
    }

    /// <summary>
    /// An energy update triggers a new check only while energy is below its maximum. Death and
    /// CanCastUltra always trigger one.
    /// </summary>
    void HandleOnSteinCharacterModelEvent_Challenger(SteinCharacterModelEventType eventType, GameHero model, object param = null)
    {
        switch (eventType)
        {
            case SteinCharacterModelEventType.EnergyUpdate:
                if (model.Energy != model.MaxEnergy)
                {
                    RefreshGuideData_CanCastUltra();
                }
                break;
            case SteinCharacterModelEventType.Death:
            case SteinCharacterModelEventType.CanCastUltra:
                RefreshGuideData_CanCastUltra();
                break;
        }
    }

    public void OnPause()
    {
        // UI id 1 is registered by FightModule as the pause screen.
        Module.OpenUI(1, null);
    }

    /// <summary>
    /// In NormalPVP the toggle is switched back and a two-second warning is shown, and autoBattle
    /// is left unchanged. Otherwise the global autoBattle flag flips, and the toggle's value is
    /// passed on as a button click to the guide.
    /// </summary>
    public void OnAuto()
    {
        BattleType battleType = GameBattleManager.GetInstance().CurBattle.battleType;
        if (battleType == BattleType.NormalPVP)
        {
            _autoFight.value = false;
            string text = ManualLangCommon.GetString(LangCommon.warn31006);
            AlertHelper.ShowTextAlert(text, 2.0f);
            return;
        }

        GameBattleManager.GetInstance().autoBattle = !GameBattleManager.GetInstance().autoBattle;
        SetAutoState(_autoFight.value, true);
    }

    #region Drop

    protected void LoadDropItemRes()
    {
        // Prefabs are loaded once per open and cloned for each chest and item.
        chestPrefab = SteinGeneralUtils.EnsureComponent<FightDropChest>(LoadGameObject("battle_drop_chest"));
        dropItemPrefab = SteinGeneralUtils.EnsureComponent<FightDropItem>(LoadGameObject("battle_drop_item"));
    }

    protected void ReleaseDropItemRes()
    {
        chestPrefab = null;
        dropItemPrefab = null;
    }

    /// <summary>
    /// Spawns one chest per drop for the dead hero; the index makes each later chest drift sideways
    /// faster.
    /// </summary>
    protected void DropChest(ASteinCharacterBase dropHero)
    {
        if (_dropMap == null)
        {
            return;
        }

        List<ItemCell> heroDropList = GetCurrentDropList(dropHero.characterModel);

        int dropIndex = 0;
        foreach (ItemCell drop in heroDropList)
        {
            CreateChest(dropHero, drop, dropIndex);
            dropIndex++;
        }
    }

    /// <summary>
    /// Each chest becomes a flying item and is destroyed. The list is cleared after the loop
    /// because a foreach cannot modify the list it is iterating.
    /// </summary>
    protected void CollectAllChest()
    {
        foreach (FightDropChest chest in chestList)
        {
            CreateItem(chest);
            Destroy(chest.gameObject);
        }

        chestList.Clear();
    }

    protected void DestroyAllChest()
    {
        foreach (FightDropChest chest in chestList)
        {
            Destroy(chest.gameObject);
        }

        chestList.Clear();
    }

    /// <summary>
    /// The chest is parented under this UI at unit scale and starts at the hero's position
    /// projected into UI space. The end point is offset by (1,0,1) only to set the drift direction,
    /// so x grows and the chest moves right.
    /// </summary>
    protected void CreateChest(ASteinCharacterBase dropHero, ItemCell drop, int dropIndex)
    {
        FightDropChest chest = (Instantiate(chestPrefab.gameObject) as GameObject).GetComponent<FightDropChest>();
        chest.transform.parent = transform;
        chest.transform.localScale = Vector3.one;
        chest.SetModule(Module.ModuleID);
        chest.OnCreate();
        chest.SetContent(drop);
        chest.OnTaped += HandleOnTaped;

        chestList.Add(chest);

        chest.StartDrop(WorldToUI(dropHero.GetTransform.position), WorldToUI(dropHero.GetTransform.position) + new Vector3(1, 0, 1), dropIndex);
    }


    /// <summary>
    /// Projects a world point to the screen through the main scene camera, then back through the UI
    /// camera. z is set to 0 so the result lies on the UI plane.
    /// </summary>
    public Vector3 WorldToUI(Vector3 point)
    {
        Vector3 posInScreen = SteinSceneCamManager.GetInstance().mainCamera._camera.WorldToScreenPoint(point);
        Vector3 posInUI = SteinGUIManager.GetInstance().front2DDisplayer.UICamera.ScreenToWorldPoint(posInScreen);
        posInUI.z = 0f;

        return posInUI;
    }

    /// <summary>
    /// Removing the tapped chest from the list keeps CollectAllChest from creating a second item
    /// for it later.
    /// </summary>
    void HandleOnTaped(FightDropChest chest)
    {
        CreateItem(chest);
        chestList.Remove(chest);
        Destroy(chest.gameObject);
    }

    /// <summary>
    /// The item starts at the chest's local position and flies to the chest sprite. The depth comes
    /// from the running count, so the third item gets depth index 2.
    /// </summary>
    protected void CreateItem(FightDropChest lootChest)
    {
        chestTapedInCurCombat++;
        FightDropItem item = (Instantiate(dropItemPrefab.gameObject) as GameObject).GetComponent<FightDropItem>();
        item.transform.parent = transform;
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = lootChest.transform.localPosition;
        item.SetModule(Module.ModuleID);
        item.OnCreate();
        item.ResetDepth(chestTapedInCurCombat - 1);
        item.SetContent(lootChest.Item);
        item.OnDropItemMoveComplete += HandleOnDropItemMoveComplete;
        item.StartMove(_chestSprite.transform);
    }

    void HandleOnDropItemMoveComplete(FightDropItem item)
    {
        // Counts the arrival, bumps the label with a 0.2-second scale tween and destroys the item.
        collectedChestCount++;
        _boxNumLabel.text = collectedChestCount.ToString();
        TweenScale.Begin(_boxNumLabel.gameObject, 0.2f, new Vector3(autoFightTime, autoFightTime, autoFightTime));
        Destroy(item.gameObject);
    }

    /// <summary>
    /// Only PVE battles fill the map. Every defender hero from every wave in monsterIdArray gets an
    /// empty list; Dictionary.Add throws if the same GameHero object appears twice. Each soul stone
    /// in GoodsList goes to the first hero with a matching heroId, and a soul stone with no match
    /// is skipped.
    /// </summary>
    protected void SetupDropData()
    {
        PVEBattle myBattle = null;
        if (GameBattleManager.GetInstance().CurBattle is PVEBattle)
        {
            myBattle = GameBattleManager.GetInstance().CurBattle as PVEBattle;
        }
        else
        {
            return;
        }

        if (GameBattleManager.GetInstance().CurBattle is PVEBattle)
        {
            for (int i = 0; i < myBattle.BattlePlot.monsterIdArray.Length; ++i)
            {
                GameCombatTeam monsterHeros = myBattle.GetDefenderTeam(i);

                foreach (GameHero hero in monsterHeros)
                {
                    _dropMap.Add(hero, new List<ItemCell>());
                }
            }
        }

        foreach (ItemCell drop in GameBattleManager.GetInstance().CurBattle.battleResult.GoodsList)
        {
            if (drop.Data.type == (sbyte)PackageType.SoulStone)
            {
                foreach (GameHero hero in _dropMap.Keys)
                {
                    if (hero.heroId == (drop.Data as SoulStoneData).heroId)
                    {
                        ++dropItemCellIndex;
                        _dropMap[hero].Add(drop);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns a new list holding the target's soul stones, followed by up to the drop count that
    /// GetDefenderDropNum gives for the current combat, looked up by the target's hash code.
    /// Nothing more is added once DropList is used up or the battle is not PVE. The indexer throws
    /// if that key is missing. For example, with 1 soul stone and a drop count of 2, up to 3 items
    /// are returned.
    /// </summary>
    public List<ItemCell> GetCurrentDropList(GameHero target)
    {
        List<ItemCell> dropList = new List<ItemCell>();

        if (_dropMap.ContainsKey(target))
        {
            dropList.AddRange(_dropMap[target]);
        }

        if (dropItemCellIndex >= GameBattleManager.GetInstance().CurBattle.battleResult.DropList.Count)
        {
            return dropList;
        }

        int combatIndex = GameBattleManager.GetInstance().combatIndex;
        PVEBattle myBattle = GameBattleManager.GetInstance().CurBattle as PVEBattle;

        if (myBattle == null)
        {
            return dropList;
        }

        GameCombatTeam monsterHeros = myBattle.GetDefenderTeam(combatIndex);
        Dictionary<int, int> monsterDropNumDic = myBattle.GetDefenderDropNum(combatIndex);

        int dropLength = monsterDropNumDic[target.GetHashCode()];
        for (int j = 0; j < dropLength; ++j)
        {
            ItemCell drop = GetNextDrop();

            if (drop == null)
            {
                break;
            }

            dropList.Add(drop);
        }

        return dropList;
    }

    /// <summary>
    /// Resets all drop state, so the next open starts with an empty map and zeroed counters.
    /// </summary>
    protected void ReleaseDropData()
    {
        DestroyAllChest();
        _dropMap.Clear();
        dropItemCellIndex = 0;
        collectedChestCount = 0;
        chestTapedInCurCombat = 0;
    }

    /// <summary>
    /// Post-increment uses up the slot even when it is skipped. Soul stones are skipped by
    /// recursion because they reach heroes through _dropMap. For DropList [A, soul stone, B]
    /// starting at 0, the calls return A, then B, then null.
    /// </summary>
    protected ItemCell GetNextDrop()
    {
        if (dropItemCellIndex >= GameBattleManager.GetInstance().CurBattle.battleResult.DropList.Count)
        {
            return null;
        }

        ItemCell drop = GameBattleManager.GetInstance().CurBattle.battleResult.DropList[dropItemCellIndex++];

        if (drop.Data.type == (sbyte)PackageType.SoulStone)
        {
            return GetNextDrop();
        }

        return drop;
    }

    public override void OnOpenComplete(object param)
    {
        base.OnOpenComplete(param);
        GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.OnUIOpenComplete, new UIGuideEventData(this, SteinModuleId.Fight, 0));
    }

    /// <summary>
    /// The arrow flag is always set. A click sends GuideTargetClick for next_combat_btn; otherwise
    /// showing the arrow closes the current guide step and raises the next-fight guide events. With
    /// throwEvt false, only the flag changes.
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
            else if (isShow)
            {
                GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.OnCloseCurStep, null);
                GuideSystem.GetInstance().OnCanNextFightInPlot();
                GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.IsCanNextFightInPlot, new UIGuideEventData(this, SteinModuleId.Fight, 0));
            }
        }
    }

    /// <summary>
    /// The auto flag is always set. A click sends GuideTargetClick for btn_auto; otherwise only
    /// turning auto on raises the auto-fight guide events.
    /// </summary>
    private void SetAutoState(bool isAuto, bool isClickBtn = true)
    {
        GuideSystem.GetInstance().IsActive_Auto = isAuto;
        if (isClickBtn)
        {
            GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.GuideTargetClick, new WidgetGuideEventData(this, DynamicUIControlData.WidgetType.Button, ComponentName.AutoFight));
        }
        else if (isAuto)
        {
            GuideSystem.GetInstance().OnCanAutoFightInPlot();

            GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.IsAutoFightInPlot, new UIGuideEventData(this, SteinModuleId.Fight, 0));
        }
    }

    /// <summary>
    /// Keeps the previous target while it can still cast, or else takes the first panel that can,
    /// checking no more than min(team size, 5) panels. If no panel can cast, the flag is cleared
    /// and guide 12 is closed. Otherwise the guide is pointed at the chosen panel and that panel is
    /// remembered.
    /// </summary>
    public void RefreshGuideData_CanCastUltra()
    {
        Fight_PlayerItem targetItem = null;

        if (_guidePlayerItem != null)
        {
            if (_guidePlayerItem.IsCanCastUltra)
            {
                targetItem = _guidePlayerItem;
            }
            else
            {
                _guidePlayerItem = null;
            }
        }

        if (targetItem == null)
        {
            for (int i = 0, icount = Mathf.Min(GameBattleManager.GetInstance().CurBattle.GetChallenger.Count, MaxShowNum_Player); i < icount; ++i)
            {
                if (_playerItems[i].IsCanCastUltra)
                {
                    targetItem = _playerItems[i];
                    break;
                }
            }
        }

        bool isHaveUltraPlayer = targetItem != null;
        GuideSystem.GetInstance().HaveCanCastULtraplayer = isHaveUltraPlayer;

        if (!isHaveUltraPlayer)
        {
            GuideSystem.GetInstance().CloseGuide(12);
            return;
        }

        GuideSystem.GetInstance().OnCanCastUltra();

        GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.IsCanCastUltra, new UIGuideEventData(targetItem, SteinModuleId.Fight, 2));
        _guidePlayerItem = targetItem;
    }

    #endregion
}
