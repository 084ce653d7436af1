/*
 * Runs the hero selection screen, where up to five heroes are picked from a filtered list sorted
 * by power into numbered fight slots. Tapping a list item either clones it and tweens the clone
 * into its slot, or fades the clone out again. fightHeroList, objCreateList and heroPosList are
 * kept in step with the GameRoleTeam of the chosen team type. OnOpen must run first: it maps the
 * select type to a team id, rebuilds the list and re-adds preselected heroes without animation.
 * The fight and confirm handlers then send the team according to the select type, and guide events
 * are raised as the team fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using StringBuilder = System.Text.StringBuilder;

/// <summary>
/// 武将选择界面
/// </summary>
public class TeamUI : AStein2DUIBase
{
    #region Nested

    /// <summary>
    /// Tweens a cloned head into one fixed fight slot. ManualAssembleUI creates one helper per
    /// slot.
    /// </summary>
    public class HeroHeadMoveHelper
    {
        public GameObject heroFightPos;

        protected TweenTransform moveTo;

        public HeroHeadMoveHelper()
        {
        }

        /// <summary>
        /// Tweens obj from its current transform to the slot's transform over one second. The
        /// finish callback is registered as one-shot, so each Move fires it at most once.
        /// </summary>
        public void Move(GameObject obj)
        {
            GameObject end = heroFightPos;
            moveTo = TweenTransform.Begin(obj, 1f, obj.transform, end.transform);
            EventDelegate.Add(moveTo.onFinished, OnMoveToComplete, true);
        }

        /// <summary>
        /// On finish the clone is parented to the slot, centred at local zero, and the slot is
        /// activated. It reads the latest moveTo, so if Move runs again before an earlier tween
        /// ends, the callback acts on the newer tween.
        /// </summary>
        protected void OnMoveToComplete()
        {
            if (moveTo == null) return;

            moveTo.transform.parent = moveTo.to.transform;
            NGUITools.MarkParentAsChanged(moveTo.gameObject);
            moveTo.transform.localPosition = Vector3.zero;
            NGUITools.SetActive(moveTo.to.gameObject, true);
            EventDelegate.Remove(moveTo.onFinished, OnMoveToComplete);
        }
    }

    /// <summary>
    /// Orders heroes by ascending teamSortIndex, which decides the slot each selected hero takes.
    /// Example: indices 3, 1 and 2 sort into slots in the order 1, 2, 3.
    /// </summary>
    private class TeamHeroCompare : IComparer<GameHero>
    {
        public TeamHeroCompare()
        {
        }

        public int Compare(GameHero x, GameHero y)
        {
            if (x.teamSortIndex > y.teamSortIndex)
            {
                return 1;
            }

            if (x.teamSortIndex < y.teamSortIndex)
            {
                return -1;
            }

            return 0;
        }
    }

    /// <summary>
    /// Child object names that ManualAssembleUI looks up and that assembled widgets are matched
    /// against. HeroPosPrefix gets a slot number from 0 to 4 appended.
    /// </summary>
    public static class ComponentName
    {
        public const string HeroPosPrefix = "hero_display_pos_";

        public const string TeamHeroItem = "team_hero_item";

        public const string HeroContainer = "hero_container";

        public const string HeroFightContainer = "hero_fight_container";

        public const string ActiveLabel = "active_label_";

        public const string DeactiveLabel = "deactive_label_";

        public const string MovePanel = "move_panel";

        public const string FightPower = "score_text";

        public const string ShowAll = "show_all";

        public const string FightBtn = "fight_btn";

        public const string ConfirmBtn = "confirm_btn";

        public const string ScrollBar = "team_hero_scroll_bar";
    }

    #endregion

    //---------------PROPERTY---------------

    private TeamModule Module
    {
        get { return _module as TeamModule; }
    }

    public override float Thickness
    {
        get { return 10; }
    }

    public override SteinUILayer ownerLayer
    {
        get { return SteinUILayer.SecondPopup; }
    }

    protected override int CloseSound
    {
        get { return -1; }
    }

    public override bool UseUIStack
    {
        get { return true; }
    }

    //--------------- FIELDS ---------------


    private List<GameObject> heroFightPosList = new List<GameObject>();

    private SUIFactoryContainer _heroContainer;

    private SUIFactoryContainer _heroFightContainer;

    /// <summary>
    /// Selected heroes, kept sorted by teamSortIndex so that index i is fight slot i. It holds at
    /// most five entries.
    /// </summary>
    private List<GameHero> fightHeroList = new List<GameHero>();

    /// <summary>
    /// Clones shown in the slots, parallel to fightHeroList: objCreateList[i] is the head of
    /// fightHeroList[i]. Both lists are inserted into and removed from at the same index.
    /// </summary>
    private List<GameObject> objCreateList = new List<GameObject>();

    /// <summary>
    /// The world position of each selected hero's list item when it was picked, keyed by heroId.
    /// Removal tweens the clone back there. Dictionary.Add throws on a repeated key, so each hero
    /// can be recorded only once while selected.
    /// </summary>
    private Dictionary<int, Vector3> heroPosList = new Dictionary<int, Vector3>();

    /// <summary>
    /// The team of the current type, as held by the team manager. Adds and removes go straight into
    /// it, so the selection outlives the UI.
    /// </summary>
    private GameRoleTeam currentTeam;

    private UIPanel _movePanel;

    private UIToggle _showAllToggle;

    private UIButton _fightBtn;

    private UIButton _confirmBtn;

    private UISprite _sprite_filterinfo;
    private UILabel _lab_filterinfo;

    private TeamParamData paramData;

    private UIScrollBar _scrollBar;

    private GameObject prepareToDestroyObj;

    private TweenTransform moveToContainer;

    /// <summary>
    /// One helper per slot, with the same index as the slot it moves heads into.
    /// </summary>
    private List<HeroHeadMoveHelper> moveHelperList = new List<HeroHeadMoveHelper>();
    private UILabel _fightPowerLabel;
    /// <summary>
    /// Slot effects found in ManualAssembleUI. The list can hold fewer than five if a slot has no
    /// animation.
    /// </summary>
    private List<UISpriteAnimation> heroFullFxList = new List<UISpriteAnimation>();
    /// <summary>
    /// Clones waiting for their 0.2-second fade to end. Every fade has the same length, so fades
    /// finish in the order they were queued, and each finish dequeues the oldest clone.
    /// </summary>
    private Queue fadeoutQueue = new Queue();

    //--------------- METHODS ---------------

    protected override void ManualAssembleUI()
    {
        // Slots 0 to 4 are found by name. Each gets a move helper and, if it has one, a hidden
        // sprite animation used as the team-full effect; HandleOnAnimComplete hides that effect
        // again.
        for (int i = 0; i < 5; i++)
        {
            GameObject heroHead = GetGameObjectInChildren(ComponentName.HeroPosPrefix + i);
            heroFightPosList.Add(heroHead);

            HeroHeadMoveHelper helper = new HeroHeadMoveHelper();
            helper.heroFightPos = heroHead;
            moveHelperList.Add(helper);

            UISpriteAnimation anim = heroHead.GetComponentInChildren<UISpriteAnimation>();
            if (anim != null)
            {
                anim.OnAnimComplete += HandleOnAnimComplete;
                heroFullFxList.Add(anim);
                NGUITools.SetActive(anim.gameObject, false);
            }
        }

        _movePanel = this.GetGameObjectInChildren(ComponentName.MovePanel).GetComponent<UIPanel>();
        _fightPowerLabel = this.GetGameObjectInChildren(ComponentName.FightPower).GetComponent<UILabel>();
        _showAllToggle = this.GetGameObjectInChildren(ComponentName.ShowAll).GetComponent<UIToggle>();
        _scrollBar = this.GetGameObjectInChildren(ComponentName.ScrollBar).GetComponent<UIScrollBar>();
    }

    /// <summary>
    /// Widgets are picked out by type and name. Both hero containers send their item events to the
    /// same HandleOnItemEvent.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);

        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Sprite:
                {
                    SUISpriteWidget spriteWidget = widget as SUISpriteWidget;
                    switch (spriteWidget.sprite.name)
                    {
                        case "filterinfo_titile":
                            _sprite_filterinfo = spriteWidget.sprite;
                            break;
                    }
                }
                break;
            case DynamicUIControlData.WidgetType.Lable:
                {
                    SUILableWidget labelWidget = widget as SUILableWidget;
                    switch (labelWidget.lable.name)
                    {
                        case "filterinfo_title_text":
                            _lab_filterinfo = labelWidget.lable;
                            break;
                    }
                }
                break;
            case DynamicUIControlData.WidgetType.Container:
                {

                    SUIContainerWidget containerWidget = widget as SUIContainerWidget;
                    switch (containerWidget.container.name)
                    {
                        case ComponentName.HeroContainer:
                            _heroContainer = containerWidget.container;
                            _heroContainer.OnItemEvent += this.HandleOnItemEvent;
                            break;
                        case ComponentName.HeroFightContainer:
                            _heroFightContainer = containerWidget.container;
                            _heroFightContainer.OnItemEvent += this.HandleOnItemEvent;
                            break;
                    }
                }
                break;
            case DynamicUIControlData.WidgetType.Button:
                {
                    SUIButtonWidget buttonWidget = widget as SUIButtonWidget;
                    switch (buttonWidget.button.name)
                    {
                        case ComponentName.FightBtn:
                            _fightBtn = buttonWidget.button;
                            break;
                        case ComponentName.ConfirmBtn:
                            _confirmBtn = buttonWidget.button;
                            break;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// param must be a TeamParamData. Its selectType decides whether the fight or the confirm
    /// button shows, which team id the manager treats as current, and which filters the list uses.
    /// The lists are cleared before InitData so references from a previous open are not reused.
    /// </summary>
    public override void OnOpen(object param)
    {
        base.OnOpen(param);

        fightHeroList.Clear();
        heroPosList.Clear();
        objCreateList.Clear();

        paramData = param as TeamParamData;

        if (paramData.selectType == TeamSelectType.AdjustArenaTeam)
        {
            NGUITools.SetActive(_confirmBtn.gameObject, true);
            NGUITools.SetActive(_fightBtn.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(_confirmBtn.gameObject, false);
            NGUITools.SetActive(_fightBtn.gameObject, true);
        }
        byte teamType = GetTeamType(paramData.selectType);
        GameRolePlayer.GetInstance().teamManager.currentTeamType = teamType;
        InitData(teamType);
        _showAllToggle.value = true;
        // The guide flag reflects the state after the preselected heroes have been re-added.
        GuideSystem.GetInstance().IsTeamInitOk = this.IsTeamInitOk();
    }

    /// <summary>
    /// True when five heroes are selected or no unselected item is left, for example with three
    /// heroes owned and all three picked.
    /// </summary>
    public bool IsTeamInitOk()
    {
        if (fightHeroList.Count >= 5)
        {
            return true;
        }

        TeamHeroItem item = Focuse_TeamHeroItem();
        return (item == null);
    }

    /// <summary>
    /// Clones are destroyed and the lists cleared, but currentTeam keeps its members, so the
    /// manager's team stays as picked.
    /// </summary>
    public override void OnClose(object param)
    {
        base.OnClose(param);

        foreach (var i in objCreateList)
        {
            Destroy(i);
        }
        fightHeroList.Clear();
        heroPosList.Clear();
        objCreateList.Clear();
    }

    /// <summary>
    /// Acts only while guide 19 or 15 is open. With a full team the guide targets this UI;
    /// otherwise it targets the first unselected list item, or, if there is none, this UI when at
    /// least one hero is picked. With no free item and no hero, nothing is sent.
    /// </summary>
    public override void OnOpenComplete(object param)
    {
        base.OnOpenComplete(param);

        if (GuideSystem.GetInstance().IsOpenGuide(19) || GuideSystem.GetInstance().IsOpenGuide(15))
        {
            if (fightHeroList.Count >= 5)
            {
                GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.OnUIOpenComplete,
                    new UIGuideEventData(this, SteinModuleId.Team));
            }
            else
            {
                TeamHeroItem item = Focuse_TeamHeroItem();
                if (item != null)
                {
                    GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.OnUIOpenComplete,
                        new UIGuideEventData(item, SteinModuleId.Team));
                }
                else
                {
                    if (fightHeroList.Count >= 1)
                    {
                        GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.OnUIOpenComplete,
                            new UIGuideEventData(this, SteinModuleId.Team));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the first list item not yet selected, in container order. It returns null when the
    /// list is empty or every item is selected.
    /// </summary>
    public TeamHeroItem Focuse_TeamHeroItem()
    {
        TeamHeroItem item = null;
        for (int i = 0; i < _heroContainer.Count; i++)
        {
            var _item = _heroContainer.GetItem(i) as TeamHeroItem;
            if (_item.isSelected == false)
            {
                item = _item;
                break;
            }
        }
        return item;
    }
    #region Override

    /// <summary>
    /// One TeamHeroItem prefab serves both containers. RefreshFightPower sets the label from
    /// whatever fightHeroList holds at that moment.
    /// </summary>
    protected override void InitUI()
    {
        TeamHeroItem prefab = LoadGameObject("team_hero_item").EnsureComponent<TeamHeroItem>();
        _heroContainer.SetPrefab(prefab);
        _heroFightContainer.SetPrefab(prefab);
        RefreshFightPower();
    }

    /// <summary>
    /// The order matters. The expedition team is pruned first, then the list is rebuilt without
    /// forcing selection, and only then does InitFightHeroData rebuild the team from the items'
    /// isSelected flags.
    /// </summary>
    private void InitData(byte teamType)
    {
        GameTeamManager teamM = GameRolePlayer.GetInstance().teamManager;
        currentTeam = teamM.GetTeam(teamType);

        RefreshExpeditionTeam();

        RefreshHeroList(HeroPostionFilterType.All, false);

        InitFightHeroData();
    }

    /// <summary>
    /// Always prunes team 7, the id GetTeamType gives Expedition, whichever type is open, by
    /// dropping heroes with expeditionHp 0. Removal runs in a second loop so the team is not
    /// changed while it is being enumerated.
    /// </summary>
    private void RefreshExpeditionTeam()
    {
        GameCombatTeam team = GameRolePlayer.GetInstance().teamManager.GetTeam(7);
        List<GameHero> removeList = new List<GameHero>();
        foreach (GameHero hero in team)
        {
            if (hero.expeditionHp == 0)
            {
                removeList.Add(hero);
            }
        }
        foreach (GameHero hero in removeList)
        {
            team.Remove(hero);
        }
    }

    /// <summary>
    /// Maps the select type to the team id used by the team manager. Any type not listed falls back
    /// to 1, the PVE id.
    /// </summary>
    private byte GetTeamType(TeamSelectType type)
    {
        byte res = 1;
        switch (type)
        {
            case TeamSelectType.PVE:
                res = 1;
                break;
            case TeamSelectType.AdjustArenaTeam:
                res = 8;
                break;
            case TeamSelectType.SelectArenaTeam:
                res = 2;
                break;
            case TeamSelectType.Trial_Femal:
                res = 6;
                break;
            case TeamSelectType.Trial_Mo_Mian:
                res = 4;
                break;
            case TeamSelectType.Trial_Wuli_Mian:
                res = 5;
                break;
            case TeamSelectType.Expedition:
                res = 7;
                break;
        }

        return res;
    }

    /// <summary>
    /// currentTeam is emptied and refilled from list items already flagged isSelected, which are
    /// placed straight into slots without tweens. MoveToFightContainer stops adding once five
    /// heroes are in.
    /// </summary>
    private void InitFightHeroData()
    {
        currentTeam.Clear();
        for (int i = 0; i < _heroContainer.Count; i++)
        {
            TeamHeroItem item = _heroContainer.GetItem(i) as TeamHeroItem;
            if (item.isSelected)
            {
                MoveToFightContainer(item, false);
            }
        }
    }

    /// <summary>
    /// Only event 0, a tap on an item, is handled. It toggles the hero's membership and then
    /// updates the guide.
    /// </summary>
    private void HandleOnItemEvent(int eventOp, ASUIItemBase item)
    {
        switch (eventOp)
        {
            case 0:
                AddMember(item);
                ThrowGuideEvt(item);

                break;
            default:
                break;
        }
    }
    #endregion Override
    /// <summary>
    /// If no unselected item is left or the team is full, the guide records a click on the tapped
    /// item's "bg_box" button, marks the team ready and re-signals this UI; the click is skipped
    /// when item is null, as it is from ItemTap. Otherwise the current guide step is closed and the
    /// guide points at the next unselected item.
    /// </summary>
    private void ThrowGuideEvt(ASUIItemBase item)
    {
        TeamHeroItem newItem = Focuse_TeamHeroItem();
        if (newItem == null || fightHeroList.Count >= 5)
        {
            if (item != null)
            {
                GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.GuideTargetClick,
                  new WidgetGuideEventData(item, DynamicUIControlData.WidgetType.Button, "bg_box"));
            }

            GuideSystem.GetInstance().IsTeamInitOk = true;

            GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.OnUIOpenComplete,
                new UIGuideEventData(this, SteinModuleId.Team));
        }
        else
        {
            GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.OnCloseCurStep, null);
            GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.OnUIOpenComplete, new UIGuideEventData(newItem, SteinModuleId.Team));
        }
    }

    /// <summary>
    /// An unselected item joins the team and a selected one leaves. The footprints for the listed
    /// hero ids are set even when the team was full and the hero was not added.
    /// </summary>
    private void AddMember(ASUIItemBase item)
    {
        TeamHeroItem heroItem = item as TeamHeroItem;
        if (heroItem == null) return;
        if (!heroItem.isSelected)
        {
            MoveToFightContainer(heroItem);

            if (heroItem.teamHeroData.heroId == 101)
            {
                UserFootprintHelper.SetFootprint(UserFootprintType.FirstSelectHeroDR);
            }
            if (heroItem.teamHeroData.heroId == 110)
            {
                UserFootprintHelper.SetFootprint(UserFootprintType.FirstSelectHeroLina);
            }
            if (heroItem.teamHeroData.heroId == 191)
            {
                UserFootprintHelper.SetFootprint(UserFootprintType.FirstSelectHeroCoco);
            }
        }
        else
        {
            RemoveFromFightContainer(heroItem);
        }

    }

    /// <summary>
    /// With five heroes already picked, only the full effect plays. Otherwise the item is cloned,
    /// and because each parent assignment keeps the world position, the clone ends up under the
    /// move panel at the item's screen spot. The hero is added to the team and the list, the list
    /// is re-sorted, and the clone is inserted at the hero's new index. Example: with slots [A(1),
    /// C(3)], adding B(2) gives index 1, so B tweens to slot 1 and MoveItem moves C on to slot 2.
    /// </summary>
    private void MoveToFightContainer(TeamHeroItem item, bool needMove = true)
    {
        if (fightHeroList.Count >= 5)
        {
            PlayFullFx();
            return;
        }

        GameObject obj = Instantiate(item.gameObject) as GameObject;
        obj.transform.parent = item.transform.parent;
        obj.transform.position = item.transform.position;
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localScale = Vector3.one;
        obj.transform.parent = base.transform;
        obj.transform.parent = _movePanel.transform;
        NGUITools.SetActive(obj, true);
        item.isSelected = true;

        TeamHeroItem teamHeroItem = item;
        GameHero heroData = teamHeroItem.teamHeroData;
        currentTeam.Add(heroData);

        fightHeroList.Add(heroData);
        RefreshFightPower();
        fightHeroList.Sort(new TeamHeroCompare());
        int index = FindIndex(heroData);
        // Stores where the list item sat, as the target for the return tween on removal.
        heroPosList.Add(heroData.heroId, teamHeroItem.transform.position);
        objCreateList.Insert(index, obj);
        if (needMove)
        {
            Move(obj, index);
            MoveItem(index);
        }
        else
        {
            // Without animation, the clones from index onward are parented to their slots and
            // centred at once.
            for (int i = index; i < fightHeroList.Count; i++)
            {
                objCreateList[i].transform.parent = heroFightPosList[i].transform;
                objCreateList[i].transform.localPosition = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Fills the container and sets each item's id to its position in the new contents.
    /// </summary>
    private void SetContainerData(SUIFactoryContainer container, object[] arr, bool select = true)
    {
        container.SetContents(arr);
        for (int i = 0; i < container.Count; i++)
        {
            TeamHeroItem _item = container.GetItem(i) as TeamHeroItem;
            _item.id = i;
            if (select && _item.isSelected)
            {
                _item.isSelected = true;
            }
        }
    }

    /// <summary>
    /// Finds the hero's slot by heroId. RemoveItem returns early when objCreateList is empty or the
    /// index is past its end.
    /// </summary>
    private void RemoveFromFightContainer(TeamHeroItem item)
    {
        RoleHero hero = item.teamHeroData;
        int index = FindIndex(hero);
        RemoveItem(index);
    }

    private void Move(GameObject obj, int index)
    {
        HeroHeadMoveHelper helper = moveHelperList[index];
        helper.Move(obj);
    }

    /// <summary>
    /// Fades obj to zero alpha over 0.2 seconds, then destroys it through the fade queue.
    /// </summary>
    private void Fadeout(GameObject obj)
    {
        fadeoutQueue.Enqueue(obj);
        TweenAlpha.Begin(obj, 0.2f, 0).AddOnFinished(OnFadeOutFinished);
    }

    private void OnFadeOutFinished()
    {
        GameObject obj = fadeoutQueue.Dequeue() as GameObject;
        Destroy(obj);
    }

    /// <summary>
    /// Tweens each clone from index to the end into the slot that matches its list position. It is
    /// used after an insert or removal shifts the later heroes.
    /// </summary>
    private void MoveItem(int index)
    {
        for (int i = index; i < fightHeroList.Count; i++)
        {
            Move(objCreateList[i], i);
        }
    }

    /// <summary>
    /// Removes the hero in slot index. Its clone fades and is destroyed after 0.2 seconds while it
    /// tweens toward the saved list position over 1.5 seconds. Its list item is unselected if it is
    /// in the current list, and all four records drop the hero at the same index. Example: removing
    /// slot 1 from [A, B, C] leaves [A, C], and MoveItem slides C from slot 2 to slot 1.
    /// </summary>
    private void RemoveItem(int index)
    {
        //delete
        if (objCreateList.Count == 0 || objCreateList.Count <= index)
        {
            return;
        }
        Fadeout(objCreateList[index]);

        TeamHeroItem _item = null;
        for (int i = 0; i < _heroContainer.Count; i++)
        {
            _item = _heroContainer.GetItem(i) as TeamHeroItem;
            if (_item.teamHeroData.heroId == fightHeroList[index].heroId)
            {
                _item.isSelected = false;
                break;
            }
        }

        objCreateList[index].transform.parent = _heroContainer.transform;
        // heroId is read before the removals so heroPosList can still be used and then cleared.
        int heroId = fightHeroList[index].heroId;
        TweenPosition.Begin(objCreateList[index], 1.5f, heroPosList[heroId]);
        currentTeam.Remove(fightHeroList[index]);
        fightHeroList.RemoveAt(index);
        RefreshFightPower();
        objCreateList.RemoveAt(index);
        heroPosList.Remove(heroId);

        MoveItem(index);
    }

    private void OnMoveToFinished()
    {
        moveToContainer.transform.parent = moveToContainer.to.transform;
        moveToContainer.transform.localPosition = Vector3.zero;
        NGUITools.SetActive(moveToContainer.to.gameObject, true);
    }

    /// <summary>
    /// Matches by heroId rather than by reference, and returns -1 if the hero is not selected.
    /// </summary>
    private int FindIndex(GameHero hero)
    {
        return fightHeroList.FindIndex(X => X.heroId == hero.heroId);
    }

    /// <summary>
    /// The fight button needs at least one hero. If fewer than min(available heroes, 5) are picked,
    /// a confirm alert is shown, with text that depends on whether five or more are available, and
    /// ConfirmHandle runs only on confirmation. Example: seven free heroes with four picked shows
    /// the alert, while three free with three picked goes straight to ConfirmHandle.
    /// </summary>
    private void OnFightBtnHandle()
    {
        if (fightHeroList.Count >= 1)
        {
            GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.GuideTargetClick,
              new WidgetGuideEventData(this, DynamicUIControlData.WidgetType.Button, ComponentName.FightBtn));
        }

        int heroCount = GetHeroList(HeroPostionFilterType.All).Count;
        int allowFightCount = heroCount > 5 ? 5 : heroCount;

        if (fightHeroList.Count < 1)
        {
            string openStr31003 = ManualLangCommon.GetString(31003);
            AlertHelper.ShowTextAlert(openStr31003, 2f);
            return;
        }

        if (fightHeroList.Count < allowFightCount)
        {
            if (heroCount >= 5)
            {
                string str = ManualLangCommon.GetString(31002);
                AlertHelper.ShowAlert(str, null, ConfirmHandle, null);
            }
            else
            {
                string str = ManualLangCommon.GetString(31009);
                AlertHelper.ShowAlert(str, null, ConfirmHandle, null);
            }
        }
        else
        {
            ConfirmHandle(null);
        }
    }

    /// <summary>
    /// PVE and trial types start the current PVE battle with this team unless energy is short. In
    /// that case the function menu opens and the method returns without setting IsTeamInitOk. Arena
    /// selection expects paramData.param to be a boxed int enemy id and closes the UI after
    /// sending; expedition expects a boxed byte.
    /// </summary>
    public void ConfirmHandle(object data)
    {
        UserFootprintHelper.SetFootprint(UserFootprintType.FirstPressFightBtn);
        switch (paramData.selectType)
        {
            case TeamSelectType.PVE:
            case TeamSelectType.Trial_Mo_Mian:
            case TeamSelectType.Trial_Wuli_Mian:
            case TeamSelectType.Trial_Femal:
                byte _teamType = GetTeamType(paramData.selectType);

                PVEBattle battle = GameBattleManager.GetInstance().CurBattle as PVEBattle;
                battle.InitChanllenger(GameRolePlayer.GetInstance().teamManager.GetTeam(_teamType));

                if (battle.BattlePlot != null)
                {
                    // The energy needed is join cost plus battle cost; for example, 2 + 6 = 8 must
                    // not exceed the player's energy count.
                    int cost = battle.BattlePlot.joinEnergyCost + battle.BattlePlot.energyCost;
                    if (cost > GameRolePlayer.GetInstance().energyManager.Count)
                    {
                        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.FunctionMenu, 2, null, null));
                        return;
                    }
                }

                battle.SendBattleStartMessage();
                break;
            case TeamSelectType.SelectArenaTeam:
                int enemyId = (int)paramData.param;
                string heroInfo = GetRoleHeroInfo(fightHeroList);
                Module.SendArenaBattleMessage(heroInfo, enemyId);
                Close(null);
                break;
            case TeamSelectType.Expedition:
                Module.SendExpeditionBattleStartMessage((byte)paramData.param);
                break;
        }

        GuideSystem.GetInstance().IsTeamInitOk = true;
    }

    /// <summary>
    /// Acts only for arena adjustment: with at least one hero, the ids are written as one
    /// comma-separated string into message 46 and sent.
    /// </summary>
    private void Confirm()
    {
        switch (paramData.selectType)
        {
            case TeamSelectType.AdjustArenaTeam:
                {
                    if (fightHeroList.Count <= 0)
                    {
                        string openStr33008 = ManualLangCommon.GetString(33008);
                        AlertHelper.ShowTextAlert(openStr33008, 2f);
                        return;
                    }

                    string heroInfo = GetHeroInfo(fightHeroList);
                    MessageBase armyMark = NetworkManager.GetInstance().GetMessage(46);
                    armyMark.writeUTF(heroInfo);
                    NetworkManager.GetInstance().SendMessage(armyMark);
                }
                break;
        }
    }

    private void ItemTap0()
    {
        ItemTap(0);
    }

    private void ItemTap1()
    {
        ItemTap(1);
    }

    private void ItemTap2()
    {
        ItemTap(2);
    }

    private void ItemTap3()
    {
        ItemTap(3);
    }

    private void ItemTap4()
    {
        ItemTap(4);
    }

    /// <summary>
    /// ItemTap0 to ItemTap4 each remove the hero in the matching slot. The guide flag is cleared
    /// before ThrowGuideEvt works it out again.
    /// </summary>
    private void ItemTap(int index)
    {
        RemoveItem(index);
        GuideSystem.GetInstance().IsTeamInitOk = false;
        ThrowGuideEvt(null);
    }


    /// <summary>
    /// Each handler refilters the list by position and keeps the select type's own filters.
    /// </summary>
    private void OnShowAllBtnHandle()
    {
        RefreshHeroList(HeroPostionFilterType.All);
    }

    private void OnShowFrontBtnHandle()
    {
        RefreshHeroList(HeroPostionFilterType.Front);
    }

    private void OnShowMiddleBtnHandle()
    {
        RefreshHeroList(HeroPostionFilterType.Middle);
    }

    private void OnShowBehindBtnHandle()
    {
        RefreshHeroList(HeroPostionFilterType.Behind);
    }

    /// <summary>
    /// Starts from free heroes only and applies the select type's extra filter: sex 0 for
    /// Trial_Femal, level 20 or higher for Expedition. The position filter comes last.
    /// </summary>
    private List<RoleHero> GetHeroList(HeroPostionFilterType filter)
    {
        GameHeroManager heroM = GameRolePlayer.GetInstance().heroManager;
        List<RoleHero> heroList = heroM.StateFilter(HeroStateFilterType.OnlyFree);
        if (paramData.selectType == TeamSelectType.Trial_Femal)
        {
            heroList = FilterSex(heroList, 0);
        }
        else if (paramData.selectType == TeamSelectType.Expedition)
        {
            heroList = FilterLevel(heroList, 20);
        }
        List<RoleHero> currentList = GameHeroManager.PositionFilter(filter, heroList);
        return currentList;
    }

    /// <summary>
    /// Sorts by descending fight power before filling the list, then resets the scroll bar and lays
    /// the container out under the filter banner.
    /// </summary>
    private void RefreshHeroList(HeroPostionFilterType filter, bool select = true)
    {
        List<RoleHero> currentList = GetHeroList(filter);
        currentList.Sort(TeamHeroShowCompare);
        SetContainerData(_heroContainer, currentList.ToArray(), select);
        SetFilterinfo(paramData.selectType);

        _scrollBar.value = 0;
        DoLayout();
    }

    /// <summary>
    /// Sets the banner text for filtered types; every other type gets an empty string.
    /// </summary>
    private void SetFilterinfo(TeamSelectType filter)
    {
        string info = string.Empty;
        switch (filter)
        {
            case TeamSelectType.Trial_Femal:
                info = ManualLangCommon.GetString(3302);
                break;
            case TeamSelectType.Trial_Mo_Mian:
                info = ManualLangCommon.GetString(3300);
                break;
            case TeamSelectType.Trial_Wuli_Mian:
                info = ManualLangCommon.GetString(3301);
                break;
            case TeamSelectType.Expedition:
                info = ManualLangCommon.GetString(3303);
                break;
            default:
                break;
        }

        _lab_filterinfo.text = info;
    }

    /// <summary>
    /// These must be the same types SetFilterinfo gives text to, because DoLayout shows the banner
    /// only for them.
    /// </summary>
    private bool IsHaveFilter(TeamSelectType filter)
    {
        switch (filter)
        {
            case TeamSelectType.Expedition:
            case TeamSelectType.Trial_Mo_Mian:
            case TeamSelectType.Trial_Wuli_Mian:
            case TeamSelectType.Trial_Femal:
                return true;
            default:
                return false;
        }
    }

    private List<RoleHero> FilterSex(List<RoleHero> list, sbyte sex)
    {
        List<RoleHero> res = new List<RoleHero>();
        foreach (RoleHero item in list)
        {
            if (item.Sex == sex)
            {
                res.Add(item);
            }
        }
        return res;
    }

    private List<RoleHero> FilterLevel(List<RoleHero> list, short level)
    {
        List<RoleHero> res = new List<RoleHero>();
        foreach (RoleHero item in list)
        {
            if (item.Level >= level)
            {
                res.Add(item);
            }
        }
        return res;
    }

    /// <summary>
    /// Shows and restarts every slot effect. Each effect hides itself when its animation completes.
    /// </summary>
    private void PlayFullFx()
    {
        foreach (UISpriteAnimation anim in heroFullFxList)
        {
            NGUITools.SetActive(anim.gameObject, true);
            anim.Reset();
        }
    }

    private void HandleOnAnimComplete(UISpriteAnimation anim)
    {
        NGUITools.SetActive(anim.gameObject, false);
    }

    /// <summary>
    /// Sums fightPower over the selected heroes, for example 1200 + 800 = 2000, and gives 0 when
    /// none are selected.
    /// </summary>
    private int CalcFightPower()
    {
        int power = 0;
        foreach (GameHero hero in fightHeroList)
        {
            power += hero.fightPower;
        }
        return power;
    }

    private void RefreshFightPower()
    {
        int power = CalcFightPower();
        _fightPowerLabel.text = power.ToString();
    }

    /// <summary>
    /// Logs team 1's hero ids, and also reassigns currentTeam to team 1.
    /// </summary>
    private void PrintHero()
    {
        GameTeamManager teamManager = GameRolePlayer.GetInstance().teamManager;
        currentTeam = teamManager.GetTeam(1);
        GameHero[] array = currentTeam.ToArray();
        foreach (var i in array)
        {
            Debug.Log("PrintHero[" + i.heroId + "]");
        }
        Debug.Log("Print end");
    }

    /// <summary>
    /// Shows the banner only for filtered types and places the container at the banner's y, lowered
    /// by the banner's height when it is visible. Example: a banner at y 200 with height 40 puts
    /// the container at y 160; without the banner it stays at 200.
    /// </summary>
    private void DoLayout(bool isResetPos = true)
    {
        bool isHaveLayer = IsHaveFilter(paramData.selectType);

        Vector3 v = _sprite_filterinfo.transform.localPosition;
        Vector3 v1 = _heroContainer.gameObject.transform.localPosition;
        float pY = v.y;

        NGUITools.SetActive(_sprite_filterinfo.gameObject, isHaveLayer);
        if (isHaveLayer)
        {
            pY -= _sprite_filterinfo.height;
        }
        _heroContainer.gameObject.transform.localPosition = new Vector3(v1.x, pY, v1.z);
        if (isResetPos)
        {

            _heroContainer.Reposition();
        }
    }

    /// <summary>
    /// Joins hero ids with commas in slot order, so heroes 3 and 7 give "3,7". An empty list gives
    /// an empty string.
    /// </summary>
    public string GetHeroInfo(List<GameHero> heroList)
    {
        string heroInfo = string.Empty;
        foreach (var key in heroList)
        {
            heroInfo += key.heroId.ToString();
            heroInfo += ",";
        }
        if (heroInfo.Length > 0)
        {
            heroInfo = heroInfo.Remove(heroInfo.Length - 1);
        }

        return heroInfo;
    }

    /// <summary>
    /// Writes each hero as roleId,heroId and joins the entries with semicolons, with the trailing
    /// separator removed. For role 9 and heroes 3 and 7 the result is "9,3;9,7".
    /// </summary>
    public string GetRoleHeroInfo(List<GameHero> heroList)
    {
        string heroInfo = string.Empty;
        foreach (var key in heroList)
        {
            heroInfo += GameRolePlayer.GetInstance().roleId;
            heroInfo += ",";
            heroInfo += key.heroId.ToString();
            heroInfo += ";";
        }
        if (heroInfo.Length > 0)
        {
            heroInfo = heroInfo.Remove(heroInfo.Length - 1);
        }

        return heroInfo;
    }

    /// <summary>
    /// Sorts by descending fightPower, so 500 comes before 300, and equal powers compare as 0.
    /// </summary>
    public int TeamHeroShowCompare(GameHero X, GameHero Y)
    {
        if (X.fightPower > Y.fightPower)
        {
            return -1;
        }
        else if (X.fightPower < Y.fightPower)
        {
            return 1;
        }
        return 0;
    }
}
