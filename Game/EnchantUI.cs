/*
 * Drives the equipment enchant popup: the player picks a hero, then one of that hero's equipment
 * pieces, then feeds bag materials to raise its enchant level, and finally sends a normal or
 * one-key enchant request. Selection, material bookkeeping, costs and server messages live in the
 * EnchantManager singleton; this class listens to its events (hero changed, current equipment
 * changed, material cell updated) and redraws labels, toggles, containers and the progress bar.
 * The `_curState` field records how far the flow has gone, and several methods act only once it
 * reaches EquipOK. Every frame, OnUpdate moves a displayed experience value toward the manager's
 * temporary enchant points in small steps, which animates the bar across level boundaries.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

public class EnchantUI : AStein2DUIBase
{
    /// <summary>
    /// Flow stage of the panel. The order of the values matters: code compares with `&lt;` and
    /// `&gt;=` against EquipOK, so EquipOK and Mat both count as "an equipment piece is selected".
    /// </summary>
    public enum State : sbyte
    {
        None = 0,
        Hero,
        HeroOK,
        EquipOK,
        Mat
    }

    /// <summary>
    /// Largest amount the animated progress value moves per frame in UpdateProgress; GetStep
    /// shortens the last step so the value lands exactly on its target.
    /// </summary>
    public const int Step_EnchantPoint = 5;

    private UILabel _lab_hero_Name;

    private UILabel _lab_hero_changeHero;

    private UILabel _lab_equip_name;

    private UILabel _lab_equip_info;

    private UILabel _lab_npc_alert;

    private UILabel _lab_process_alert;

    private UILabel _lab_enchant;

    private UILabel _lab_enchant_onekey;

    private UILabel _lab_bagalert;

    /// <summary>
    /// X used for the enchant labels when they are centered. `_rightX` is captured from the enchant
    /// label's starting position and is used when the label is right-aligned next to its cost icon.
    /// </summary>
    private float _centerX;

    private float _rightX;

    private UISprite _sp_Enchant;

    private UISprite _sp_EnchantOneKey;

    private UIToggle _heroToggle;

    private UIToggle _equipToggle;

    private UIToggle _bagToggle;

    private UISprite _alertBg;

    private GameObject _npcAlert;

    private GameObject _equipBagGo;

    private GameObject _enchantOneKeyAlertGo;

    private GameObject _enchantOneKeyBtnGo;

    private UIProgressBar _progressBar;

    private SUIFactoryContainer _equipContainer;

    private SUIFactoryContainer _bagContainer;

    private SUIFactoryContainer _heroContainer;

    // 强化阶级图标
    private SUIFactoryContainer _enchantStarContainer;

    private UIIcon _icon;

    private UISprite _headIconFrame;

    private UISprite _nameFrame;

    private UISprite _maskIcon;

    private UISprite _processFortBg;

    /// <summary>
    /// Current flow stage; set by EnterState_None, OnSelectedHero, OnSelectedEquip and
    /// OnUpdateCellDataHandler.
    /// </summary>
    private State _curState;

    /// <summary>
    /// Created on the first ShowAlert; when it reaches TimeUp, HandleOnSteinTimerEvent hides the
    /// alert bubble.
    /// </summary>
    private SteinTimer _timer;

    /// <summary>
    /// Two popup pools used by StartShowAddMatUIEffect: one flies a material icon, the other floats
    /// a "+exp" text. Both are cleared in OnClose.
    /// </summary>
    private UIPopUpItemPool _popupPool_Icon;

    private UIPopUpItemPool _popupPool_Text;

    /// <summary>
    /// Enchant points the progress bar is currently showing. UpdateProgress steps it toward the
    /// manager's TempCurEnchantPoint.
    /// </summary>
    private int _tempCurTotalExp;

    /// <summary>
    /// Points inside the displayed level (`_curExp_Enchant`) and points needed for that level
    /// (`_maxExp_Enchant`), as worked out by GetCurEnchantProgerss.
    /// </summary>
    private int _curExp_Enchant;

    private int _maxExp_Enchant;

    /// <summary>
    /// Last "materials added" result, cached so SetProgressView changes the bar color only when
    /// that result changes.
    /// </summary>
    private bool _oldAddMat;

    /// <summary>
    /// Enchant level of the selected equipment before the latest enchant; OnEnchantOK compares it
    /// with the new level to choose how many stars to animate.
    /// </summary>
    private int _oldStarLv;

    private CanSetContainerAnim _starAnim;

    /// <summary>
    /// Star container inside the equipment list item being enchanted; this is the target of the
    /// star animation.
    /// </summary>
    private SUIFactoryContainer _curEquipStarContainer;

    public override float Thickness
    {
        get { return 30f; }
    }

    public override SteinUILayer ownerLayer
    {
        get { return SteinUILayer.SecondPopup; }
    }

    public override bool UseUIStack
    {
        get { return true; }
    }

    /// <summary>
    /// Looks up the two popup pools by child object name. Both objects must exist with a
    /// UIPopUpItemPool, or the lookups return null and the popups fail later.
    /// </summary>
    protected override void ManualAssembleUI()
    {
        GameObject goIconPool = GetGameObjectInChildren("popuppool_icon");
        _popupPool_Icon = goIconPool.GetComponent<UIPopUpItemPool>();
        goIconPool = GetGameObjectInChildren("popuppool_text");
        _popupPool_Text = goIconPool.GetComponent<UIPopUpItemPool>();
    }

    protected override void InitUI()
    {
    }

    /// <summary>
    /// Called once for each auto-built widget. It matches the widget's object name and stores the
    /// widget in the matching field. A name that matches no case is ignored, and that field stays
    /// null.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget lblWidget = widget as SUILableWidget;
                switch (lblWidget.lable.name)
                {
                    case "hero_name":
                        _lab_hero_Name = lblWidget.lable;
                        break;
                    case "lab_changehead":
                        _lab_hero_changeHero = lblWidget.lable;
                        break;
                    case "lab_name":
                        _lab_equip_name = lblWidget.lable;
                        break;
                    case "lab_detail":
                        _lab_equip_info = lblWidget.lable;
                        break;
                    case "lb_Text":
                        _lab_npc_alert = lblWidget.lable;
                        // The alert background is the label's parent. A UISprite is added there if
                        // missing, so ShowAlert and CloseAlert can toggle it and AutoLayout can
                        // resize it.
                        GameObject alertGo = _lab_npc_alert.transform.parent.gameObject;
                        _alertBg = NGUITools.AddMissingComponent<UISprite>(alertGo);
                        break;
                    case "progress_text":
                        _lab_process_alert = lblWidget.lable;
                        break;
                    case "lab_enchant":
                        _lab_enchant = lblWidget.lable;
                        // The label's starting x is kept as the right-aligned anchor that
                        // SetEnchantLab and SetOneKeyEnchantLab return to later.
                        _rightX = _lab_enchant.transform.localPosition.x;
                        break;
                    case "lab_enchant_onekey":
                        _lab_enchant_onekey = lblWidget.lable;
                        _enchantOneKeyAlertGo = _lab_enchant_onekey.transform.parent.gameObject;
                        break;
                    case "lab_bagalert":
                        _lab_bagalert = lblWidget.lable;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget spWidget = widget as SUISpriteWidget;
                switch (spWidget.sprite.name)
                {
                    case "name_frame":
                        _nameFrame = spWidget.sprite;
                        break;
                    case "icon_enchant":
                        _sp_Enchant = spWidget.sprite;
                        break;
                    case "icon_enchant_onekey":
                        _sp_EnchantOneKey = spWidget.sprite;
                        break;
                    case "quality_hero":
                        _headIconFrame = spWidget.sprite;
                        break;
                    case "hero_icon":
                        _icon = spWidget.sprite.gameObject.GetComponent<UIIcon>();
                        break;
                    case "hero_icon_mask":
                        _maskIcon = spWidget.sprite;
                        break;
                    case "foreground":
                        _processFortBg = spWidget.sprite;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.ProgressBar:
                SUIProgressBarWidget progreWidget = widget as SUIProgressBarWidget;
                switch (progreWidget.progressbar.name)
                {
                    case "progress_bar":
                        _progressBar = progreWidget.progressbar;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Container:
                SUIContainerWidget containerWidget = widget as SUIContainerWidget;
                switch (containerWidget.container.name)
                {
                    case "equipment_container":
                        _equipContainer = containerWidget.container;
                        SetPrefab<ListItem_HeroEquip_Enchant>(_equipContainer, "listitem_item_heroequip_big", Module);
                        // The equipment container's click handler is attached here once for the
                        // panel's life. The bag container's handler is instead attached in OnOpen
                        // and removed in OnClose.
                        _equipContainer.OnItemEvent += HandleOnPressedEquipEvent;
                        // The container's parent is the whole equipment panel, which
                        // InitHeroEquips shows only when a hero is set.
                        _equipBagGo = _equipContainer.transform.parent.gameObject;
                        break;
                    case "bagitem_container":
                        _bagContainer = containerWidget.container;
                        SetPrefab<ListItem_BagItem_Enchant>(_bagContainer, "listitem_bagitem", Module);
                        break;
                    case "hero_enchantstar_container":
                        _heroContainer = containerWidget.container;
                        SetPrefab<ListItem_OneSprite>(_heroContainer, "hero_star_item_herolist", Module);
                        break;
                    case "star_container":
                        _enchantStarContainer = containerWidget.container;
                        SetPrefab<ListItem_Toggle>(_enchantStarContainer, "listitem_start_process", Module);
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Toggle:
                SUIToggleWidget toggleWidget = widget as SUIToggleWidget;
                switch (toggleWidget.toggle.name)
                {
                    case "toggle_hero":
                        _heroToggle = toggleWidget.toggle;
                        break;
                    case "toggle_bag":
                        _bagToggle = toggleWidget.toggle;
                        break;
                    case "toggle_equip":
                        _equipToggle = toggleWidget.toggle;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Button:
                SUIButtonWidget btnWidget = widget as SUIButtonWidget;
                switch (btnWidget.button.name)
                {
                    case "btn_enchant_onekey":
                        UIButton btnEnchantOneKey = btnWidget.button;
                        _enchantOneKeyBtnGo = btnEnchantOneKey.gameObject;
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Resets the view to the empty state first, then subscribes to manager events, so nothing
    /// fires for the old selection during the reset. OnClose removes the same three handlers.
    /// </summary>
    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        EnterState_None();
        EnchantManager.GetInstance().OnChangeHeroListner += OnSelectedHero;
        EnchantManager.GetInstance().OnUpdateCellData += OnUpdateCellDataHandler;
        _bagContainer.OnItemEvent += HandleOnPressedBagEvent;
    }

    /// <summary>
    /// Clears in-flight popups and removes each handler added in OnOpen before the base close runs.
    /// </summary>
    public override void OnClose(object param)
    {
        _popupPool_Icon.Clear(false);
        _popupPool_Text.Clear(false);

        EnchantManager.GetInstance().OnChangeHeroListner -= OnSelectedHero;
        EnchantManager.GetInstance().OnUpdateCellData -= OnUpdateCellDataHandler;
        _bagContainer.OnItemEvent -= HandleOnPressedBagEvent;
        base.OnClose(param);
    }

    //进入无参数状态
    public void EnterState_None()
    {
        // Full reset: no hero, no equipment, empty bag (which also clears the manager's chosen
        // materials), hidden action buttons and progress, and a prompt with string 3406.
        _curState = State.None;

        //清空hero信息
        SetHeroView(null);
        InitHeroEquips(null);

        //切换到英雄列表
        _heroToggle.value = true; //设为true通知改变hero数据

        //清空背包
        InitItemBagView(true);

        //Npc提示
        SetActoinPanel(false);

        //清除进度条
        SetProcess(null);

        ShowAlert(ManualLangCommon.GetString(3406));
    }

    //选择了Hero进入次状态
    public void OnSelectedHero(GameHero hero)
    {
        // A null hero is ignored, so the current hero view stays on screen.
        if (hero == null)
        {
            return;
        }

        SetHeroView(hero);
        // True only when at least one equipped piece can still be enchanted; this decides between
        // the Hero and HeroOK states.
        bool canEnhance = InitHeroEquips(hero);

        // Hero is non-null at this point, so this turns the hero toggle off while the equipment
        // toggle is switched on.
        _heroToggle.value = (hero == null);
        _equipToggle.value = true;

        SetProcess(null);
        _curState = (canEnhance ? State.HeroOK : State.Hero);
    }

    public void RequestChangeHero()
    {
        // Sends an Open command for the hero-selection UI. The new hero comes back later through
        // the manager's OnChangeHeroListner, which calls OnSelectedHero.
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open,
            SteinModuleId.Enchant, (int) EnchantModule.UIID_ENCHANT.SelectedHeroUI));
    }

    //设置Hero View
    public void SetHeroView(GameHero hero)
    {
        // With a null hero the name is blanked, the mask icon replaces the head icon, the star row
        // is hidden, and quality 0 is used for both frame lookups.
        bool isNull = (hero == null);

        //Hero Name
        _lab_hero_Name.text = (isNull ? string.Empty : hero.GetViewName());

        int tipsStrId = isNull ? 3400 : 3401;
        _lab_hero_changeHero.text = ManualLangCommon.GetString(tipsStrId);

        NGUITools.SetActive(_maskIcon.gameObject, isNull);
        NGUITools.SetActive(_icon.gameObject, !isNull);
        NGUITools.SetActive(_heroContainer.gameObject, !isNull);

        if (!isNull)
        {
            SetHeroStarLv(hero.StarLevel);
        }

        sbyte qualityId = isNull ? (sbyte) 0 : hero.Quality;
        // The quality id indexes both frame maps directly, so each map needs an entry for 0 and
        // for every hero quality.
        _headIconFrame.spriteName = HeroQualityGeneral.QUALITY_HEAD_ICON_FRAME_MAP[qualityId];
        _nameFrame.spriteName = HeroQualityGeneral.QUALITY_HERO_NAME_FRAME_MAP[qualityId];

        if (!isNull)
        {
            _icon.IconID = hero.HeadId;
        }
    }

    /// <summary>
    /// Builds one entry per star level, each set to true (i is always below curLv inside the loop).
    /// A level of 0 gives an empty row.
    /// </summary>
    private void SetHeroStarLv(int curLv)
    {
        object[] itemDataArr = new object[curLv];
        for (int i = 0; i < curLv; i++)
        {
            itemDataArr[i] = (i < curLv);
        }

        _heroContainer.SetContents(itemDataArr);
        _heroContainer.Reposition();
    }

    //设置hero的装备列表
    private bool InitHeroEquips(GameHero hero)
    {
        bool result = false;

        // The equipment-changed handler is removed before any early return and added back only
        // after the new list is loaded. This keeps it from being subscribed twice and keeps it off
        // while there is no hero.
        EnchantManager.GetInstance().OnChangeCurEquipListner -= OnChangeCurEquipHandler;
        NGUITools.SetActive(_equipBagGo, (hero != null));
        if (hero == null)
        {
            return result;
        }
        // The manager builds the cell data for the hero's equipment; the same array feeds the
        // container and the enchantability check.
        EnchantEquipCellData[] equipsArr = EnchantManager.GetInstance().InitEquipList(hero);

        _equipContainer.SetContents(equipsArr);

        _equipContainer.Reposition();
        EnchantManager.GetInstance().OnChangeCurEquipListner += OnChangeCurEquipHandler;
        result = EquipListCheck(equipsArr);
        return result;
    }

    /// <summary>
    /// Empty slots are skipped. canEnhanceNum counts pieces with a positive max enchant level, and
    /// isAllFull stays true only while every non-empty piece reports IsEnchantFull. Example: two
    /// pieces with max 5, one full and one at level 2 → count 2, not all full → string 3407 and
    /// true. An all-empty list gives count 0 → string 3411 and false.
    /// </summary>
    private bool EquipListCheck(EnchantEquipCellData[] equipsArr)
    {
        bool isAllFull = true; //是否全满
        int canEnhanceNum = 0;
        for (int i = 0, imax = equipsArr.Length; i < imax; i++)
        {
            HeroEquipCell cell = (equipsArr[i]).CellData;
            if (cell.IsEmpty)
            {
                continue;
            }

            if (cell.MaxEnchantLv > 0)
            {
                canEnhanceNum++;
            }

            if (isAllFull)
            {
                isAllFull = cell.IsEnchantFull;
            }
        }

        bool canEnhance = false;
        if (canEnhanceNum == 0)
        {
            ShowAlert(ManualLangCommon.GetString(3411));
        }
        else if (isAllFull)
        {
            ShowAlert(ManualLangCommon.GetString(3410));
        }
        else
        {
            ShowAlert(ManualLangCommon.GetString(3407));
            canEnhance = true;
        }
        return canEnhance;
    }

    //点击装备，选择要升级的装备
    private void HandleOnPressedEquipEvent(int eventOp, ASUIItemBase item)
    {
        switch (eventOp)
        {
            case UIItemEvent.OP_CLICK:
                // Clicks on empty slots are dropped. For other slots the manager changes the
                // selection and then raises OnChangeCurEquipListner, which reaches
                // OnChangeCurEquipHandler.
                EnchantEquipCellData data = item.GetData() as EnchantEquipCellData;
                HeroEquipCell cell = data.CellData;
                if (cell.IsEmpty)
                {
                    return;
                }

                EnchantManager.GetInstance().ChangeCurEnchantEquip(data);
                break;
        }
    }

    private void OnChangeCurEquipHandler(int eventOp, EnchantEquipCellData data)
    {
        if (eventOp != UIItemEvent.OP_CLICK)
        {
            return;
        }

        // The level is read after the view is refreshed, so `_oldStarLv` holds the level before
        // any enchant of this piece; OnEnchantOK uses it as the start of the star animation.
        OnSelectedEquip(data);
        _oldStarLv = data.CellData.CurEnchantLv;
    }

    //选择了Equip进入次状态
    private void OnSelectedEquip(EnchantEquipCellData data)
    {
        HeroEquipCell cell = data.CellData;
        // A piece with no enchant levels resets the animated experience values, so no stale
        // numbers carry over to it.
        if (cell.MaxEnchantLv <= 0)
        {
            ClearTempExp();
        }

        _curState = State.EquipOK;
        _equipToggle.value = false;

        SetEquipInfo(data);
        // The animated value starts at the piece's committed points, so the bar does not animate
        // from a previous piece.
        _tempCurTotalExp = cell.curEnchantPoint;
        SetProcess(cell.MaxEnchantLv > 0 ? data : null);

        SetActoinPanel(cell.MaxEnchantLv > 0);
        InitItemBagList(data);
        EquipCheck(data);
    }

    //设置装备信息
    private void SetEquipInfo(EnchantEquipCellData data)
    {
        HeroEquipCell cell = data.CellData;
        _lab_equip_name.text = cell.Data.goodsName;

        _lab_equip_info.text = EnchantManager.GetInstance().GetEnchantPropertyStr(data);
    }

    //装备状态变化提示
    private void EquipCheck(EnchantEquipCellData equip)
    {
        if (equip == null || equip.CellData.IsEmpty)
        {
            return;
        }

        HeroEquipCell cell = equip.CellData;
        if (cell.MaxEnchantLv <= 0)
        {
            ShowAlert(ManualLangCommon.GetString(3412));
        }
        else if (cell.IsEnchantFull)
        {
            ShowAlert(ManualLangCommon.GetString(3402));
        }
        else
        {
            ShowAlert(ManualLangCommon.GetString(3408));
        }
    }

    //点击装备材料
    private void HandleOnPressedBagEvent(int eventOp, ASUIItemBase item)
    {
        // Handles OP_CLICK (the "+" action) and op 1. The first argument to RequestUpdateMat is
        // true only for OP_CLICK. Both labels compile only because they differ.
        switch (eventOp)
        {
            case UIItemEvent.OP_CLICK: //+
            case 1:
                EnchantBagItemCellData data = item.GetData() as EnchantBagItemCellData;
                int oldNum = data.SelectedNum;
                EnchantManager.GetInstance()
                    .RequestUpdateMat(
                        (eventOp == UIItemEvent.OP_CLICK),
                        data);

                // The change in SelectedNum, measured around the manager call, is how many units
                // were actually added. The fly-in effect runs only when this is positive.
                int addNum = data.SelectedNum - oldNum;
                StartShowAddMatUIEffect(item, addNum);
                break;
        }
    }

    //设置背包
    private void InitItemBagList(EnchantEquipCellData data)
    {
        // A full piece, or one with no levels, forces the bag toggle on and shows the matching
        // warning. Otherwise the "choose" prompt (3403) is shown only if the toggle was already
        // on.
        HeroEquipCell cell = data.CellData;
        if (cell.IsEnchantFull)
        {
            _bagToggle.value = true;
            //满强化度了直接显示背包
            string warn = ManualLangCommon.GetString(3402);
            _lab_bagalert.text = warn;
        }
        else if (cell.MaxEnchantLv <= 0)
        {
            _bagToggle.value = true;
            //没有lv可以强化了
            string warn = ManualLangCommon.GetString(3412);
            _lab_bagalert.text = warn;
        }
        else if (_bagToggle.value)
        {
            //选择装备
            _lab_bagalert.text = ManualLangCommon.GetString(3403);
        }

        // The toggle's value becomes the isClear flag: the material list is filled only when the
        // bag toggle is off.
        InitItemBagView(_bagToggle.value);
    }

    //设置背包物品
    private void InitItemBagView(bool isClear)
    {
        // The manager's chosen materials are always reset first. When isClear is true, the method
        // returns without rebuilding the container.
        EnchantManager.GetInstance().ClearBagMat();
        if (isClear)
        {
            return;
        }
        // 添加排序
        List<EnchantBagItemCellData> enchantMat = EnchantManager.GetInstance().InitBagMatList();
        enchantMat.Sort(EnchantItemCompare);
        _bagContainer.SetContents(enchantMat.ToArray());
        _bagContainer.Reposition();
    }

    // 重载Sort 使得强化物品前置
    private int EnchantItemCompare(EnchantBagItemCellData X, EnchantBagItemCellData Y)
    {
        if (X == null || Y == null)
        {
            return 0;
        }

        int xB = IsEnchantItem(X) ? 1 : 0;
        int yB = IsEnchantItem(Y) ? 1 : 0;
        int result = yB - xB;

        if (result == 0)
        {
            int xE = X.CellData.Data.enchantPoint;
            int yE = Y.CellData.Data.enchantPoint;
            return xE - yE;
        }

        return result;
    }

    // 判断是否是强化物品
    private bool IsEnchantItem(EnchantBagItemCellData X)
    {
        // An item counts as an enchant item only if it is a consumable, its data is
        // ConsumableData, and its subType equals WorldMapGeneral.GOODID_ENHANCE.
        if (X.CellData.Data.type != GoodsType.CONSUMABLE)
        {
            return false;
        }
        ConsumableData data = X.CellData.Data as ConsumableData;
        if (data == null)
        {
            return false;
        }

        return data.subType == WorldMapGeneral.GOODID_ENHANCE;
    }

    protected void OnUpdateCellDataHandler(int eventOp, EnchantBagItemCellData data)
    {
        // Any material event except MAT_ENCHANT_OK moves the panel into the Mat state. The current
        // alert is hidden only on that first move, not on every event.
        if (eventOp != EnchantMatOp.MAT_ENCHANT_OK && _curState != State.Mat)
        {
            _curState = State.Mat;
            CloseAlert();
        }

        switch (eventOp)
        {
            case EnchantMatOp.MAT_FULL:
                ShowAlert(ManualLangCommon.GetString(3413), true);
                UIFuncAudioManager.GetInstance().Play(1002);
                break;
            case EnchantMatOp.MAT_EMPTY:
                ShowAlert(ManualLangCommon.GetString(3404), true);
                UIFuncAudioManager.GetInstance().Play(1002);
                break;
            case EnchantMatOp.EXTRA_NEWMAT:
            case EnchantMatOp.EXTRA_OLDMAT:
                // A material was added or changed: the bar target and star row are refreshed from
                // the current equipment, and the enchant cost label is recalculated.
                SetProcess(EnchantManager.GetInstance().CurEnchantEquip);
                SetEnchantLab();
                UIFuncAudioManager.GetInstance().Play(1001);
                break;
            case EnchantMatOp.MAT_ENCHANT_OK:
                OnEnchantOK();
                break;
        }
    }

    //重新回到背包
    private void ToggleItemBag()
    {
        // Returns the player to the material list unless the manager reports that enchanting is
        // not possible, or that the temporary points already fill the piece.
        if (!EnchantManager.GetInstance().CanEnchant)
        {
            return;
        }

        if (EnchantManager.GetInstance().IsEnchantFull_Temp)
        {
            return;
        }
        _bagToggle.value = false;

        InitItemBagView(false);
        SetActoinPanel(true);
    }

    /// <summary>
    /// Shows or hides both action areas together. False blanks the enchant cost and (if unlocked)
    /// the one-key cost.
    /// </summary>
    private void SetActoinPanel(bool isSelectedEquip)
    {
        SetEnchantLab(isSelectedEquip);
        SetOneKeyEnchantLab(isSelectedEquip);
    }

    // 设置 强化按钮信息
    private void SetEnchantLab(bool isSelectedEquip = true)
    {
        if (!isSelectedEquip)
        {
            NGUITools.SetActive(_sp_Enchant.gameObject, false);
            _lab_enchant.text = string.Empty;
            return;
        }

        // Three label cases: full shows string 3402, no materials shows string 3405, otherwise the
        // coin cost, colored by whether the player's coins cover it. The text uses NGUI color
        // markup "[color]text[-]".
        bool hadAddMat = EnchantManager.GetInstance().HadAddMat;
        bool isEnhanceFull = EnchantManager.GetInstance().IsEnchantFull;
        NGUITools.SetActive(_sp_Enchant.gameObject, hadAddMat && !isEnhanceFull);
        if (isEnhanceFull)
        {
            _lab_enchant.text = "[" + ColorUtils.UIColorStr_MAP[(short)1005] + "]" +
            										ManualLangCommon.GetString(3402) + "[-]";
        }
        else if (!hadAddMat)
        {
            _lab_enchant.text = "[" + ColorUtils.UIColorStr_MAP[(short)1005] + "]" +
            										ManualLangCommon.GetString(3405) + "[-]";
        }
        else
        {
            int m = GameRolePlayer.GetInstance().moneyManager.GetMoneyValueByType(MoneyType.Coin);
            int needCoin = EnchantManager.GetInstance().GetMoneyOfEnchant();
            string color_s = (m >= needCoin) ? "[" + ColorUtils.UIColorStr_MAP[(short)1005] + "]" : "[" + ColorUtils.UIColorStr_MAP[(short)1002] + "]";
            color_s = color_s + needCoin + "[-]";
            _lab_enchant.text = color_s;
        }

        Vector3 pos = _lab_enchant.transform.localPosition;
        // With materials added and room left, the cost icon is visible, so the label is
        // right-pivoted at `_rightX` beside it. Otherwise the label is centered.
        if (hadAddMat && !isEnhanceFull)
        {
            _lab_enchant.pivot = UIWidget.Pivot.Right;
            _lab_enchant.transform.localPosition = new Vector3(_rightX, pos.y, pos.z);
        }
        else
        {
            _lab_enchant.pivot = UIWidget.Pivot.Center;
            _lab_enchant.transform.localPosition = new Vector3(_centerX, pos.y, pos.z);
        }
    }

    // 设置 一键强化按钮
    private void SetOneKeyEnchantLab(bool isSelectedEquip = true)
    {
        // The one-key button and its hint are hidden entirely unless the function may be shown.
        // Whether it may be used is checked separately in RequestOneKeyEnchant.
        bool isActiveEnhanceOneKeyFunc = FunctionStateManager.GetInstance().IsUnLockShow(FunctionConstants.FUNCTION_ID_ENHANCE_ONEKEY);
        NGUITools.SetActive(_enchantOneKeyBtnGo, isActiveEnhanceOneKeyFunc);
        NGUITools.SetActive(_enchantOneKeyAlertGo, isActiveEnhanceOneKeyFunc);
        if (!isActiveEnhanceOneKeyFunc)
        {
            return;
        }

        if (!isSelectedEquip)
        {
            NGUITools.SetActive(_sp_EnchantOneKey.gameObject, false);
            _lab_enchant_onekey.text = string.Empty;
            return;
        }

        bool isEnhanceFull = EnchantManager.GetInstance().IsEnchantFull;
        NGUITools.SetActive(_sp_EnchantOneKey.gameObject, !isEnhanceFull);
        if (isEnhanceFull)
        {
            _lab_enchant_onekey.text = ManualLangCommon.GetString(3402);
        }
        else
        {
            // The cost shown here is the one-key gold price from the manager, without color
            // markup.
            _lab_enchant_onekey.text = EnchantManager.GetInstance().GetGoldOfOneKeyEnchant().ToString();
        }

        Vector3 pos = _lab_enchant.transform.localPosition;
        if(isEnhanceFull)
        {
            _lab_enchant_onekey.pivot = UIWidget.Pivot.Center;
            _lab_enchant_onekey.transform.localPosition = new Vector3(_centerX, pos.y, pos.z);    
        }
        else
        {
            _lab_enchant_onekey.pivot = UIWidget.Pivot.Right;
            _lab_enchant_onekey.transform.localPosition = new Vector3(_rightX, pos.y, pos.z);
        }

    }

    /// <summary>
    /// Puts a message in the helper bubble. The timer is created once and reused; OnTimeUp is
    /// called on it before each new message. With showTime, a 2-second timer starts and its TimeUp
    /// hides the bubble; without it, the bubble stays up until something else closes it.
    /// </summary>
    private void ShowAlert(string alert, bool showTime = false)
    {
        if (_timer == null)
        {
            _timer = new SteinTimer();
            _timer.OnSteinTimerEvent += HandleOnSteinTimerEvent;
        }
        _timer.OnTimeUp();

        if (showTime)
        {
            float time = 2.0f;
            _timer.StartTimer(time);
        }

        _lab_npc_alert.text = alert;
        NGUITools.SetActive(_alertBg.gameObject, true);
        AutoLayout();
    }

    private void AutoLayout()
    {
        // Fits the background to the printed text plus 20 units. Example: printed height 36.4 →
        // 56.4 → rounded to 56.
        Vector3 ps = _lab_npc_alert.printedSize;
        ps.y += 20;
        _alertBg.height = Mathf.RoundToInt(ps.y);
    }

    private void CloseAlert()
    {
        NGUITools.SetActive(_alertBg.gameObject, false);
    }

    private void HandleOnSteinTimerEvent(SteinTimerEvent eventType, float[] paramArray)
    {
        if (eventType == SteinTimerEvent.TimeUp)
        {
            CloseAlert();
        }
    }

    /// <summary>
    /// Checks run in this order: an equipment piece must be selected, the manager must allow
    /// enchanting, the piece must not be full, at least one material must be chosen, and the coin
    /// check must pass. Only then is the request sent with the hero id and the piece's grid id as
    /// an sbyte.
    /// </summary>
    private void RequestEnchant()
    {
        if (_curState < State.EquipOK)
        {
            return;
        }
        if (!EnchantManager.GetInstance().CanEnchant)
        {
            return;
        }

        bool isEnchantFull = EnchantManager.GetInstance().IsEnchantFull;
        
        //强化满了
        if (isEnchantFull)
        {
            ShowAlert(ManualLangCommon.GetString(3402), true);
            UIFuncAudioManager.GetInstance().Play(1002);
            return;
        }
        List<EnchantBagItemCellData> matList = EnchantManager.GetInstance().GetUsedEnchantMatList();
        if (matList.Count <= 0)
        {
            ShowAlert(ManualLangCommon.GetString(3405), true);
            UIFuncAudioManager.GetInstance().Play(1002);
            return;
        }

        int needCoin = EnchantManager.GetInstance().GetMoneyOfEnchant();
        if (!AlertHelper.CheckMoney(MoneyType.Coin, needCoin))
        {
            return;
        }
        
        //发送强化请求
        int heroId = EnchantManager.GetInstance().CurHero.heroId;
        sbyte equipGridId = (sbyte)EnchantManager.GetInstance().CurEnchantEquip.CellData.GridId;
        EnchantManager.GetInstance().SendEnchorMessage(heroId, equipGridId, matList);

        UIFuncAudioManager.GetInstance().Play(1001);
    }

    // 一键强化请求
    private void RequestOneKeyEnchant()
    {
        if (_curState < State.EquipOK)
        {
            return;
        }
        if (!EnchantManager.GetInstance().CanEnchant)
        {
            return;
        }

        bool isEnchantFull = EnchantManager.GetInstance().IsEnchantFull;
        
        //强化满了
        if (isEnchantFull)
        {
            ShowAlert(ManualLangCommon.GetString(3402), true);
            UIFuncAudioManager.GetInstance().Play(1002);
            return;
        }

        // Uses IsUnLockUse here, while SetOneKeyEnchantLab uses IsUnLockShow. When the button is
        // visible but not yet usable, the VIP check runs instead of the confirm dialog.
        bool oneKeyEnhanceFunc = FunctionStateManager.GetInstance()
					          .IsUnLockUse(FunctionConstants.FUNCTION_ID_ENHANCE_ONEKEY);

        if (oneKeyEnhanceFunc)
        {
            string warm_s = ManualLangCommon.GetString(3416);
            int needCoin = EnchantManager.GetInstance().GetGoldOfOneKeyEnchant();
            // String 3416 is a format string; its {0} receives the gold cost.
            string alert = string.Format(warm_s, needCoin);
            AlertHelper.ShowAlert(alert, null, OneKeyEnchantHandler_Confirm);
        }
        else
        {
            AlertHelper.CheckVip(FunctionConstants.FUNCTION_ID_ENHANCE_ONEKEY);
        }
    }

    /// <summary>
    /// The gold cost is read again at confirm time and checked against Gold, not Coin. Only after
    /// that check passes is the one-key request sent for the current hero and piece.
    /// </summary>
    private void OneKeyEnchantHandler_Confirm(object data)
    {
        // 发送一键强化请求
        int needCoin = EnchantManager.GetInstance().GetGoldOfOneKeyEnchant();
        if (!AlertHelper.CheckMoney(MoneyType.Gold, needCoin))
        {
            return;
        }

        int heroId = EnchantManager.GetInstance().CurHero.heroId;
        sbyte equipGridId = (sbyte)EnchantManager.GetInstance().CurEnchantEquip.CellData.GridId;
        EnchantManager.GetInstance().SendOneKeyEnchorMessage(heroId, equipGridId);
        UIFuncAudioManager.GetInstance().Play(1002);
    }

    /// <summary>
    /// Called when the manager reports a finished enchant. With no current piece the hero view is
    /// rebuilt; otherwise the piece is refreshed and stars animate from `_oldStarLv` to the new
    /// level. `_oldStarLv` is then updated so the next enchant animates from there.
    /// </summary>
    private void OnEnchantOK()
    {
        ShowAlert(ManualLangCommon.GetString(3409), true);

        EnchantEquipCellData data = EnchantManager.GetInstance().CurEnchantEquip;
        if (data == null)
        {
            OnSelectedHero(EnchantManager.GetInstance().CurHero);
        }
        else
        {
            OnSelectedEquip(data);
            int newStarLv = data.CellData.CurEnchantLv;

            _curEquipStarContainer = FindCurEquipStarContainer();
            StartStarEffect(_oldStarLv, newStarLv);
            _oldStarLv = newStarLv;
        } 
    }

    public void StartShowAddMatUIEffect(ASUIItemBase item, int addNum)
    {
        if (addNum <= 0)
        {
            return;
        }

        EnchantBagItemCellData data = item.GetData() as EnchantBagItemCellData;
        // Experience gained equals the material's enchantPoint times the added count. Example: 30
        // points × 2 units → "+60".
        int addExp = data.CellData.Data.enchantPoint * addNum;
        Vector3 tarPos = _lab_process_alert.transform.position;
        PopUpItemData pData;

        // The text floats 15 units up from the progress label over 0.5 s. The icon flies from the
        // bag item's center to 80 units below the label.
        pData = new PopUpItemData(
            ("+" + addExp),
            tarPos, tarPos + new Vector3(0, 15, 0),
            0.5f);
        _popupPool_Text.PopUp(pData);

        ListItem_BagItem_Enchant child = item as ListItem_BagItem_Enchant;
        Vector3 src = child.CentPos;

        pData = new PopUpItemData(
            data.CellData.Data,
            src,
            tarPos + new Vector3(0, -80, 0),
            0.5f);
        _popupPool_Icon.PopUp(pData);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // The progress animation runs only once an equipment piece is selected (EquipOK or Mat).
        if (_curState >= State.EquipOK)
        {
            UpdateProgress();
        }
    }

    private void SetProcess(EnchantEquipCellData data)
    {
        // A null piece, a stage before EquipOK, or a piece with no levels blanks the label, zeros
        // the bar and hides the star row.
        if (data == null || _curState < State.EquipOK || data.CellData.MaxEnchantLv <= 0)
        {
            _lab_process_alert.text = string.Empty;
            _progressBar.value = 0;
            NGUITools.SetActive(_enchantStarContainer.gameObject, false);
            return;
        }
        else
        {
            NGUITools.SetActive(_enchantStarContainer.gameObject, true);
        }

        HeroEquipCell cell = data.CellData;

        bool isFull = EnchantManager.GetInstance().IsEnchantFull;
        if (isFull)
        {
            _progressBar.value = 1;
            _lab_process_alert.text = ManualLangCommon.GetString(3402);
        }
        else
        {
            int tempEnchantPoint = EnchantManager.GetInstance().TempCurEnchantPoint;
            // Recomputes the level split for the animated value. The numbers are written right
            // away only when the animation has already reached the manager's target; otherwise
            // UpdateProgress writes them while stepping.
            GetCurEnchantProgerss(data, _tempCurTotalExp);
            if (_tempCurTotalExp == tempEnchantPoint)
            {
                SetProgressView(_curExp_Enchant, _maxExp_Enchant);
            }
        }

        bool hadAddMat = EnchantManager.GetInstance().HadAddMat;
        // The bar foreground uses one color when materials are added and another when none are.
        _processFortBg.color = hadAddMat ? ColorUtils.GetColor(1, 255, 0, 255) : ColorUtils.GetColor(1, 192, 255, 255);

        int tempLv = EnchantManager.GetInstance().TempCurEnchantLv;
        SetStarLv(cell.CurEnchantLv, cell.MaxEnchantLv, tempLv);
    }

    /// <summary>
    /// One star per temporary level, filled from the end of the array: index imax-1-i is lit when i
    /// &lt; curLv. Example: tempLv 5, curLv 3 → indices 4, 3, 2 are true and 1, 0 are false.
    /// </summary>
    private void SetStarLv(int curLv, int maxLv, int tempLv)
    {
        object[] itemDataArr = new object[tempLv];
        for (int i = 0, imax = itemDataArr.Length; i < imax; i++)
        {
            itemDataArr[(imax - 1) - i] = i < curLv;
        }

        _enchantStarContainer.SetContents(itemDataArr);
        _enchantStarContainer.Reposition();
    }

    //获取当前进度
    private void GetCurEnchantProgerss(EnchantEquipCellData data, int curTotle)
    {
        sbyte maxLv = data.CellData.MaxEnchantLv;

        // Per-level point costs turn into running totals, which then give the level the total
        // falls in. Example: costs {10,20,30} give totals {10,30,60}. A total of 35 gives level 2,
        // 5 points into it, out of 30.
        int[] curPointArr = HeroEquipCell.GetEnchantPointArr(maxLv);
        int[] sumToArr = GetSumArr(curPointArr);
        int curTempLv = GetCurTempLv(curTotle, sumToArr);

        if (curTempLv > 0)
        {
            // Points within the level are the total minus the running sum of all earlier levels;
            // level 0 has nothing to subtract.
            _curExp_Enchant = curTotle - sumToArr[curTempLv - 1];
        }
        else
        {
            _curExp_Enchant = curTotle;
        }

        // curTempLv is capped at the last index, so this read stays inside the array. Example:
        // total 60 with {10,30,60} → level 2, 30 of 30.
        _maxExp_Enchant = curPointArr[curTempLv];
    }

    /// <summary>
    /// Prefix sums: newArr[i] is the sum of oldArr[0..i]. An empty input gives an empty array.
    /// </summary>
    private int[] GetSumArr(int[] oldArr)
    {
        int[] newArr = new int[oldArr.Length];
        int sum = 0;
        for (int i = 0; i < oldArr.Length; i++)
        {
            sum += oldArr[i];
            newArr[i] = sum;
        }
        return newArr;
    }

    /// <summary>
    /// Scans the ascending totals and counts the levels that cur reaches, capped at the last index;
    /// it stops at the first total that cur is below. Example: cur 35 with {10,30,60} → 2. cur 5 →
    /// 0. An empty array also gives 0.
    /// </summary>
    private int GetCurTempLv(int cur, int[] sumArr)
    {
        int result = 0;

        for (sbyte i = 0; i < sumArr.Length; i++)
        {
            int item = sumArr[i];
            if (cur >= item)
            {
                result = Mathf.Min(sumArr.Length - 1, (i + 1));
            }
            else if (cur < item)
            {
                break;
            }
        }

        return result;
    }

    //进度显示
    private void SetProgressView(int cur, int max)
    {
        // cur is capped at max, so the label never shows more than the level's maximum. Clamp01
        // keeps the bar value in 0..1. A max of 0 produces a NaN or infinite ratio before the
        // clamp.
        cur = Mathf.Min(cur, max);
        _lab_process_alert.text = cur + "/" + max;
        float proV = Mathf.Clamp01((float)cur / (float)max);

        _progressBar.value = proV;

        // Materials count as added when the displayed total exceeds the piece's committed points.
        bool addMat = (_tempCurTotalExp > EnchantManager.GetInstance().CurEnchantEquip.CellData.curEnchantPoint);
        Color c;
        if (addMat != _oldAddMat)
        {
            _oldAddMat = addMat;
            c = addMat ? ColorUtils.GetColor(1, 255, 0, 255) : ColorUtils.GetColor(1, 192, 255, 255);
            _processFortBg.color = c;
        }
    }

    public void UpdateProgress()
    {
        EnchantEquipCellData data = EnchantManager.GetInstance().CurEnchantEquip;
        // Does nothing without a current piece or when the piece has no enchant points at all.
        if (data == null || data.CellData.maxEnchantPoint <= 0)
        {
            return;
        }

        if (_curState < State.EquipOK)
        {
            _lab_process_alert.text = string.Empty;
            _progressBar.value = 0;
            return;
        }

        //有实施变化 刷新进度条
        int cur = Mathf.Min(
            EnchantManager.GetInstance().TempCurEnchantPoint,
            data.CellData.maxEnchantPoint);

        if (_tempCurTotalExp == cur)
        {
            return;
        }
        //有实施变化 刷新进度条
        bool isAdd = _tempCurTotalExp <= cur;
        int step = GetStep(isAdd);
        if (isAdd)
        {
            _tempCurTotalExp += step;
            _curExp_Enchant += step;
            if (_curExp_Enchant > _maxExp_Enchant)
            {
                GetCurEnchantProgerss(data, _tempCurTotalExp);
            }
        }
        else
        {
            _tempCurTotalExp -= step;
            _curExp_Enchant -= step;
            if (_curExp_Enchant < 0)
            {
                GetCurEnchantProgerss(data, _tempCurTotalExp);
            }
        }

        SetProgressView(_curExp_Enchant, _maxExp_Enchant);
    }

    /// <summary>
    /// Step size toward the manager's temporary points: normally 5, and shorter when 5 would pass
    /// the target. Example: displayed 12, target 15 → 3. Displayed 20, target 18 → 2.
    /// </summary>
    private int GetStep(bool isAdd)
    {
        int cur = EnchantManager.GetInstance().TempCurEnchantPoint;
        //计算当前步进，防止步数过小或过大
        if (isAdd)
        {
            if (_tempCurTotalExp + Step_EnchantPoint > cur)
            {
                return cur - _tempCurTotalExp;
            }
            else
            {
                return Step_EnchantPoint;
            }
        }
        else
        {
            if (_tempCurTotalExp - Step_EnchantPoint < cur)
            {
                return _tempCurTotalExp - cur;
            }
            else
            {
                return Step_EnchantPoint;
            }
        }
    }

    private void ClearTempExp()
    {
        _tempCurTotalExp = 0;
        _curExp_Enchant = 0;
        _maxExp_Enchant = 0;
    }

    /// <summary>
    /// Uses the piece's grid id as the item index in the equipment container. Returns null when the
    /// item there is not a ListItem_HeroEquip_Enchant.
    /// </summary>
    private SUIFactoryContainer FindCurEquipStarContainer()
    {
        int pos = EnchantManager.GetInstance().CurEnchantEquip.CellData.GridId;

        ListItem_HeroEquip_Enchant heroItem = (_equipContainer.GetItem(pos) as ListItem_HeroEquip_Enchant);
        return (heroItem == null)? null:heroItem._enchantStarContainer;
    }

    private void StartStarEffect(int oldLv, int newLv)
    {
        // Stars animate only when the level went up.
        if (newLv <= oldLv)
        {
            return;
        }
        // A new animation object is created for each enchant. Its listener is removed before being
        // added, so the handler is attached once.
        _starAnim = new CanSetContainerAnim(_curEquipStarContainer);
        _starAnim.AnimEventListner -= OnStarEffectHandler;
        _starAnim.AnimEventListner += OnStarEffectHandler;
        _starAnim.beginScale = 1;
        _starAnim.smallScale = 4;
        _starAnim.scaleToSmallTime = 0.4f;
        _starAnim.scaleToNormalTime = 0.1f;
        int maxLv = EnchantManager.GetInstance().CurEnchantEquip.CellData.MaxEnchantLv;
        int addNum = newLv - oldLv;

        // Both branches give maxLv - newLv, the first star index lit after the enchant. Each extra
        // level gained moves the animation's starting index one higher. Example: max 10, old 3,
        // new 5 → Begin(6, 5).
        int defHilghLv = newLv > 1 ? (maxLv - newLv) : (maxLv-newLv); //强化后的最小高亮
        int tempHighLv = addNum > 1 ? (defHilghLv + (addNum - 1)) : (defHilghLv + 0);//强化时候的最小高亮

        _starAnim.Begin(tempHighLv, defHilghLv);
    }

    /// <summary>
    /// Star items are switched off when the animation prepares them and switched on when their
    /// animation starts. Items that are not ListItem_Toggle are left unchanged.
    /// </summary>
    private void OnStarEffectHandler(AnimEvent evt, ASUIItemBase item)
    {
        switch (evt)
        {
            case AnimEvent.Prepare:
                ListItem_Toggle btnItem = item as ListItem_Toggle;
                if (btnItem != null)
                {
                    btnItem.toggle.value = false;
                }
                break;
            case AnimEvent.Start:
                ListItem_Toggle btnItem2 = item as ListItem_Toggle;
                if (btnItem2 != null)
                {
                    btnItem2.toggle.value = true;
                }
                break;
        }
    }
}
