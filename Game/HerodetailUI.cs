/*
 * Runs a hero detail popup for one RoleHero, built from four panels: equipment, card, stat detail
 * and skill list. The auto-assembly callbacks and ManualAssembleUI collect widgets by name. OnOpen
 * then fills every panel through the SetData_ methods and subscribes to hero, bag and skill-point
 * events, and OnClose removes the hero and popup subscriptions. Each hero event re-runs only the
 * SetData_ methods it affects. A snapshot of property totals lets the detail panel pop up "+N"
 * gains, and guide-system events target the first equipment slot or skill item that fits the
 * active guide step.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class HeroDetailUI : AStein2DUIBase
{
    /// <summary>
    /// Effect ids loaded in InitUI, so these effect resources stay referenced in resList while the
    /// view exists.
    /// </summary>
    public const int RES_UPGRADE_QUALITY_EFFECT = 20231;
    public const int RES_UPGRADE_STAR_EFFECT = 20231;

    /// <summary>
    /// Sub-panel ids. EnableSubUI maps them to the panel GameObjects and UpdateSubUIData maps them
    /// to the SetData_ methods; any other value does nothing in either method.
    /// </summary>
    public const int SubUI_Equip = 0;
    public const int SubUI_Card = 1;
    public const int SubUI_Detail = 2;
    public const int SubUI_Skill = 3;

    public const int SearchType_CanUpLvSkill = 0;
    public const int SearchType_CanEquip = 1;

    /// <summary>
    /// Child widget names. The OnAutoAssebled_ handlers and ManualAssembleUI compare widget names
    /// against these to decide which field receives each widget.
    /// </summary>
    public static class ComponentName
    {
        public const string EquipmentContainer = "equipment_container";
        public const string Equip_Skill = "skill_btn";
        public const string Equip_Detail = "detail_btn";
        public const string HeroStarContainer = "hero_star_container";
        public const string HeroName = "hero_name";
        public const string HeroType = "hero_type";
        public const string NameFrame = "name_frame";
        public const string BgName_Card = "hero_card_bg";
        public const string Detail_Score = "lab_score";
        public const string Detail_Info = "lab_detail";
        public const string Detail_ScoreName = "lab_scorename";
        public const string Skill_Container = "skill_container";
        public const string Skill_CD = "lab_skillCD";
        public const string Skill_Point = "lab_skillNum";
        public const string NameEquip = "equipment_and_options";
        public const string NameCard = "hero_card";
        public const string NameDetail = "hero_detail";
        public const string NameSkill = "hero_skill";
    }

    /// <summary>
    /// Sprite names for the attribute icon, picked by UpdateHeroProperty for propertyType 0, 1 and
    /// 2 respectively.
    /// </summary>
    public static class HeroPropertyIconName
    {
        public const string Power = "hero_type_str";
        public const string Agility = "hero_type_agi";
        public const string Intelligence = "hero_type_int";
    }

    /// <summary>
    /// Hero being shown. OnOpen keeps the previous value when its parameter is not a RoleHero, so a
    /// reopen without data shows the last hero.
    /// </summary>
    private RoleHero _hero;

    //subUI
    public GameObject EquipGo;
    public GameObject DetailGo;
    public GameObject CardGo;
    public GameObject SkillGo;

    //equipment_and_options
    private UISprite _upGradeSprite;
    private UISprite _advanceSprite;

    private UIToggle _togDetail;
    private UIToggle _togSkill;
    private UIButton _btnUpGrade;
    private UILabel _labDetail;
    private UILabel _labSkill;

    //hero_equip 
    private SUIFactoryContainer _equipmentContainer;
    private UIPopUpItemPool _popupPool_Icon;

    //hero_card
    private UILabel _heroName;
    private UILabel _soulStoneNum;
    private UISprite _nameFrame;
    private UISprite _propertyTypeSprite;
    private UIProgressBar _soulStoneProgressBar;
    private SUIFactoryContainer _heroStarContainer;
    private SUICharacterWidget _characterWidget;
    private ItemCell _stoneCell;
    /// <summary>
    /// Handler currently attached to the character widget's EffectViewEvent. It is kept so that
    /// PlayHeroCardEffect and the effect callbacks can detach it before or after another effect.
    /// </summary>
    private EffectViewEventDelegate _oldEffectViewEventHadler;

    //hero_detail
    private UILabel _detailInfo;
    private UILabel fightPower;
    private UILabel fightPowerName;
    private UIScrollView _scrollView_Detail;

    private UIPopUpItemPool _heroPopupPool;
    /// <summary>
    /// Snapshot of each displayed property's rounded-up total, keyed by property type.
    /// OnPropertyChange compares fresh values against it to pop up gains, then stores the new
    /// values.
    /// </summary>
    private Dictionary<Int32, Int32> _heroSumproperty = new Dictionary<Int32, Int32>();

    //hero_skill
    private UILabel _skillPoint;
    private UILabel _skillCD;
    private SUIFactoryContainer _skillList;

    private UIPopUpItemPool _levelUpPopupItemPool;
    /// <summary>
    /// Cached world position of the skill level-up popup pool. Vector3.zero means it has not been
    /// read yet, so OnTriggerUpLevelSkillAlert fills it on first use.
    /// </summary>
    private Vector3 _LeveUpPopUPPoolPos = Vector3.zero;

    /// <summary>
    /// Resource handles obtained by LoadRes, released and emptied together by ReleaseRes.
    /// </summary>
    private List<ASteinResourceBase> resList = new List<ASteinResourceBase>();

    /// <summary>
    /// The owning module cast to HeroInfoModule. The as-cast yields null when _module is another
    /// type.
    /// </summary>
    private HeroInfoModule Module
    {
        get { return _module as HeroInfoModule; }
    }

    public override float Thickness
    {
        get
        {
            return 20f;
        }
    }

    public override SteinUILayer ownerLayer
    {
        get
        {
            return SteinUILayer.SecondPopup;
        }
    }

    public override bool UseUIStack
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Loads the effect resources up front through LoadRes so they stay referenced in resList.
    /// </summary>
    protected override void InitUI()
    {
        GameEffectManager.GetInstance().InitRes();
        LoadRes(SteinResType.Effect, RES_UPGRADE_QUALITY_EFFECT);
        LoadRes(SteinResType.Effect, RES_UPGRADE_STAR_EFFECT);
    }

    /// <summary>
    /// Order matters here. The hero is resolved first, then panels are filled, then event
    /// subscriptions are made, and the property snapshot is taken last.
    /// </summary>
    public override void OnOpen(object param)
    {
        base.OnOpen(param);

        // A parameter that is not a RoleHero, including null, leaves _hero untouched; only a new
        // hero replaces it and refreshes the cached soul-stone cell.
        RoleHero hero = param as RoleHero;
        if (hero != null)
        {
            _hero = hero;
            ChangeStone(_hero.SoulStoneId);
        }

        if (_hero == null)
        {
            Debug.LogError("Open HerDetailUI need RoleHero Data");
            return;
        }

        ClearAllPopupPool();

        // Hero id 191 records a user footprint when its detail view opens; OnClose records the
        // matching close footprint.
        if(_hero.heroId == 191)
        {
            UserFootprintHelper.SetFootprint(UserFootprintType.FirstOpenCocoDetail);
        }

        // The skill and detail panels are switched on before all four panels are filled, and the
        // skill panel is hidden again afterwards. This leaves equipment, card and detail visible,
        // with the detail toggle selected and the skill toggle cleared.
        EnableSubUI(SubUI_Skill, true);
        EnableSubUI(SubUI_Detail, true);
        UpdateSubUIData(SubUI_Equip);
        UpdateSubUIData(SubUI_Card);
        UpdateSubUIData(SubUI_Detail);
        UpdateSubUIData(SubUI_Skill);
        EnableSubUI(SubUI_Skill, false);
        EnableSubUI(SubUI_Equip, true);
        EnableSubUI(SubUI_Card, true);
        EnableSubUI(SubUI_Detail, true);
        _togDetail.value = true;
        _togSkill.value = false;

        // Guide state is reset on every open. The skill-list flag follows the toggle, which is
        // false here, and both guide flags are set to 2, the same value HandleOnPressedEquipEvent
        // and OnUIStackShow assign.
        GuideSystem.GetInstance().IsShowingHeroSkillList = _togSkill.value;
        GuideSystem.GetInstance().IsPressedEquipBtn = false;
        GuideSystem.GetInstance().Flag_Equip = 2;
        GuideSystem.GetInstance().Flag_WayToGet = 2;

        UpdateEquipToggleBtnTextColor();

        // Hero events drive the partial refreshes in OnHeroQualityChangedHander and
        // HandlebasePropertyUpdateEvt; OnClose removes both handlers.
        _hero.OnSteinCharacterModelEvent += OnHeroQualityChangedHander;
        _hero.basePropertyUpdateEvt += HandlebasePropertyUpdateEvt;

        // Removing before adding keeps exactly one bag-count subscription even when OnOpen runs
        // several times.
        AddListner_BagItemNumChange(false);
        AddListner_BagItemNumChange(true);

        // The snapshot is taken only after SetData_Detail has already run above. The snapshot was
        // empty at that point, so opening shows no gain popups, and later changes compare against
        // these values.
        InitHeroBaseReferenceData(_hero);

        // Removing each popup handler before adding it prevents a second subscription when OnOpen
        // repeats; OnClose removes them again.
        _popupPool_Icon.OnPopupEvent -= OnEquipEffectOK;
        _popupPool_Icon.OnPopupEvent += OnEquipEffectOK;
        _heroPopupPool.OnPopupEvent -= OnHeroPropertyOK;
        _heroPopupPool.OnPopupEvent += OnHeroPropertyOK;
    }

    /// <summary>
    /// Detaches the hero handlers, frees the 3D character widget, empties the property snapshot and
    /// all popups, and clears the equipment list before SteinFreeMem runs.
    /// </summary>
    public override void OnClose(object param)
    {
        base.OnClose(param);

        if (_hero != null)
        {
            _hero.OnSteinCharacterModelEvent -= OnHeroQualityChangedHander;
            _hero.basePropertyUpdateEvt -= HandlebasePropertyUpdateEvt;

            if (_hero.heroId == 191)
            {
                UserFootprintHelper.SetFootprint(UserFootprintType.FirstCloseCocoDetail);
            }
        }

        if (_characterWidget != null)
        {
            _characterWidget.Release();
        }

        ClearHeroBaseReferenceData();

        _popupPool_Icon.OnPopupEvent -= OnEquipEffectOK;
        _heroPopupPool.OnPopupEvent -= OnHeroPropertyOK;

        ClearAllPopupPool();
        _equipmentContainer.ClearContents();
        SteinGeneralUtils.SteinFreeMem();
    }

    public override void OnOpenComplete(object param)
    {
        base.OnOpenComplete(param);

        // Guide events are raised once opening has completed; the lookups read the equipment and
        // skill items filled during OnOpen.
        TryToThrowGuideEvent();
    }

    public override void OnUIStackShow()
    {
        // If Flag_Equip is 1 when this view returns to the top of the UI stack, the guide flags
        // are reset to 2 and the guide checks run again.
        if (GuideSystem.GetInstance().Flag_Equip == 1)
        {
            GuideSystem.GetInstance().Flag_Equip = 2;
            GuideSystem.GetInstance().Flag_WayToGet = 2;
            TryToThrowGuideEvent();
        }
        base.OnUIStackShow();
    }

    public override void OnUIStackHide()
    {
        base.OnUIStackHide();

        // Popups still in flight are dropped when another view covers this one.
        ClearAllPopupPool();
    }

    private void ClearAllPopupPool()
    {
        _popupPool_Icon.Clear(true);
        _heroPopupPool.Clear(true);
        _levelUpPopupItemPool.Clear(true);
    }

    /// <summary>
    /// Guide checks run in priority order. Guide 18 or 21 targets the first equippable slot.
    /// Otherwise guide 100 targets the first slot with a way to get. Otherwise guide 16 with a
    /// quality upgrade available, or guide 17 with an upgradable skill, raises OnUIOpenComplete for
    /// this view.
    /// </summary>
    private void TryToThrowGuideEvent()
    {
        if (GuideSystem.GetInstance().IsOpenGuide(18)
            || GuideSystem.GetInstance().IsOpenGuide(21))
        {
            TryToThrowCanEquipEvent();
        }
        else if (GuideSystem.GetInstance().IsOpenGuide(100))
        {
               TryToThrowWayToGet();
        }
        else
        {
            bool upgradeQuality = GuideSystem.GetInstance().IsOpenGuide(16)
                && _hero.CanUpLevelQuality;
            bool upgradeSkill = GuideSystem.GetInstance().IsOpenGuide(17)
                && _hero.skillList.FindCanUpgradeSkill() != null;
            if ( upgradeQuality || upgradeSkill )
            {
                GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.OnUIOpenComplete, new UIGuideEventData(this, SteinModuleId.HeroInfo, 1));
            }
        }
    }

    /// <summary>
    /// Only fight-power changes refresh the detail panel here; other base-property updates are
    /// ignored.
    /// </summary>
    private void HandlebasePropertyUpdateEvt(HeroBasePropertyUpdateType type, int oldValue, int newValue)
    {
        if (type == HeroBasePropertyUpdateType.FightPower)
        {
            SetData_Detail();
        }
    }

    /// <summary>
    /// Each event type refreshes only the panels it touches. For example, CurExpUpdate redraws the
    /// detail text alone, LevelUp redraws detail and skills, and event types not listed do nothing.
    /// </summary>
    private void OnHeroQualityChangedHander(SteinCharacterModelEventType eventType, GameHero model, object param = null)
    {
        switch (eventType)
        {
            // A quality upgrade refreshes every panel, then flies each equipment icon into the
            // popup pool; OnEquipEffectOK opens the success view when the grid-5 flight ends.
            case SteinCharacterModelEventType.QualityUpdate:
                UpdateHeroQuality(model.Quality);
                SetData_Equip();
                SetData_Detail();
                SetData_Skill();
                SetData_Card();
                StartEatEquipEffect();
                break;
            case SteinCharacterModelEventType.EquipChange:
                SetData_Equip();
                SetData_Detail();
                // An equipment change can make a quality upgrade possible, so guide 16 is raised
                // again and the upgrade mask is re-evaluated.
                if (GuideSystem.GetInstance().IsOpenGuide(16) && _hero.CanUpLevelQuality)
                {
                    GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.OnUIOpenComplete, new UIGuideEventData(this, SteinModuleId.HeroInfo, 1));
                }
                if (_hero != null)
                    NGUITools.SetActive(_upGradeSprite.gameObject, _hero.CanUpLevelQuality);
                break;
            case SteinCharacterModelEventType.CurExpUpdate:
                SetData_Detail();
                break;
            case SteinCharacterModelEventType.LevelUp:
                SetData_Detail();
                SetData_Skill();
                break;
            case SteinCharacterModelEventType.StarLevelUp:
                SetData_Detail();
                SetData_Card();
                // A star upgrade opens the star success view directly after refreshing detail and
                // card.
                Module.OpenGradeStarSucssed(_hero);
                break;
            case SteinCharacterModelEventType.RefreshSkillList:
                SetData_Skill();
                break;
        }
    }

    /// <summary>
    /// An unknown id leaves go null, so nothing changes.
    /// </summary>
    private void EnableSubUI(int subUIID, bool isOpen)
    {
        GameObject go = null;
        switch (subUIID)
        {
            case SubUI_Card:
                go = CardGo;
                break;
            case SubUI_Detail:
                go = DetailGo;
                break;
            case SubUI_Skill:
                go = SkillGo;
                break;
            case SubUI_Equip:
                go = EquipGo;
                break;
        }

        if (go != null)
        {
            NGUITools.SetActive(go, isOpen);
        }
    }

    private void UpdateSubUIData(int subUIID)
    {
        switch (subUIID)
        {
            case SubUI_Card:
                SetData_Card();
                break;
            case SubUI_Detail:
                SetData_Detail();
                break;
            case SubUI_Skill:
                SetData_Skill();
                break;
            case SubUI_Equip:
                SetData_Equip();
                break;
        }
    }

    /// <summary>
    /// Panels and popup pools are looked up by fixed child names. Each pool child is expected to
    /// exist, since its GetComponent result is used without a check.
    /// </summary>
    protected override void ManualAssembleUI()
    {
        EquipGo = GetGameObjectInChildren(ComponentName.NameEquip);
        DetailGo = GetGameObjectInChildren(ComponentName.NameDetail);
        CardGo = GetGameObjectInChildren(ComponentName.NameCard);
        SkillGo = GetGameObjectInChildren(ComponentName.NameSkill);
        GameObject GOtemp = GetGameObjectInChildren("popuppool");
        _heroPopupPool = GOtemp.GetComponent<UIPopUpItemPool>();
        GOtemp = GetGameObjectInChildren("popuppool_upquality");
        _popupPool_Icon = GOtemp.GetComponent<UIPopUpItemPool>();
        GOtemp = GetGameObjectInChildren("popuppool_skilluplevel");
        _levelUpPopupItemPool = GOtemp.GetComponent<UIPopUpItemPool>();
    }

    /// <summary>
    /// Every assembled widget is offered to all four panel handlers. Each handler keeps only the
    /// widgets whose type and name it recognizes and ignores the rest.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);

        OnAutoAssebled_Detail(widgetType, widget);
        OnAutoAssebled_Skill(widgetType, widget);
        OnAutoAssebled_Equip(widgetType, widget);
        OnAutoAssebled_Card(widgetType, widget);
    }

    protected void OnAutoAssebled_Equip(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Container:
                SUIContainerWidget w1 = widget as SUIContainerWidget;
                switch (w1.container.name)
                {
                    case ComponentName.EquipmentContainer:
                        _equipmentContainer = w1.container;
                        // The equipment container builds ListItem_HeroEquip items from the named
                        // prefab, and its item events go to HandleOnPressedEquipEvent.
                        SetPrefab<ListItem_HeroEquip>(_equipmentContainer, "listitem_item_heroequip_big", Module);
                        _equipmentContainer.OnItemEvent += HandleOnPressedEquipEvent;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget w2 = widget as SUILableWidget;
                switch (w2.lable.name)
                {
                    case "detail_btn_lable":
                        _labDetail = w2.lable;
                        break;
                    case "skill_btn_lable":
                        _labSkill = w2.lable;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget w3 = widget as SUISpriteWidget;
                switch (w3.sprite.name)
                {
                    case "mask_advance":
                        _advanceSprite = w3.sprite;
                        break;
                    case "mask_upgrade":
                        _upGradeSprite = w3.sprite;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Button:
                SUIButtonWidget w = widget as SUIButtonWidget;
                switch (w.button.name)
                {
                    case "advance_btn":
                        break;
                    // The detail and skill buttons are read as UIToggle components on the same
                    // GameObject; their values drive the panel switching in OnDetailsBtnHandle and
                    // OnSkillBtnHandle.
                    case "detail_btn":
                        UIButton b = w.button as UIButton;
                        _togDetail = ((Component)b).gameObject.GetComponent<UIToggle>();
                        break;
                    case "skill_btn":
                        UIButton b1 = w.button as UIButton;
                        _togSkill = ((Component)b1).gameObject.GetComponent<UIToggle>();
                        break;
                    case "upgrade_btn":
                        _btnUpGrade = w.button as UIButton;
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Equipment state is recomputed before EquipmentArr is read, and the list is rebuilt from
    /// scratch. The advance and upgrade masks show only while a star or quality upgrade is
    /// currently possible.
    /// </summary>
    private void SetData_Equip()
    {
        _hero.UpdateEquipState();
        _equipmentContainer.ClearContents();
        _equipmentContainer.SetContents(_hero.EquipmentArr);
        _equipmentContainer.Reposition();
        NGUITools.SetActive(_advanceSprite.gameObject, _hero.CanUpgradeStar);
        NGUITools.SetActive(_upGradeSprite.gameObject, _hero.CanUpLevelQuality);
    }

    /// <summary>
    /// The detail and skill panels exclude each other but may both be hidden. Turning skill on
    /// while detail is on hides detail and clears its toggle; turning skill off just hides the
    /// skill panel. When the panel is shown, the first upgradable skill is offered to the guide.
    /// </summary>
    private void OnSkillBtnHandle()
    {
        bool show = _togSkill.value;

        if (show && _togDetail.value)
        {
            EnableSubUI(SubUI_Detail, false);
            _togDetail.value = false;
        }

        EnableSubUI(SubUI_Skill, show);
        UpdateEquipToggleBtnTextColor();

        GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.GuideTargetClick, new WidgetGuideEventData(this, DynamicUIControlData.WidgetType.Button, ComponentName.Equip_Skill));
        GuideSystem.GetInstance().IsShowingHeroSkillList = show;
        if (show) TryToThrowShowSkillListEvent();
    }

    /// <summary>
    /// At full star level only an alert is shown; otherwise the request goes to Module.SummonHero.
    /// </summary>
    private void OnAdvancedBtnHandle()
    {
        if (_hero.IsFullStarLevel)
        {
            AlertHelper.ShowTextAlert(ManualLangCommon.GetString(8688), 2f);
        }
        else
        {
            Module.SummonHero(_hero, false);
        }
    }

    /// <summary>
    /// Mirror of OnSkillBtnHandle for the detail toggle. After the switch, the skill-list guide
    /// flag is synced to the skill toggle's value.
    /// </summary>
    private void OnDetailsBtnHandle()
    {
        bool show = _togDetail.value;

        if (show && _togSkill.value)
        {
            EnableSubUI(SubUI_Skill, false);
            _togSkill.value = false;
        }

        EnableSubUI(SubUI_Detail, show);
        UpdateEquipToggleBtnTextColor();

        GuideSystem.GetInstance().IsShowingHeroSkillList = _togSkill.value;
        GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.GuideTargetClick, new WidgetGuideEventData(this, DynamicUIControlData.WidgetType.Button, ComponentName.Equip_Skill));
    }

    /// <summary>
    /// Checks run in order: full quality, then incomplete equipment, and each stops with an alert.
    /// Only a hero with all equipment and room to rise sends the upgrade request, prepares the
    /// module's upgrade data and reports the guide click.
    /// </summary>
    private void OnUpgradeBtnHandle()
    {
        if (_hero.IsFullQuality)
        {
            AlertHelper.ShowTextAlert(ManualLangCommon.GetString(8686), 2f);
        }
        else if (!_hero.IsFullEquip())
        {
            AlertHelper.ShowTextAlert(ManualLangCommon.GetString(8687), 2f);
        }
        else
        {
            Module.SendHeroUpdateQulityMessage(_hero);
            Module.InitUpgradeQualityData(_hero);
            GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.GuideTargetClick, new WidgetGuideEventData(this, DynamicUIControlData.WidgetType.Button, "upgrade_btn"));
        }
    }

    /// <summary>
    /// Only event op 0 is handled. It resets the guide flags, records a footprint when the slot
    /// holds an equippable item, and opens HeroInfo view 5 with the hero and the cell.
    /// </summary>
    private void HandleOnPressedEquipEvent(int eventOp, ASUIItemBase item)
    {
        if (eventOp == 0)
        {
            GuideSystem.GetInstance().IsPressedEquipBtn = false;
            GuideSystem.GetInstance().Flag_Equip = 2;
            GuideSystem.GetInstance().Flag_WayToGet = 2;

            HeroEquipCell cell = (item.GetData() as HeroEquipCell);
            if (cell.State == EquipCellState.HaveEquip_CanEquip)
            {
                UserFootprintHelper.SetFootprint(UserFootprintType.FirstPressCanEquipItem);
            }
            HeroEquipDetailData data = new HeroEquipDetailData(_hero, cell);
            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.HeroInfo, 5, data));
        }
    }

    /// <summary>
    /// True subscribes and false unsubscribes; OnOpen calls both to avoid duplicate subscriptions.
    /// </summary>
    private void AddListner_BagItemNumChange(bool isAdd)
    {
        if (isAdd)
        {
            GameRolePlayer.GetInstance().itemManager.OnItemNumChange += OnBagItemNumChangeHandler;
        }
        else
        {
            GameRolePlayer.GetInstance().itemManager.OnItemNumChange -= OnBagItemNumChangeHandler;
        }
    }

    /// <summary>
    /// A bag count change only recomputes the hero's equipment state; the list is not redrawn here.
    /// </summary>
    private void OnBagItemNumChangeHandler(int itemId, int num)
    {
        _hero.UpdateEquipState();
    }

    /// <summary>
    /// Entries 10 and 11 of the UI color map serve as the selected and unselected label colors.
    /// </summary>
    private void UpdateEquipToggleBtnTextColor()
    {
        Color selectColor = ColorUtils.UIColor_MAP[10];
        Color unSelectColor = ColorUtils.UIColor_MAP[11];
        _labDetail.color = _togDetail.value ? selectColor : unSelectColor;
        _labSkill.color = _togSkill.value ? selectColor : unSelectColor;
    }

    /// <summary>
    /// Starts one flying icon per equipment list item, using the count read before the loop.
    /// </summary>
    private void StartEatEquipEffect()
    {
        for (int i = 0, count = _equipmentContainer.Count; i < count; i++)
        {
            ASUIItemBase item = _equipmentContainer.GetItem(i);
            StartOneEatEquipEffect(item);
        }
    }

    /// <summary>
    /// The icon travels from the item's world position to the pool's position over 0.5, carrying
    /// the slot's cell data for OnEquipEffectOK to read back.
    /// </summary>
    private void StartOneEatEquipEffect(ASUIItemBase item)
    {
        ListItem_HeroEquip hItem = item as ListItem_HeroEquip;
        Vector3 lIconPos = hItem.gameObject.transform.position;
        Vector3 rIconPos = _popupPool_Icon.gameObject.transform.position;
        PopUpItemData data = new PopUpItemData(hItem.CellData, lIconPos, rIconPos, 0.5f);
        _popupPool_Icon.PopUp(data);
    }

    /// <summary>
    /// Popups without a HeroEquipCell are ignored. Only the cell with GridId 5 opens the quality
    /// success view, so the whole batch of flights triggers it once rather than once per slot.
    /// </summary>
    private void OnEquipEffectOK(UIPopUpItem item)
    {
        HeroEquipCell cell = item.Data as HeroEquipCell;
        if (cell == null)
        {
            return;
        }

        if (cell.GridId == 5)
        {
            Module.OpenGradeQualitySucssed(_hero);
        }
    }

    protected void OnAutoAssebled_Card(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget w1 = widget as SUILableWidget;
                switch (w1.lable.name)
                {
                    case ComponentName.HeroName:
                        _heroName = w1.lable;
                        break;
                    case "soul_stone_number":
                        _soulStoneNum = w1.lable;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Container:
                SUIContainerWidget w2 = widget as SUIContainerWidget;
                switch (w2.container.name)
                {
                    case ComponentName.HeroStarContainer:
                        _heroStarContainer = w2.container;
                        SetPrefab<ListItem_UISwitch>(_heroStarContainer, "hero_star_item_normal", Module);
                        break;
                }
                break;
            // Any progress bar widget is taken as the soul-stone bar without a name check, so the
            // last one assembled is kept.
            case DynamicUIControlData.WidgetType.ProgressBar:
                SUIProgressBarWidget w3 = widget as SUIProgressBarWidget;
                _soulStoneProgressBar = w3.progressbar;
                break;
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget w4 = widget as SUISpriteWidget;
                switch (w4.sprite.name)
                {
                    case ComponentName.HeroType:
                        _propertyTypeSprite = w4.sprite;
                        break;
                    case ComponentName.NameFrame:
                        _nameFrame = w4.sprite;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Character3D:
                _characterWidget = widget as SUICharacterWidget;
                break;
        }
    }

    /// <summary>
    /// Fills the name, stars, soul-stone counter, attribute icon and quality frame, then the 3D
    /// model. The model uses the first body-part resource and a background chosen by property type.
    /// </summary>
    private void SetData_Card()
    {
        _heroName.text = _hero.GetViewName();

        SetHeroStar(_hero.StarLevel);

        OnStoneNumChanged();

        UpdateHeroProperty(_hero.propertyType);

        UpdateHeroQuality(_hero.Quality);

        _characterWidget.SetCharacter(_hero.MainBipId, _hero.BodypardMap[0].resId, _hero.heroUIRotation, 5);
        _characterWidget.SetBackGround(GetBackgroundResId(_hero.propertyType), _hero.heroUISize, false);
        _characterWidget.layer = 12;
    }

    /// <summary>
    /// Builds one boolean per possible star, true for indices below the hero's current star level.
    /// For example, with MaxStarLevel 5 and star level 3 this gives true, true, true, false, false.
    /// </summary>
    private void SetHeroStar(int starLevel)
    {
        object[] starArr = new object[HeroPropertyCommon.MaxStarLevel];
        for (int i = 0; i < starArr.Length; i++)
        {
            starArr[i] = (i < _hero.StarLevel);
        }

        _heroStarContainer.SetContents(starArr);
        _heroStarContainer.Reposition();
    }

    /// <summary>
    /// Property types 0, 1 and 2 map to fixed background resource ids; any other type returns -1.
    /// </summary>
    private int GetBackgroundResId(int propertyType)
    {
        int colorSetID = -1;

        switch (propertyType)
        {
            case 0:
                colorSetID = 6134;
                break;
            case 1:
                colorSetID = 6135;
                break;
            case 2:
                colorSetID = 6136;
                break;
        }

        return colorSetID;
    }

    private void OnPurchaseSoulStonehandle()
    {
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.HeroInfo, 2, _hero));
    }

    /// <summary>
    /// Types other than 0, 1 and 2 leave the previous sprite in place.
    /// </summary>
    private void UpdateHeroProperty(int type)
    {
        switch (type)
        {
            case 0:
                _propertyTypeSprite.spriteName = HeroPropertyIconName.Power;
                break;
            case 1:
                _propertyTypeSprite.spriteName = HeroPropertyIconName.Agility;
                break;
            case 2:
                _propertyTypeSprite.spriteName = HeroPropertyIconName.Intelligence;
                break;
        }
    }

    /// <summary>
    /// The sbyte quality indexes the name-frame map directly.
    /// </summary>
    private void UpdateHeroQuality(sbyte quality)
    {
        _nameFrame.spriteName = HeroQualityGeneral.QUALITY_HERO_NAME_FRAME_MAP[quality];
    }

    private void OnAddSoule()
    {
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.HeroInfo, 2, _hero));
    }

    /// <summary>
    /// Caches the item cell for the given soul-stone id. The cast yields null when the manager
    /// returns something other than an ItemCell, and StoneCell then looks it up again.
    /// </summary>
    private void ChangeStone(int stoneId)
    {
        _stoneCell = null;
        _stoneCell = GameRolePlayer.GetInstance().itemManager.GetCell(stoneId) as ItemCell;
    }

    /// <summary>
    /// Looks up the hero's soul-stone cell lazily whenever nothing is cached.
    /// </summary>
    private ItemCell StoneCell
    {
        get
        {
            if (_stoneCell == null)
            {
                _stoneCell = GameRolePlayer.GetInstance().itemManager.GetCell(_hero.SoulStoneId);
            }
            return _stoneCell as ItemCell;
        }
    }

    /// <summary>
    /// Keeps at most one subscription of the handler on the soul-stone cell: it is removed first
    /// and added back only when isAdd is true. Reading StoneCell first fills the cache if needed.
    /// </summary>
    public void SeteStoneNumListner(bool isAdd, ItemNumChangeDele itemNumChangeHandler)
    {
        ItemCell cell = StoneCell;
        if (cell != null)
        {
            _stoneCell.OnItemNumChange -= itemNumChangeHandler;
        }

        if (!isAdd)
        {
            return;
        }

        if (_stoneCell != null)
        {
            _stoneCell.OnItemNumChange += itemNumChangeHandler;
        }
    }

    private void OnSoulNumChangedHandler(int itemId, int num)
    {
        OnStoneNumChanged();
    }

    /// <summary>
    /// At maximum star level the counter reads MAX and the bar is full. Otherwise it shows owned
    /// over required stones, so 12 owned of 30 needed gives "12/30", with the bar set from
    /// SoulNumProgress. The advance mask follows CanUpgradeStar in both cases.
    /// </summary>
    public void OnStoneNumChanged()
    {
        if (_hero.StarLevel >= HeroPropertyCommon.MaxStarLevel)
        {
            _soulStoneNum.text = "MAX";
            _soulStoneProgressBar.value = 1;
        }
        else
        {
            _soulStoneNum.text = _hero.SoulNum_InPlayerBag + "/" + _hero.StarLevelUpgradeSoulRequirement;
            _soulStoneProgressBar.value = _hero.SoulNumProgress;
        }

        if (_hero != null)
            NGUITools.SetActive(_advanceSprite.gameObject, _hero.CanUpgradeStar);
    }

    /// <summary>
    /// Swaps the effect handler so only the latest one listens, then plays the effect. A missing
    /// character widget skips both steps.
    /// </summary>
    private void PlayHeroCardEffect(int effectId, EffectViewEventDelegate effectViewEventHadler)
    {
        if (_characterWidget == null)
        {
            return;
        }
        _characterWidget.EffectViewEvent -= _oldEffectViewEventHadler;
        _characterWidget.EffectViewEvent += effectViewEventHadler;
        _oldEffectViewEventHadler = effectViewEventHadler;
        _characterWidget.PlayEffect(effectId);
    }

    /// <summary>
    /// Detaches the stored handler on any event so it fires once; only EndEvent opens the star
    /// success view.
    /// </summary>
    private void OnEffectHandler_UpgradeStar(EffectViewEventType type, object effect)
    {
        if (_characterWidget != null && _oldEffectViewEventHadler != null)
        {
            _characterWidget.EffectViewEvent -= _oldEffectViewEventHadler;
        }
        if (type == EffectViewEventType.EndEvent)
        {
            Module.OpenGradeStarSucssed(_hero);
        }
    }

    /// <summary>
    /// Same pattern as the star handler, opening the quality success view at EndEvent.
    /// </summary>
    private void OnEffectHandler_UpgradeQuality(EffectViewEventType type, object effect)
    {
        if (_characterWidget != null && _oldEffectViewEventHadler != null)
        {
            _characterWidget.EffectViewEvent -= _oldEffectViewEventHadler;
        }
        if (type == EffectViewEventType.EndEvent)
        {
            Module.OpenGradeQualitySucssed(_hero);
        }
    }

    /// <summary>
    /// Keeps each fetched resource in resList so ReleaseRes can release it later.
    /// </summary>
    protected void LoadRes(SteinResType type, int effectID)
    {
        ASteinResourceBase res = SteinResourceManager.GetInstance().GetResource(type, effectID);
        resList.Add(res);
    }

    /// <summary>
    /// Releases every held resource and empties the list, so a second call finds nothing to
    /// release.
    /// </summary>
    protected void ReleaseRes()
    {
        foreach (ASteinResourceBase res in resList)
        {
            res.Release();
        }
        resList.Clear();
    }

    protected void OnAutoAssebled_Detail(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget w1 = widget as SUILableWidget;
                switch (w1.lable.name)
                {
                    case ComponentName.Detail_Score:
                        fightPower = w1.lable;
                        break;
                    case ComponentName.Detail_ScoreName:
                        fightPowerName = w1.lable;
                        break;
                    case ComponentName.Detail_Info:
                        _detailInfo = w1.lable;
                        // The scroll view is the nearest UIScrollView parent of the detail label,
                        // or null when there is none; SetData_Detail resets it after each text
                        // change.
                        _scrollView_Detail = NGUITools.FindInParents<UIScrollView>(_detailInfo.transform);
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Rebuilds the detail text with one line per entry of HERO_DETAILVIEW_MAP, in its key order.
    /// It then resets the scroll, re-binds the soul-stone listener and checks for property gains.
    /// With no hero it returns immediately.
    /// </summary>
    private void SetData_Detail()
    {
        if (_hero == null)
        {
            return;
        }

        fightPowerName.text = ManualLangCommon.GetString(8680) + ":";
        fightPower.text = SkillUtils.CalcFightPower(_hero).ToString();

        StringBuilder sg = new StringBuilder();//sg UI信息

        foreach (int key in HeroPropertyCommon.HERO_DETAILVIEW_MAP.Keys)
        {
            sbyte type = (sbyte)key;

            string content = null;

            // Key -127 yields an empty string, which is appended as a blank separator line.
            if (type == -127)
            {
                content = string.Empty;
            }
            else
            {
                string value = GetDetailText(type, _hero);
                // Empty results become null so they add no line; GetProStr returns empty when base
                // plus bonus is zero.
                content = string.IsNullOrEmpty(value) ? null : value;
            }

            if (content != null)
            {
                sg.Append(content);
                sg.AppendLine();
            }
        }

        _detailInfo.text = sg.ToString();
        if (_scrollView_Detail != null)
        {
            _scrollView_Detail.ResetPosition();
        }

        // Re-binding here keeps a single soul-stone listener even though SetData_Detail runs on
        // many events.
        SeteStoneNumListner(false, OnSoulNumChangedHandler);
        SeteStoneNumListner(true, OnSoulNumChangedHandler);

        // Runs after the text refresh so that gains are compared against the snapshot taken in
        // OnOpen.
        OnPropertyChange(_hero);
    }

    /// <summary>
    /// Keys -5 to -1 show level, experience as current/max, and three growth rates rounded to two
    /// decimals. Property keys show the rounded-up base value, then the bonus over it in NGUI green
    /// markup: base 12 and total 15 give "Name : 12[00FF00]+3[-]". Unlisted keys return an empty
    /// string.
    /// </summary>
    private string GetDetailText(int properTy, RoleHero _hero)
    {
        string str = string.Empty;

        string name = HeroPropertyCommon.HERO_DETAILVIEW_MAP[properTy];

        switch (properTy)
        {
            case -5:
                str = GetProStr(name, _hero.Level.ToString());
                break;
            case -4:
                str = GetProStr(name, _hero.CurExp + "/" + _hero.MaxExp);
                break;
            case -3:
                str = GetProStr(name, Math.Round(_hero.StrengthGrowthRate, 2).ToString());
                break;
            case -2:
                str = GetProStr(name, Math.Round(_hero.AgilityGrowthRate, 2).ToString());
                break;
            case -1:
                str = GetProStr(name, Math.Round(_hero.IntelligenceGrowthRate, 2).ToString());
                break;

            case HeroPropertyType.MagicResistance:
            case HeroPropertyType.Power:
            case HeroPropertyType.Agility:
            case HeroPropertyType.Intelligence:
            case HeroPropertyType.MaxHp:
            case HeroPropertyType.PhysicialAtt:
            case HeroPropertyType.MagicAtt:
            case HeroPropertyType.PhysicialDef:
            case HeroPropertyType.MagicDef:
            case HeroPropertyType.HpRecover:
            case HeroPropertyType.MpRecover:
            case HeroPropertyType.Evade:
            case HeroPropertyType.PhysicalCrit:
            case HeroPropertyType.MagicCrit:
            case HeroPropertyType.Vampire:
            case HeroPropertyType.PhysicalArmor:
                int basePropertyValue = Mathf.CeilToInt(_hero.heroProperty.GetBaseProperty(properTy));
                int propertyValue = Mathf.CeilToInt(_hero.heroProperty.GetPropertyValue(properTy));
                int propertyDifValue = propertyValue - basePropertyValue;
                str = GetProStr(name, basePropertyValue, propertyDifValue);
                break;

            // Heal and MpDecrease are shown as percentages of the stored value divided by 100.
            // Base 250 and total 300 give "Name : 2.5%[00FF00]+0.5%[-]".
            case HeroPropertyType.Heal:
            case HeroPropertyType.MpDecrease:
                float baseDamageValue = Mathf.CeilToInt(_hero.heroProperty.GetBaseProperty(properTy));
                float damageValue = Mathf.CeilToInt(_hero.heroProperty.GetPropertyValue(properTy));
                float damageDifValue = damageValue - baseDamageValue;
                float basePercentValue = baseDamageValue / 100;
                float percentDifValue = damageDifValue / 100;
                str = GetProStr(name, basePercentValue, percentDifValue, false, true);
                break;
        }
        return str;
    }

    private string GetProStr(string name, string strValue)
    {
        return name + " : " + strValue;
    }

    /// <summary>
    /// Returns empty when the sum is zero so the caller drops the line. The bonus part, with its
    /// percent sign when isPersent is set, is added only when the bonus is non-zero.
    /// </summary>
    private string GetProStr(string name, float value, float additionalValuse, bool isUseFloat = false, bool isPersent = false)
    {
        if ((value + additionalValuse) == 0)
        {
            return string.Empty;
        }

        string str = name + " : " + GetFlotStr(value, isUseFloat);
        
        if (isPersent)
        {
            str += "%";
        }

        if (additionalValuse != 0)
        {
            str = str + "[00FF00]+" + GetFlotStr(additionalValuse, isUseFloat) + (isPersent ? "%" : string.Empty) + "[-]";
        }

        return str;
    }

    /// <summary>
    /// With useInt true the value is truncated toward zero. Otherwise whole numbers print unchanged
    /// and others are rounded to two decimals, so 3 gives "3" and 1.256 gives "1.26".
    /// </summary>
    private string GetFlotStr(float value, bool useInt)
    {
        string str = string.Empty;
        if (useInt)
        {
            str = ((int)value).ToString();
        }
        else
        {
            bool isInt = (value - (int)value) == 0;
            str = isInt ? value.ToString() : Math.Round(value, 2).ToString();
        }
        return str;
    }

    /// <summary>
    /// Stores the current rounded-up total of every non-negative detail key, skipping the
    /// display-only negative keys. The dictionary is cleared first so Add never meets an existing
    /// key.
    /// </summary>
    private void InitHeroBaseReferenceData(RoleHero hero)
    {
        _heroSumproperty.Clear();

        foreach (int key in HeroPropertyCommon.HERO_DETAILVIEW_MAP.Keys)
        {
            sbyte ke = (sbyte)key;
            if (ke < 0)
            {
                continue;
            }

            int value = Mathf.CeilToInt(hero.heroProperty.GetPropertyValue(ke));
            _heroSumproperty.Add(ke, value);
        }
    }

    private void ClearHeroBaseReferenceData()
    {
        _heroSumproperty.Clear();
    }

    /// <summary>
    /// While the hero list is refreshing, popups are dropped and the snapshot is left unchanged;
    /// with an empty snapshot nothing runs. Otherwise each new total is compared with the stored
    /// one, only increases pop up, and the snapshot is updated: old 100 and new 120 shows "+20" and
    /// stores 120.
    /// </summary>
    private void OnPropertyChange(RoleHero hero)
    {
        if (GameHeroManager.IsRefreshHeroList)
        {
            _heroPopupPool.Clear(false);
            return;
        }

        if (_heroSumproperty.Count <= 0)
        {
            return;
        }

        foreach (int key in HeroPropertyCommon.HERO_DETAILVIEW_MAP.Keys)
        {
            sbyte ke = (sbyte)key;
            if (ke < 0)
            {
                continue;
            }

            int newValue = Mathf.CeilToInt(hero.heroProperty.GetPropertyValue(ke));

            int oldValue = 0;
            int changeValue = 0;
            if (_heroSumproperty.ContainsKey(ke))
            {
                oldValue = _heroSumproperty[ke];
                changeValue = newValue - oldValue;
                _heroSumproperty[ke] = newValue;
            }
            else
            {
                // A property missing from the snapshot is added, and its whole value counts as the
                // gain.
                changeValue = oldValue = newValue;
                _heroSumproperty.Add(ke, newValue);
            }

            if (changeValue > 0)
            {
                OnTriggerPropertyChangeAlert(ke, changeValue);
            }
        }
    }

    /// <summary>
    /// The text is the property's display name plus the gain, rising from the pool position to 150
    /// units above it over 0.6.
    /// </summary>
    private void OnTriggerPropertyChangeAlert(sbyte type, int value)
    {
        string data = HeroPropertyCommon.HERO_DETAILVIEW_MAP[type] + "+" + value;
        Vector3 po = _heroPopupPool.transform.position;
        PopUpItemData info = new PopUpItemData(data, po, po + new Vector3(0, 150, 0), 0.6f);
        _heroPopupPool.PopUp(info);
    }

    private void OnHeroPropertyOK(UIPopUpItem item)
    {
    }

    protected void OnAutoAssebled_Skill(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget w1 = widget as SUILableWidget;
                switch (w1.lable.name)
                {
                    case ComponentName.Skill_CD:
                        _skillCD = w1.lable;
                        break;
                    case ComponentName.Skill_Point:
                        _skillPoint = w1.lable;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Container:
                SUIContainerWidget w2 = widget as SUIContainerWidget;
                switch (w2.container.name)
                {
                    case ComponentName.Skill_Container:
                        _skillList = w2.container;
                        SetPrefab<ListItem_Skill>(_skillList, "listitem_skill", Module);
                        _skillList.OnItemEvent += HandleOnSkillItemEvent;
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Loads the hero's skills, leaving the list unchanged when the array is null. It shows the
    /// player's skill-point count and subscribes once to point changes and the recovery timer.
    /// </summary>
    private void SetData_Skill()
    {
        CharacterSkill[] skillArr = _hero.skillList.GetSkillList(false);
        if (skillArr != null)
        {
            _skillList.SetContents(skillArr);
            _skillList.Reposition();
        }

        GameRolePlayer role = GameRolePlayer.GetInstance();
        role.skillPonitManager.OnPointChange -= HandleOnPointChange;
        role.skillPonitManager.OnPointChange += HandleOnPointChange;

        _skillPoint.text = role.skillPonitManager.Count.ToString();
        role.skillPonitManager.OnRecoverTimeEvent -= skillPointRecoverTime;
        role.skillPonitManager.OnRecoverTimeEvent += skillPointRecoverTime;
        // The countdown label is hidden once points are full; HandleOnPointChange shows it again
        // on event 0.
        if (role.skillPonitManager.IsFull)
        {
            NGUITools.SetActive(_skillCD.gameObject, false);
        }

        //if skillPoint count == 0 then display button 购买
        GameObject buySkill = GetGameObjectInChildren("btn_buySkill_point");
        // The buy button is shown only when the player has zero skill points.
        if (role.skillPonitManager.Count != 0)
        {
            buySkill.gameObject.SetActive(false);
        }
        else
        {
            buySkill.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Op 0 tries an upgrade. Op 2 pops up the skill's level-up text, but only for an opened skill
    /// owned by this hero. A null item gives a null skill.
    /// </summary>
    private void HandleOnSkillItemEvent(int eventOp, ASUIItemBase item)
    {
        CharacterSkill skill = item == null ? null : item.GetData() as CharacterSkill;

        switch (eventOp)
        {
            case 0:
                UpLevelSkill(skill);
                break;

            case 2:
                if (skill != null && _hero != null && skill.owner.heroId == _hero.heroId && skill.IsOpened)
                {
                    OnTriggerUpLevelSkillAlert(item, skill);
                }
                break;
        }
    }

    /// <summary>
    /// TimeUpdate shows the remaining time from paramArray[0]; TimeUp clears the label.
    /// </summary>
    private void skillPointRecoverTime(SteinTimerEvent eventType, float[] paramArray)
    {
        if (eventType == SteinTimerEvent.TimeUpdate)
        {
            _skillCD.text = StringUtils.GetTimeStr(paramArray[0], false, false, true, true);
        }
        else if (eventType == SteinTimerEvent.TimeUp)
        {
            _skillCD.text = string.Empty;
        }
    }

    /// <summary>
    /// Checks run in order: function unlock, missing or maxed skill, then no skill points, which
    /// opens the buy flow instead. After that the skill's own IsCanUpgrade code decides the
    /// outcome.
    /// </summary>
    private void UpLevelSkill(CharacterSkill skill)
    {
        bool shouldContinue = AlertHelper.CheckLevel_UnLockFunction(1000);
        if (!shouldContinue)
        {
            return;
        }

        if (skill == null || skill.IsFullLevel)
        {
            AlertHelper.ShowTextAlert(ManualLangCommon.GetString(8694), 2f);
            return;
        }

        GameRolePlayer player = GameRolePlayer.GetInstance();
        if (player.skillPoint <= 0)
        {
            OnBtnBuySkillPoint();
            return;
        }

        // Result codes from IsCanUpgrade. Only CAN_UP_LEVEL sends the upgrade request; the others
        // show an alert, and NOT_ENOUGH_MONEY offers the coin purchase view.
        const int CAN_UP_LEVEL = 0, NOT_ENOUGH_MONEY = 3, FULL_LEVEL_SKILL = 2, NOT_ENOUGH_COIN = 1;
        int result = skill.IsCanUpgrade;
        switch (result)
        {
            case NOT_ENOUGH_COIN:
                AlertHelper.ShowTextAlert(ManualLangCommon.GetString(8692), 2f);
                break;
            case FULL_LEVEL_SKILL:
                AlertHelper.ShowTextAlert(ManualLangCommon.GetString(8694), 2f);
                break;
            case NOT_ENOUGH_MONEY:
                AlertHelper.ShowAlert(ManualLangCommon.GetString(204), null, SteinPlayerCommon.OnShowBoughtCoinUI, null, ManualLangCommon.GetString(208), null, null);
                break;
        }

        if (result == CAN_UP_LEVEL)
        {
            Module.SendUpgradeSkillMessage(skill);
        }
    }

    /// <summary>
    /// The buy button tracks zero points. Event 1 hides the countdown, 0 shows it, and 2 only
    /// updates the count; other codes leave the label unchanged.
    /// </summary>
    private void HandleOnPointChange(sbyte evt, int curValue)
    {
        GameObject buySkill = GetGameObjectInChildren("btn_buySkill_point");
        if (buySkill != null)
        {
            if (curValue == 0)
            {
                buySkill.gameObject.SetActive(true);
            }
            else
            {
                buySkill.gameObject.SetActive(false);
            }
        }

        switch (evt)
        {
            case 1:
                _skillPoint.text = curValue.ToString();
                NGUITools.SetActive(_skillCD.gameObject, false);
                break;
            case 0:
                _skillPoint.text = curValue.ToString();
                NGUITools.SetActive(_skillCD.gameObject, true);
                break;
            case 2:
                _skillPoint.text = curValue.ToString();
                break;
        }
    }

    private void OnTriggerUpLevelSkillAlert(ASUIItemBase item, CharacterSkill mSkill)
    {
        // Reads the pool position once; later calls reuse the cached value.
        if (_LeveUpPopUPPoolPos == Vector3.zero)
        {
            _LeveUpPopUPPoolPos = _levelUpPopupItemPool.gameObject.transform.position;
        }

        string upLevelInfo = mSkill.SkillData.levelUpDes;
        Vector3 po = item.gameObject.transform.position;
        // The popup sits at the pool's x and the skill item's height, rising 150 units over 1.
        Vector3 popPos = new Vector3(_LeveUpPopUPPoolPos.x, po.y, po.z);
        PopUpItemData info = new PopUpItemData(upLevelInfo, popPos, popPos + new Vector3(0, 150, 0), 1f);
        _levelUpPopupItemPool.PopUp(info);
    }

    /// <summary>
    /// Returns the index of the first skill item whose IsCanUpgrade is 0 and sets listItem to it.
    /// If none is found it returns -1 and leaves listItem as passed.
    /// </summary>
    private int FindOKItem_CanUpLvSkill(ref ListItem_Skill listItem)
    {
        for (int i = 0, count = _skillList.Count; i < count; i++)
        {
            ListItem_Skill item = _skillList.GetItem(i) as ListItem_Skill;
            CharacterSkill data = item.GetData() as CharacterSkill;
            if (data == null)
            {
                continue;
            }

            if (data.IsCanUpgrade == 0)
            {
                listItem = item;
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Raises the guide event only when an upgradable skill item exists.
    /// </summary>
    public void TryToThrowShowSkillListEvent()
    {
        ListItem_Skill listItem = null;
        int index = FindOKItem_CanUpLvSkill(ref listItem);
        if (listItem != null)
        {
            GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.IsShowingSkillList_Hero, new UIGuideEventData(listItem, SteinModuleId.HeroInfo, 1));
        }
    }

    /// <summary>
    /// The guide target is the first equipment slot in state HaveEquip_CanEquip.
    /// </summary>
    private void TryToThrowCanEquipEvent()
    {
        ListItem_HeroEquip listItem = null;
        int index = FindOKItem_CanEquip(ref listItem);
        if (listItem != null)
        {
            GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.HaveCanEquip_Hero, new UIGuideEventData(listItem, SteinModuleId.HeroInfo, 1));
        }
    }

    /// <summary>
    /// Same first-match search as FindOKItem_CanUpLvSkill, over equipment slots, skipping items
    /// without cell data.
    /// </summary>
    private int FindOKItem_CanEquip(ref ListItem_HeroEquip listItem)
    {
        for (int i = 0, count = _equipmentContainer.Count; i < count; i++)
        {
            ListItem_HeroEquip item = _equipmentContainer.GetItem(i) as ListItem_HeroEquip;
            HeroEquipCell data = item.CellData;
            if (data == null)
            {
                continue;
            }

            if (data.State == EquipCellState.HaveEquip_CanEquip)
            {
                listItem = item;
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// The guide target is the first equipment slot that reports a way to get its item.
    /// </summary>
    private void TryToThrowWayToGet()
    {
        ListItem_HeroEquip listItem = null;
        int index = FindOKItem_WayToGet(ref listItem);
        if (listItem != null)
        {
            GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.HaveWayToGet, new UIGuideEventData(listItem, SteinModuleId.HeroInfo, 1));
        }
    }

    /// <summary>
    /// First-match search for a slot whose IsHaveWayToGet is true, returning -1 with listItem
    /// untouched when none matches.
    /// </summary>
    private int FindOKItem_WayToGet(ref ListItem_HeroEquip listItem)
    {
        for (int i = 0, count = _equipmentContainer.Count; i < count; i++)
        {
            ListItem_HeroEquip item = _equipmentContainer.GetItem(i) as ListItem_HeroEquip;
            HeroEquipCell data = item.CellData;
            if (data == null)
            {
                continue;
            }

            if (data.IsHaveWayToGet())
            {
                listItem = item;
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Stops unless the VIP check passes. The confirm dialog shows the price and the count already
    /// bought, and confirming calls SendBoughtSkillPoint.
    /// </summary>
    private void OnBtnBuySkillPoint()
    {
        bool shouldContinue = AlertHelper.CheckVip(1);
        if (!shouldContinue)
        {
            return;
        }

        int times = GameRolePlayer.GetInstance().paySkillPointTimes + 1;
        // The price row is the next purchase number clamped to 1 to 30: with 0 bought so far it
        // reads row 1, and with 40 bought it reads row 30.
        int _times = Mathf.Clamp(times, 1, 30);
        CommonPriceData commonPriceData =
            CommonPriceDataForm.GetInstance().GetData(_times);

        AlertHelper.ShowAlert(
            String.Format(ManualLangCommon.GetString(43029),
            commonPriceData.skillPointPrice, GameRolePlayer.GetInstance().paySkillPointTimes),
            null,
            SendBoughtSkillPoint, null, null, null, null);
    }

    /// <summary>
    /// True when the player's gold is at least the given amount.
    /// </summary>
    private bool HaveEnoughMoney(int buySkillPoint)
    {
        return GameRolePlayer.GetInstance().moneyManager.GetMoneyValueByType(MoneyType.Gold) >= buySkillPoint;
    }

    /// <summary>
    /// Sends the skill-point purchase through the player object.
    /// </summary>
    private void SendBoughtSkillPoint(object obj)
    {
        GameRolePlayer.GetInstance().RoleBuy(RolePropertyType.SkillPoint);
    }
}
