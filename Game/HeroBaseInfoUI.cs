/*
 * Shows a popup listing the player's heroes in two stacked containers: one filled from the
 * Summoned state filter and one from the CanNotSummon state filter, both narrowed by a position
 * tab. Widgets are bound as they are assembled. Opening or re-showing the popup runs RefreshList,
 * which calls Filter (query, split, attach hero state listeners) and then UpdateData (sort, fill
 * both containers, colour the tabs, lay out). Each container reports creation through
 * OnCreateComplete, and a counter starting at 2 waits for both. Once both are done, the loading
 * alert is closed and a beginner-guide event may fire for the first matching hero, with the list
 * scrolled to it. The guide flags Flag_Equip and Flag_WayToGet are stepped across open, stack
 * show, stack hide and close.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HeroBaseInfoUI : AStein2DUIBase
{
    /// <summary>
    /// Child widget names; OnAutoWidgetAssebled matches the same strings, written there as
    /// literals.
    /// </summary>
    public static class ComponentName
    {
        public const string MyHeroContainer = "my_hero_container";
        public const string OtherHeroContainer = "other_hero_container";
        public const string UncallHeroTitleSprite = "uncall_hero_titile";

        public const string ShowAllText = "show_all_btn_text";
        public const string ShowFrontText = "show_front_btn_text";
        public const string ShowMiddleText = "show_middle_btn_text";
        public const string ShowBehindText = "show_behind_btn_text";
    }

    private SUIFactoryContainer _myHeroContainer;       // 我的英雄列表
    private SUIFactoryContainer _otherHeroContainer;    // 其它英雄列表

    private UISprite _otherHeroTitleSprite;   // 标题

    private UILabel _showAllText;     // 全部
    private UILabel _showFrontText;   // 前锋
    private UILabel _showMiddleText;  // 中锋
    private UILabel _showBehindText;  // 后卫

    private UIScrollView scrollview;
    private BoxCollider bgBox;
    private UIWidget bgWidget;

    /// <summary>
    /// Both lists are replaced on every Filter call; state listeners are attached to heroes in them
    /// and must be detached before replacement.
    /// </summary>
    private List<RoleHero> ownList = new List<RoleHero>();
    private List<RoleHero> otherList = new List<RoleHero>();

    /// <summary>
    /// Remembered so refreshes triggered by hero state changes or stack re-show keep the selected
    /// position tab.
    /// </summary>
    private HeroPostionFilterType _curFilterType = HeroPostionFilterType.All;

    /// <summary>
    /// Set to 2 in UpdateData and decremented by each container's OnCreateComplete; reaching zero
    /// means both lists are built.
    /// </summary>
    private int _containerCount;

    /// <summary>
    /// Yields null when _module is not a HeroInfoModule.
    /// </summary>
    private HeroInfoModule Module
    {
        get
        {
            return _module as HeroInfoModule;
        }
    }

    public override SteinUILayer ownerLayer
    {
        get
        {
            return SteinUILayer.FirstPopup;
        }
    }

    public override bool UseUIStack
    {
        get
        {
            return true;
        }
    }

    public override float Thickness
    {
        get
        {
            return 50f;
        }
    }

    #region SUIAssembleBase.cs

    protected override void ManualAssembleUI()
    {
        // 背景的BoxCollider ， 需要根据容器大小来变大，小于一定大小的时候拒绝点击
        bgBox = GetGameObjectInChildren("bg_box", null).GetComponent<BoxCollider>();
        // Its height is recomputed in DoLayout to cover both containers plus the title.
        bgWidget = bgBox.gameObject.GetComponent<UIWidget>();
    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Container:
                {
                    // Both containers get the same item prefab and the same three handlers, so the
                    // handlers only know which item fired, not which container.
                    SUIContainerWidget containerWidget = widget as SUIContainerWidget;
                    switch (containerWidget.container.name)
                    {
                        case "my_hero_container":
                            _myHeroContainer = containerWidget.container;
                            SetPrefab<HeroInfoItem>(_myHeroContainer, "hero_base_info_item", Module);
                            _myHeroContainer.OnItemEvent += HandleOnItemEvent;
                            _myHeroContainer.OnCreateComplete += HandleOnCreateComplete;
                            _myHeroContainer.UpdateListner += OnUpdateHandler;
                            break;

                        case "other_hero_container":
                            _otherHeroContainer = containerWidget.container;
                            SetPrefab<HeroInfoItem>(_otherHeroContainer, "hero_base_info_item", Module);
                            _otherHeroContainer.OnItemEvent += HandleOnItemEvent;
                            _otherHeroContainer.OnCreateComplete += HandleOnCreateComplete;
                            _otherHeroContainer.UpdateListner += OnUpdateHandler;
                            break;
                    }
                    // Looked up once, from the parents of my hero container.
                    if (scrollview == null)
                    {
                        scrollview = NGUITools.FindInParents<UIScrollView>(_myHeroContainer.gameObject);
                    }
                    break;
                }
            case DynamicUIControlData.WidgetType.Sprite:
                {
                    // Any sprite widget is taken as the title; if several are assembled, the last
                    // one wins.
                    SUISpriteWidget spriteWideget = widget as SUISpriteWidget;
                    _otherHeroTitleSprite = spriteWideget.sprite;
                }
                break;

            case DynamicUIControlData.WidgetType.Lable:
                {
                    SUILableWidget labelWideget = widget as SUILableWidget;
                    switch (labelWideget.lable.name)
                    {
                        case "show_all_btn_text":
                            _showAllText = labelWideget.lable;
                            // Tab labels receive their localized text at assembly time, not on
                            // open.
                            _showAllText.text = ManualLangCommon.GetString(LangCommonStrID.ST8667_HeroBaseInfoUI_OnShowAllBtnPressed);
                            break;

                        case "show_front_btn_text":
                            _showFrontText = labelWideget.lable;
                            _showFrontText.text = ManualLangCommon.GetString(LangCommonStrID.ST8668_HeroBaseInfoUI_OnShowFrontBtnPressed);
                            break;

                        case "show_middle_btn_text":
                            _showMiddleText = labelWideget.lable;
                            _showMiddleText.text = ManualLangCommon.GetString(LangCommonStrID.ST8669_HeroBaseInfoUI_OnShowMiddleBtnPressed);
                            break;

                        case "show_behind_btn_text":
                            _showBehindText = labelWideget.lable;
                            _showBehindText.text = ManualLangCommon.GetString(LangCommonStrID.ST8670_HeroBaseInfoUI_OnShowBehindBtnPressed);
                            break;
                    }
                }
                break;

            default:
                break;
        }
    }

    private void HandleOnCreateComplete()
    {
        // Example: UpdateData sets 2; the first completion leaves 1 and does nothing, the second
        // leaves 0 and reveals the UI.
        _containerCount--;
        if (_containerCount <= 0)
        {
            // 等两个容器都创建OK，才显示UI
            AlertHelper.CloseLoadingAlert();
            // Assigns layerCache back to the object's layer once both lists are ready.
            gameObject.layer = layerCache;

            TryToThrowEvent();
        }
    }

    /// <summary> 获取已开启的新手指引 </summary>
    private int GetOpenedGuide()
    {
        // Guides are checked in this priority order and the first open one wins; e.g. if guides 15
        // and 16 are both open, CanSummon is chosen. -1 means no listed guide is open.
        if (GuideSystem.GetInstance().IsOpenGuide(15))
        {
            return SearchType_CanSummon;
        }
        else if (GuideSystem.GetInstance().IsOpenGuide(18) || GuideSystem.GetInstance().IsOpenGuide(21))
        {
            return SearchType_CanEquip;
        }
        else if (GuideSystem.GetInstance().IsOpenGuide(16))
        {
            return SearchType_CanUpQuality;
        }
        else if (GuideSystem.GetInstance().IsOpenGuide(17))
        {
            return SearchType_CanUpLvSkill;
        }
        else if (GuideSystem.GetInstance().IsOpenGuide(100))
        {
            return SearchType_WayToGet;
        }

        return -1;
    }

    /// <summary> 尝试抛出事件 </summary>
    private void TryToThrowEvent()
    {
        int searchType = GetOpenedGuide();
        if (searchType != -1)
        {
            TryToThrowEvent(searchType);
        }
    }

    /// <summary> 尝试抛出事件 </summary>
    /// <param name="searchType"> 查找类别 </param>
    private void TryToThrowEvent(int searchType)
    {
        HeroInfoItem listItem = null;
        // FindOKItem returns the row index and sets listItem by ref; listItem stays null when
        // nothing matches.
        int focuseIndex = FindOKItem(searchType, ref listItem);
        if (listItem != null)
        {// 找到了OK才抛出事件
            // The guide event and the scroll happen only when a matching item exists.
            GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.OnUIOpenComplete, new UIGuideEventData(listItem, SteinModuleId.HeroInfo, 0));
            FocuseTo(focuseIndex);
        }
    }

    private void HandleOnItemEvent(int eventOp, ASUIItemBase item)
    {
        // While the summon cooldown is not ready, every click is ignored, including opening
        // details of already summoned heroes.
        if (Module.IsSummonHeroCDOK() == false)
        {//不满足召唤间隔
            return;
        }

        // eventOp is not examined; the action depends only on the hero's StateFilterType.
        HeroInfoItem summonItem = item as HeroInfoItem;
        if (summonItem.heroBaseData != null)
        {
            switch (summonItem.heroBaseData.StateFilterType)
            {
                case HeroStateFilterType.CanNotSummon:
                    //不可召唤
                    ShowCannotSummonHeroInfo(summonItem.heroBaseData);
                    break;
                case HeroStateFilterType.CanSummon:
                    //可以召唤
                    SummonHero(summonItem.heroBaseData);
                    break;
                case HeroStateFilterType.Summoned:
                    ShowHeroDetailInfo(summonItem.heroBaseData);
                    break;
                default:
                    break;
            }
        }
    }

    #endregion SUIAssembleBase.cs

    #region AStein2DUIBase.cs

    private void OnUpdateHandler(int evt, ASUIItemBase item)
    {
        // Event 1 re-lays out the containers but keeps the current scroll position.
        if (evt == 1)
        {
            DoLayout(false);
        }
    }

    protected override void InitUI()
    {
    }

    public override void OnOpen(object param)
    {
        // Sends command 3 to the function menu module with this module's id.
        UIEventData_Menu menuData = new UIEventData_Menu(1, SteinModuleId.HeroInfo, 0);
        SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.FunctionMenu, 3, menuData));

        // Guide flags start at 1 on open and are reset to 0 on close.
        GuideSystem.GetInstance().IsPressedEquipBtn = false;
        GuideSystem.GetInstance().Flag_Equip = 1;
        GuideSystem.GetInstance().Flag_WayToGet = 1;

        UserFootprintHelper.SetFootprint(UserFootprintType.FirstOpenHeroList);

        base.OnOpen(param);
        // Runs after base.OnOpen so the list is built once the base open handling has finished.
        RefreshList(_curFilterType);
    }

    public override void OnClose(object param)
    {
        base.OnClose(param);
        // Detaches the state listeners so heroes stop calling OnHeroStateUpdatedHandler after the
        // popup closes.
        SetHeroStateUpdateListner(false, ownList);
        SetHeroStateUpdateListner(false, otherList);
        GuideSystem.GetInstance().IsPressedEquipBtn = false;
        GuideSystem.GetInstance().Flag_Equip = 0;
        GuideSystem.GetInstance().Flag_WayToGet = 0;

        UserFootprintHelper.SetFootprint(UserFootprintType.FirstCloseHeroList);
    }

    public override void OnUIStackShow()
    {
        // 新引导
        int flag = GuideSystem.GetInstance().Flag_Equip;
        GuideSystem.GetInstance().Flag_Equip = -2;
        UIEventData_Menu menuData = new UIEventData_Menu(1, SteinModuleId.HeroInfo, 0);
        SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(
            SteinModuleId.FunctionMenu, 3, menuData));
        GuideSystem.GetInstance().Flag_Equip = flag;

        // 同引导1.0
        bool isOnOpen = false;
        // Transitions: -1 becomes 1 and marks a start-up show; 3 becomes 4 until the refresh below
        // ends, then returns to 3.
        if (GuideSystem.GetInstance().Flag_Equip == -1)
        {// 开始启动引导
            GuideSystem.GetInstance().Flag_Equip = 1;
            isOnOpen = true;
        }
        else if (GuideSystem.GetInstance().Flag_Equip == 3)
        {
            GuideSystem.GetInstance().Flag_Equip = 4;
        }
        if (GuideSystem.GetInstance().Flag_WayToGet == -1)
        {
            GuideSystem.GetInstance().Flag_WayToGet = 1;
        }

        // For guides 18 and 21 the event fires only on the -1 start-up path; for any other guide
        // it fires on every show.
        if (GuideSystem.GetInstance().IsOpenGuide(18) ||
            GuideSystem.GetInstance().IsOpenGuide(21))
        {// 该新手指引只在OnOpen响应
            if (isOnOpen)
            {
                TryToThrowEvent();
            }
        }
        else
        {
            // This runs before RefreshList, so the search sees the items the containers currently
            // hold.
            TryToThrowEvent();
        }

        base.OnUIStackShow();
        RefreshList(_curFilterType);

        if (GuideSystem.GetInstance().Flag_Equip == 4)
        {// 结束启动引导
            GuideSystem.GetInstance().Flag_Equip = 3;
        }
    }

    public override void OnUIStackHide()
    {
        // On hide, a value of 3 in either flag resets to 0; other values pass through unchanged.
        if (GuideSystem.GetInstance().Flag_Equip == 3)
        {// 返回背包
            GuideSystem.GetInstance().Flag_Equip = 0;
        }
        if (GuideSystem.GetInstance().Flag_WayToGet == 3)
        {
            GuideSystem.GetInstance().Flag_WayToGet = 0;
        }
        base.OnUIStackHide();
    }

    #endregion AStein2DUIBase.cs

    // 刷新列表
    private void RefreshList(HeroPostionFilterType type)
    {
        // Same filter-then-update pair used by each tab handler below, but with the remembered
        // type.
        Filter(type);
        UpdateData();
    }

    /// <summary>
    /// Each tab handler filters by its position and rebuilds both containers.
    /// </summary>
    private void OnShowAllBtnHandle()
    {
        Filter(HeroPostionFilterType.All);
        UpdateData();
    }

    private void OnShowFrontBtnHandle()
    {
        Filter(HeroPostionFilterType.Front);
        UpdateData();
    }

    private void OnShowMiddleBtnHandle()
    {
        Filter(HeroPostionFilterType.Middle);
        UpdateData();
    }

    private void OnShowBehindBtnHandle()
    {
        Filter(HeroPostionFilterType.Behind);
        UpdateData();
    }

    /// <summary> 改变页签标签的颜色 </summary>
    public void SetTabColor(HeroPostionFilterType type)
    {
        // Entry 0 of UIColor_MAP colours the selected tab and entry 1 the others; exactly one
        // label matches the type.
        Color colorSelect = ColorUtils.UIColor_MAP[0];
        Color colorUnSelect = ColorUtils.UIColor_MAP[1];

        _showAllText.color = (type == HeroPostionFilterType.All) ? colorSelect : colorUnSelect;
        _showFrontText.color = (type == HeroPostionFilterType.Front) ? colorSelect : colorUnSelect;
        _showMiddleText.color = (type == HeroPostionFilterType.Middle) ? colorSelect : colorUnSelect;
        _showBehindText.color = (type == HeroPostionFilterType.Behind) ? colorSelect : colorUnSelect;
    }

    private void Filter(HeroPostionFilterType type)
    {
        // Listeners must come off the old heroes before the lists are replaced, or those heroes
        // would keep triggering refreshes.
        SetHeroStateUpdateListner(false, ownList);
        SetHeroStateUpdateListner(false, otherList);
        ownList.Clear();
        otherList.Clear();

        GameHeroManager gameHeroManager = GameRolePlayer.GetInstance().heroManager;

        List<RoleHero> filterList = gameHeroManager.PositionFilter(type);

        _curFilterType = type;

        // Both lists come from the same position-filtered set, split by state.
        ownList = GameHeroManager.StateFilter(HeroStateFilterType.Summoned, filterList);
        otherList = GameHeroManager.StateFilter(HeroStateFilterType.CanNotSummon, filterList);

        // Removes then re-adds, so a hero is not given the handler twice.
        InitHeroStateUpdateListner();
    }

    /// <summary> 刷新其他数据 </summary>
    private void UpdateData()
    {
        // The two sections use different comparers, so they can be ordered differently.
        ownList.Sort(new GameHeroCompare());
        otherList.Sort(new CanBeCalledHeroCompare());

        // Shown here and closed by HandleOnCreateComplete once both containers finish.
        AlertHelper.ShowLoadingAlert(2f);

        // Set before SetContents so each completion callback counts down from 2.
        _containerCount = 2;
        _myHeroContainer.SetContents(ownList.ToArray());
        _myHeroContainer.Reposition();
        _otherHeroContainer.SetContents(otherList.ToArray());
        _otherHeroContainer.Reposition();

        SetTabColor(this._curFilterType);
        DoLayout();
    }

    /// <summary>
    /// Logs index, id and name for each hero in the array.
    /// </summary>
    private void printHeroList(RoleHero[] list)
    {
        for (int i = 0; i < list.Length; i++)
        {
            RoleHero hero = list[i];
            Debug.Log("i[" + i + "]: ==========  id[" + hero.heroId + "] name[" + hero.heroName + "]");
        }
    }

    // 调整位置
    private void DoLayout(bool isResetPos = true)
    {
        // Row counts use my hero container's grid settings for both containers.
        int count = _myHeroContainer.Count;
        UIGrid grid = _myHeroContainer.GetComponent<UIGrid>();
        Vector3 myHeroContainerPos_Cache = _myHeroContainer.transform.localPosition;

        // 1) 对标题定位，根据容器占用的格子数量
        Vector3 HeroTitleUIPos_Cache = _otherHeroTitleSprite.transform.localPosition;

        // 计算容器和标题间距
        float lines = Mathf.CeilToInt((float)count / grid.maxPerLine);
        float height = lines * grid.cellHeight;
        // The title sits directly below my heroes: with 3 rows and cellHeight 120 it is 360 units
        // below the container.
        HeroTitleUIPos_Cache.y = myHeroContainerPos_Cache.y - height;
        _otherHeroTitleSprite.transform.localPosition = HeroTitleUIPos_Cache;

        // Adds the title's height plus a 10-unit gap, so the other container starts below the
        // title.
        height += (_otherHeroTitleSprite.height + 10);

        // 2) 将容器基于该座标，则该位置为其他英雄容器的座标
        // 不受控件的影响，直接重新计算位置，可能NeedReposition没有变化

        Vector3 offset = new Vector3(0f, height, 0f);
        // Placed from computed offsets rather than from the grid, so it moves even if the grid did
        // not reposition.
        _otherHeroContainer.transform.localPosition = myHeroContainerPos_Cache - offset;

        //  背景的BoxCollider ， 需要根据容器大小来变大，小于一定大小的时候拒绝点击
        if (bgWidget != null)
        {
            int otherCount = _otherHeroContainer.Count;
            // Example: 3 other heroes with maxPerLine 2 give 2 rows; at cellHeight 120, 240 is
            // added to the background height.
            float otherHeight = Mathf.CeilToInt((float)otherCount / grid.maxPerLine) * grid.cellHeight;
            height += otherHeight;
            bgWidget.height = (int)height;
        }

        // Callers pass false to keep the user's scroll position, as OnUpdateHandler does.
        if (isResetPos && scrollview != null)
        {
            scrollview.ResetPosition();
        }
    }

    /// <summary> 召唤英雄 </summary>
    private void SummonHero(RoleHero hero)
    {
        // Null heroes are ignored; an already summoned hero shows an alert for 2 seconds instead
        // of summoning.
        if (hero == null)
        {
            return;
        }
        bool isSummoned = hero.IsSummoned;
        if (isSummoned)
        {//英雄已经召唤
            AlertHelper.ShowTextAlert(ManualLangCommon.GetString(LangCommonStrID.ST8682_Hero_Has_Been_Summoned), 2f);
            return;
        }
        Module.SummonHero(hero, true);
    }

    /// <summary> 打开英雄详细信息 </summary>
    private void ShowHeroDetailInfo(RoleHero hero)
    {
        // Opens HeroInfo with parameter 1 for summoned heroes; unsummonable heroes use parameter
        // 2.
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.HeroInfo, 1, hero));
    }

    /// <summary> 打开无法召唤英雄详细信息 </summary>
    private void ShowCannotSummonHeroInfo(RoleHero hero)
    {
        // 是否需要根据等级进行筛选，在 HeroInfoUI中 SetHero进行处理
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.HeroInfo, 2, hero));
    }

    /// <summary> 初始化英雄展示列表 </summary>
    private void InitHeroStateUpdateListner()
    {
        SetHeroStateUpdateListner(false, ownList);
        SetHeroStateUpdateListner(false, otherList);

        SetHeroStateUpdateListner(true, ownList);
        SetHeroStateUpdateListner(true, otherList);
    }

    private void SetHeroStateUpdateListner(bool isAdd, List<RoleHero> list)
    {
        // Null entries are skipped. When adding, summoned heroes are skipped, so only unsummoned
        // heroes get the listener. Removal goes through every hero.
        for (int i = 0; i < list.Count; i++)
        {
            RoleHero hero = list[i];
            if (hero == null)
            {
                continue;
            }
            if (isAdd && hero.IsSummoned)
            {// 就设置原有英雄数据侦听
                continue;
            }
            hero.SetStateUpdateListner(isAdd, OnHeroStateUpdatedHandler);
        }
    }

    private void OnHeroStateUpdatedHandler(RoleHero hero)
    {
        // Any state other than CanNotSummon rebuilds the whole list under the current tab.
        if (hero.State != RoleHero.RoleHeroState.CanNotSummon)
        {// 从可召唤变到已召唤，需要刷新
            RefreshList(_curFilterType);
        }
    }

    /// <summary>
    /// Same search as the guide path, but only scrolls and sends no guide event.
    /// </summary>
    public void OnFocuseListItem(int searchType)
    {
        HeroInfoItem listItem = null;
        int focuseIndex = FindOKItem(searchType, ref listItem);

        FocuseTo(focuseIndex);
    }

    /// <summary> 滚动列表到焦点位置 </summary>
    /// <param name="focuseIndex"> 焦点位置 </param>
    public void FocuseTo(int focuseIndex)
    {
        // -1 from a failed search means no scrolling.
        if (focuseIndex < 0 || scrollview == null)
        {
            return;
        }

        // 根据每个Item的行号计算显示的坐标偏移
        float cellHeight = _myHeroContainer.mGrid.cellHeight;
        Vector3 dragPanelMoveCache = scrollview.transform.localPosition;
        // focuseIndex / 2 is integer division, giving the row for two items per row. Example:
        // index 5, cellHeight 120 gives 2 * 120 + 213 = 453. The move is relative to the current
        // panel position, so the panel ends at that offset.
        Vector3 _offset = new Vector3(0f, cellHeight * (focuseIndex / 2) + 213f, 0f);
        scrollview.MoveRelative(_offset - dragPanelMoveCache);
    }

    #region 针对各种类型的查找，处理新手指引

    /// <summary>
    /// These values are returned by GetOpenedGuide and dispatched by FindOKItem.
    /// </summary>
    public const int SearchType_CanSummon = 0;      // 可召唤
    public const int SearchType_CanEquip = 1;       // 可装备
    public const int SearchType_CanUpQuality = 2;   // 可升级品质
    public const int SearchType_CanUpLvSkill = 3;   // 可升级技能
    public const int SearchType_WayToGet = 4;       // 锻造

    /// <summary> 查找可用项 </summary>
    /// <param name="searchType"> 查找类别 </param>
    /// <param name="listItem"> 查找到的按钮 </param>
    /// <returns> 查找到在列表的位置(-1表示没找到) </returns>
    protected int FindOKItem(int searchType, ref HeroInfoItem listItem)
    {
        // An unknown searchType returns -1 and leaves listItem untouched.
        int result = -1;
        switch (searchType)
        {
            case SearchType_CanSummon:     // 可召唤
                result = FindOKItem_CanSummon(searchType, ref listItem);
                break;

            case SearchType_CanEquip:     // 可装备
                result = FindOKItem_CanEquip(searchType, ref listItem);
                break;

            case SearchType_CanUpQuality:     // 可升级品质
                result = FindOKItem_CanUpQuality(searchType, ref listItem);
                break;

            case SearchType_CanUpLvSkill:     // 可升级技能
                result = FindOKItem_CanUpLvSkill(searchType, ref listItem);
                break;

            case SearchType_WayToGet:     // 锻造
                result = FindOKItem_WayToGet(searchType, ref listItem);
                break;
        }
        return result;
    }

    /// <summary> 查找可召唤的项 </summary>
    protected int FindOKItem_CanSummon(int searchType, ref HeroInfoItem listItem)
    {
        // Every search scans only my hero container in display order and returns the first match.
        // This one does not require the hero to be summoned.
        int count = _myHeroContainer.Count;
        for (int i = 0; i < count; i++)
        {
            HeroInfoItem item = _myHeroContainer.GetItem(i) as HeroInfoItem;
            RoleHero hero = item.heroBaseData;
            if (hero == null)
            {
                continue;
            }
            if (hero.IsCanSummon)
            {
                listItem = item;
                return i;
            }
        }
        return -1;
    }

    /// <summary> 查找可装备的项 </summary>
    protected int FindOKItem_CanEquip(int searchType, ref HeroInfoItem listItem)
    {
        int count = _myHeroContainer.Count;
        for (int i = 0; i < count; i++)
        {
            HeroInfoItem item = _myHeroContainer.GetItem(i) as HeroInfoItem;
            RoleHero hero = item.heroBaseData;
            // The remaining searches skip unsummoned heroes before testing their condition.
            if (hero == null || hero.IsSummoned == false)
            {
                continue;
            }
            // A hero matches when it has something it can equip.
            if (hero.FindCanEquip() != null)
            {
                listItem = item;
                return i;
            }
        }
        return -1;
    }

    /// <summary> 查找可升级品质的项 </summary>
    protected int FindOKItem_CanUpQuality(int searchType, ref HeroInfoItem listItem)
    {
        int count = _myHeroContainer.Count;
        for (int i = 0; i < count; i++)
        {
            HeroInfoItem item = _myHeroContainer.GetItem(i) as HeroInfoItem;
            RoleHero hero = item.heroBaseData;
            if (hero == null || hero.IsSummoned == false)
            {
                continue;
            }
            // A hero matches when its quality can be raised.
            if (hero.CanUpLevelQuality)
            {
                listItem = item;
                return i;
            }
        }
        return -1;
    }

    /// <summary> 查找可升级技能的项 </summary>
    protected int FindOKItem_CanUpLvSkill(int searchType, ref HeroInfoItem listItem)
    {
        int count = _myHeroContainer.Count;
        for (int i = 0; i < count; i++)
        {
            HeroInfoItem item = _myHeroContainer.GetItem(i) as HeroInfoItem;
            RoleHero hero = item.heroBaseData;
            if (hero == null || hero.IsSummoned == false)
            {
                continue;
            }
            // A hero matches when its skill list has a skill that can be upgraded.
            if (hero.skillList.FindCanUpgradeSkill() != null)
            {
                listItem = item;
                return i;
            }
        }
        return -1;
    }

    /// <summary> 查找锻造的项 </summary>
    protected int FindOKItem_WayToGet(int searchType, ref HeroInfoItem listItem)
    {
        int count = _myHeroContainer.Count;
        for (int i = 0; i < count; i++)
        {
            HeroInfoItem item = _myHeroContainer.GetItem(i) as HeroInfoItem;
            RoleHero hero = item.heroBaseData;
            if (hero == null || hero.IsSummoned == false)
            {
                continue;
            }
            // A hero matches when FindWayToGet returns something for it.
            if (hero.FindWayToGet() != null)
            {
                listItem = item;
                return i;
            }
        }
        return -1;
    }
    #endregion 针对各种类型的查找，处理新手指引
}
