/*
 * Drives the chapter selection screen. It holds two paged chapter lists, common and elite, and
 * shows one at a time. OnOpen and OnUIStackShow rebuild both pages from GameChapterManager through
 * RefreshUIData and SetChapterData. They then pick a page from a focused plot id, from positions
 * remembered before a focused visit, or from the manager's current plot ids. SetChapterType swaps
 * the visible page, toggles and background and mirrors the chosen type into GameChapterManager.
 * Level and function-state events reshape the reachable range and the elite toggle while open, and
 * OnClose removes the handlers OnOpen added.
 */
using UnityEngine;

public class ChapterUI : AStein2DUIBase
{
    private const string BackName_Nomal = "normal_chapter_bg";
    private const string BackName_Elite = "elite_chapter_bg";
    /// <summary>
    /// -1 means no type chosen yet; InitUI resets to it, and OnAutoEnterPlotPage treats it as the
    /// first entry into the screen.
    /// </summary>
    private sbyte _chapterType = -1;//1 ’’Õ®h 2æ´“Úh 
    private sbyte chapterType
    {
        get
        {
            return _chapterType;
        }
        set
        {
            // Every assignment is copied to GameChapterManager.CurChapterType, so the manager
            // follows each change, including the -1 reset in InitUI.
            this._chapterType = value;
            GameChapterManager.GetInstance().CurChapterType = _chapterType;
        }
    }
    private bool IsElite
    {
        get
        {
            return this.chapterType == (sbyte)ChapterType.Elite;
        }
    }
    public UILabel chapterName;
    private UIPage _commonPage;
    private UIPage _elitePage;
    //“≥ÏÊ
    private UISwitch _commonTog;
    private UISwitch _eliteTog;
    private UISprite _back;
    private bool isShowPlotInfo;
    /// <summary>
    /// Static, so a focus request is shared by all instances; -1 means no focus. OnOpen sets it
    /// from its argument, and OnAutoEnterPlotPage and OnClose clear it.
    /// </summary>
    private static int _focusePlotId = -1;          // ÷∏∂®æﬂ◊Èµƒ◊Èid
    public static int FocusePlotId
    {
        get
        {
            return _focusePlotId;
        }
        set
        {
            _focusePlotId = value;
        }
    }
    private ChapterModule Module
    {
        get
        {
            // Each read also registers the module with GameChapterManager, so ClosePlotInfoUI
            // re-registers it every time it runs.
            ChapterModule mod = this._module as ChapterModule;
            GameChapterManager.GetInstance().ChapterModule = mod;
            return mod;
        }
    }
    #region AStein2DUIBase 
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
            return 10;
        }
    }
    /// <summary>
    /// Runs once per auto-assembled widget; only widgets with the exact names below are kept, and
    /// the two chapter buttons are used through their UISwitch components as the common and elite
    /// toggles.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget sUILableWidget = widget as SUILableWidget;
                if (sUILableWidget.lable.name == "lab_chapterName")
                {
                    this.chapterName = sUILableWidget.lable;
                }

                break;
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget sUISpriteWidget = widget as SUISpriteWidget;
                if (sUISpriteWidget.sprite.name == "pageback")
                {
                    this._back = sUISpriteWidget.sprite;
                }
                break;
            case DynamicUIControlData.WidgetType.Button:
                SUIButtonWidget sUIButtonWidget = widget as SUIButtonWidget;
                if (sUIButtonWidget.button.name == "btn_chapterList_common")
                {
                    UIButton btn = sUIButtonWidget.button;
                    _commonTog = btn.gameObject.GetComponent<UISwitch>();
                }
                else if (sUIButtonWidget.button.name == "btn_chapterList_elite")
                {
                    UIButton btn = sUIButtonWidget.button;
                    _eliteTog = btn.gameObject.GetComponent<UISwitch>();
                }
                break;
        }
    }
    protected override void ManualAssembleUI()
    {
        // Later methods such as AddPageChangeHandler and SetChapterType use both pages without
        // null checks, so both children must exist under this UI.
        GameObject commonPageGo = this.GetGameObjectInChildren("page_common");
        if (null != commonPageGo)
        {
            _commonPage = NGUITools.AddMissingComponent<UIPage>(commonPageGo);
        }
        GameObject elitePageGo = this.GetGameObjectInChildren("page_elite");
        if (null != elitePageGo)
        {
            _elitePage = NGUITools.AddMissingComponent<UIPage>(elitePageGo);
        }
    }
    protected override void InitUI()
    {
        // Resetting the type to -1 makes the next OnAutoEnterPlotPage jump to the manager's common
        // plot.
        this.ClosePlotInfoUI();//πÿ±’æ´“Ú–≈œ¢UI
        this.chapterType = -1;
    }
    public override void OnOpen(object param)
    {
        // ‘§º”‘ÿ µƒ¿‡–Õ
        UIEventData_Menu eventData = new UIEventData_Menu((sbyte)MenuFrom.Module, SteinModuleId.Chapter);
        // Same menu command as in OnUIStackShow, sent on every show with this chapter module as
        // the source.
        SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.FunctionMenu, 3, eventData));

        //  ‰»Îµƒ≤Œ ˝£∫æ´“Úid£®◊˜Œ™º‡Ã˝£©
        int tempFP = -1;
        // Only an int argument is taken as a plot id to focus; any other argument, including null,
        // means no focus.
        if (param is int) tempFP = (int)param;
        ChapterUI.FocusePlotId = tempFP;

        // On the manager's first entry any positions remembered from an earlier focused visit are
        // discarded.
        if (GameChapterManager.GetInstance().IsFirstInto)
        {
            _beforeChapterType = -1;
            _beforePlotId_Common = -1;
            _beforePlotId_Elite = -1;
        }
        // Before jumping to the focused plot, the current type and both page ids are remembered,
        // but only into slots still at -1, so an older remembered position is kept. If the focus
        // is not found now, or on a later open without focus, OnAutoEnterPlotPage restores them,
        // so a focused visit does not lose where the player was.
        if (ChapterUI.FocusePlotId != -1 && _commonPage != null)
        {
            //—∞’“≤¢…Ë÷√”Î¬ÎºÃ–¯ ˝æ›
            _beforeChapterType = (_beforeChapterType == -1) ? chapterType : _beforeChapterType;
            _beforePlotId_Common = (_beforePlotId_Common == -1) ? _commonPage.CurPageId : _beforePlotId_Common;
            _beforePlotId_Elite = (_beforePlotId_Elite == -1) ? _elitePage.CurPageId : _beforePlotId_Elite;
        }

        //  ˝æ››À¿Ì
        this.RefreshUIData();

        //  ˝æ›º”‘ÿ÷Æ∫Û£¨∏˘æ›µ⁄ø…÷∏∂®æ´“Úid◊¥Ã¨£¨“¿¥Œø¥ «∑ÒªπæÕæﬂ”–◊‘∂Ø¬ÎºÃ–¯µƒ◊¥Ã¨

        if (ChapterUI.FocusePlotId != -1)
        {
            // A found page keeps the focus id; otherwise the screen falls back to the normal
            // automatic page choice.
            bool isFind = this.ToPloatPage(tempFP);
            ChapterUI.FocusePlotId = (isFind) ? tempFP : -1;
            if (!isFind)
            {
                this.OnAutoEnterPlotPage(false);
            }
        }
        else
        {
            this.OnAutoEnterPlotPage(false);
        }

        // Added here and removed in OnClose; the level handler is removed before being added so
        // repeated opens leave a single subscription.
        this.AddPageChangeHandler(true);
        //  º‡Ã˝µ»º∂±‰ªØ ¬º˛
        GameRolePlayer.GetInstance().OnLevelChange -= this.HandleOnLevelChange;
        GameRolePlayer.GetInstance().OnLevelChange += this.HandleOnLevelChange;
        FunctionStateManager.GetInstance().OnFunctionStateUpdate += this.HandleOnFunctionStateUpdate;
        base.OnOpen(param);
    }
    public override void OnClose(object param)
    {
        // Clearing the static focus keeps it from carrying into the next open.
        ChapterUI.FocusePlotId = -1; 

        this.AddPageChangeHandler(false);

        GameRolePlayer.GetInstance().OnLevelChange -= this.HandleOnLevelChange;
        FunctionStateManager.GetInstance().OnFunctionStateUpdate -= this.HandleOnFunctionStateUpdate;
        base.OnClose(param);
    }

    public override void OnOpenComplete(object param)
    {
        //  µœ÷”Ï∏¯µº’µƒœÏ”¶£∫¡˜◊Ê£∫2>chapter_plot_id
        base.OnOpenComplete(param);
        // Guide handling runs after the base completes opening, so the page and items it targets
        // are already set up.
        OnThrowGuideEvt_OpenComplete();
    }

    /// <summary>
    /// Shown again from the UI stack: data is refreshed, but OnAutoEnterPlotPage is told not to
    /// restore remembered pages.
    /// </summary>
    public override void OnUIStackShow()
    {
        // ‘§º”‘ÿ µƒ¿‡–Õ
        UIEventData_Menu eventData = new UIEventData_Menu((sbyte)MenuFrom.Module, SteinModuleId.Chapter);
        SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.FunctionMenu, 3, eventData));
        base.OnUIStackShow();

        this.RefreshUIData();
        this.OnAutoEnterPlotPage(true);

        this.OnThrowGuideEvt_OpenComplete();
    }
    /// <summary>
    ///  ˝æ›À¿Ì
    /// </summary>
    private void RefreshUIData()
    {
        // Both types are rebuilt each time, so the hidden type also reflects the current player
        // level.
        this.SetChapterData((sbyte)ChapterType.Common);
        this.SetChapterData((sbyte)ChapterType.Elite);
        //æ´“Úπ¶ƒ‹≥ı º¡À1003.‘⁄¥Àæ¯ ˝øÿ÷∆ «∑Ò ÷¸æ´“Ú¿‡–Õ£¨
        var isUnLock = FunctionStateManager.GetInstance().IsUnLockUse(1002);
        NGUITools.SetActive(_eliteTog.gameObject, isUnLock);
    }

    /// <summary>
    /// Per instance: only the first switch to elite in this instance jumps to the manager's elite
    /// plot; later switches leave the elite page where it was.
    /// </summary>
    private bool _isFirstIntoElite = true;  //  «∑Ò «µ⁄“ªŒ˜¥Óæ´“Ú
    //  ˝æ›º”‘ÿ÷Æ∫Û ‰»Îµ⁄“ª∏ˆ∆¨∂Œ’‚¿Ô£¨ ˝æ›◊∞‘ÿ≥…π¶∫Û‘Ÿ≤Âø⁄……£ø£ø£ø“™≤ªµ»ÕÍ ˝æ›º”‘ÿ≥…π¶¥¶¿Ì
    private sbyte _beforeChapterType = -1;       // æ…≤„¿‡–Õ
    private int _beforePlotId_Common = -1;       // æ…∆’Õ®æ´“Úid
    private int _beforePlotId_Elite = -1;        // æ…æ´“Úæ´“Úid
    /// <summary>
    /// With isStackShow false and a remembered type, restores both remembered page ids and clears
    /// them. Otherwise jumps to the manager's plot on first entry or when newOpenPlotId is set,
    /// then clears newOpenPlotId so it acts only once.
    /// </summary>
    private void OnAutoEnterPlotPage(bool isStackShow)
    {
        ChapterUI.FocusePlotId = -1;

        if (!isStackShow && _beforeChapterType != -1)
        {
            GameChapterManager.GetInstance().IsFirstInto = false;
            GameChapterManager.GetInstance().newOpenPlotId = -1;
            // Type 0 goes through ToPage with the common page id, any other remembered type with
            // the elite id; the other page is moved directly so its position is restored without
            // becoming visible.
            if (_beforeChapterType == 0)
            {
                this.ToPage(_beforeChapterType, _beforePlotId_Common);
                _elitePage.ToPage(_beforePlotId_Elite, false);
            }
            else
            {
                this.ToPage(_beforeChapterType, _beforePlotId_Elite);
                _commonPage.ToPage(_beforePlotId_Common, false);
            }
            _beforeChapterType = -1;
            _beforePlotId_Common = -1;
            _beforePlotId_Elite = -1;
            return;
        }

        // A type of -1 means nothing has been shown since InitUI. If commonPlotId is 0 or
        // negative, ToPloatPage returns early and the type stays -1.
        if (this.chapterType == -1)
        {
            ToPloatPage(GameChapterManager.GetInstance().commonPlotId);
            GameChapterManager.GetInstance().IsFirstInto = false;
        }
        else if (GameChapterManager.GetInstance().IsFirstInto || GameChapterManager.GetInstance().newOpenPlotId != -1)   // 》Û’πµ⁄“ªπÿ ˝æ›∑√”Ø ÷¥ŒœÚ◊Û…œ
        {
            GameChapterManager.GetInstance().IsFirstInto = false;
            // Picks the manager's plot id that matches the visible type.
            int tempID = this.chapterType == (sbyte)ChapterType.Common ? GameChapterManager.GetInstance().commonPlotId : GameChapterManager.GetInstance().elitePlotId;
            ToPloatPage(tempID);
        }
        GameChapterManager.GetInstance().newOpenPlotId = -1;        // ÷ª ≥‘“ª¥Œ
    }
    /// <summary>
    /// 1.π¶ƒ‹»Ú ±Ω‚À¯
    /// 2.ÀÕ≥ˆ≤“∑¥æ´“ÚÀ¯∂®«Èøˆœ¬“…ÕÀ≥ˆ
    /// </summary>
    private void HandleOnFunctionStateUpdate(FunctionStateEvt evt, FunctionState fun)
    {
        // Only UpdateState events for function 1002 that report it unlocked are handled; the
        // toggle is then set from the manager's current state.
        if (evt != FunctionStateEvt.UpdateState)
            return;
        if (fun == null)
            return;
        if (fun.ID == 1002)
        {
            if (fun.IsUnLockUse)
            {
                var isUnLock = FunctionStateManager.GetInstance().IsUnLockUse(1002);
                NGUITools.SetActive(_eliteTog.gameObject, isUnLock);
            }
        }
    }
    //===================–¬ºÃ–¯ 
    private void OnUpdateChapterDataEvent(int evt, int chapterId)
    {
    }
    /// <summary>
    /// —ß…˙∏¯πÐ¡¸£¨“˝µº’Ÿ√ ¿Ì ˝æ›≥ı ºªØ÷Æ∫Û µœ÷æ´¡È◊¥Ã¨–ﬁ∏ƒ
    /// ---“˝µº»ŒŒÒ2◊œŒ¸ ÷÷∏ Ω≤¢¡Ã–¯œÚ¥—÷∏»£
    /// </summary>
    private void OnThrowGuideEvt_OpenComplete()
    {
        // Guide 19 focuses the plot item of the visible type; otherwise guide ID_10_CheckCourage
        // gets an open-complete event carrying this UI. Nothing is sent when neither guide is
        // open.
        if (GuideSystem.GetInstance().IsOpenGuide(19))
        {
            int plotId = (this.chapterType == (sbyte)ChapterType.Common) ? GameChapterManager.GetInstance().commonPlotId : GameChapterManager.GetInstance().elitePlotId;
            Focuse_PlotItem(plotId);
        }
        else if (GuideSystem.GetInstance().IsOpenGuide((int)GuideFinishIdDefine.ID_10_CheckCourage))
        {
            GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.OnUIOpenComplete, new UIGuideEventData(this, SteinModuleId.Chapter));
        }
    }

    /// <summary>
    /// Called with true in OnOpen and false in OnClose; both pages share OnPageChanged, which tells
    /// them apart by its page argument.
    /// </summary>
    private void AddPageChangeHandler(bool isAdd)
    {
        if (isAdd)
        {
            _elitePage.OnChangedHandler += this.OnPageChanged;
            _commonPage.OnChangedHandler += this.OnPageChanged;
        }
        else
        {
            _elitePage.OnChangedHandler -= this.OnPageChanged;
            _commonPage.OnChangedHandler -= this.OnPageChanged;
        }
    }
    #endregion

    #region ◊Ê”““≥ÏÊ∞¥≈•
    /// <summary>
    /// Arrows page whichever list is visible; IsElite is false for type -1, so the common list is
    /// paged then.
    /// </summary>
    public void OnLeftArrow()
    {
        if (IsElite)
        {
            _elitePage.ToBefore();
        }
        else
        {
            _commonPage.ToBefore();
        }
    }

    public void OnRightArrow()
    {
        if (IsElite)
        {
            _elitePage.ToAfter();
        }
        else
        {
            _commonPage.ToAfter();
        }
    }

    //Ãÿ ‚»Ì‰∞¥≈•
    public void OnGoBack()
    {
        // Back first closes the plot info panel when it is shown, and closes the whole UI only on
        // a later press.
        if (isShowPlotInfo)
        {
            ClosePlotInfoUI();
            return;
        }

        this.Close(null);
    }
    #endregion

    #region ≤“Æ∞ € ±º‰«–ªª π¶ƒ‹

    public void ShowCommonChapter()
    {
        if (isShowPlotInfo)
        {
            ClosePlotInfoUI();
        }
        SetChapterType((sbyte)ChapterType.Common);
    }

    public void ShowEliteChapter()
    {
        // While function 1002 is locked, an alert built from string 215 and the
        // LevelFunctionState's ConditionValue is shown and the type stays unchanged; a state of
        // another kind shows nothing.
        var isUnLock = FunctionStateManager.GetInstance().IsUnLockUse(1002);
        if (!isUnLock)
        {
            var funState = FunctionStateManager.GetInstance().Find(1002) as LevelFunctionState;
            if (null != funState)
            {
                string tempStr = string.Format(ManualLangCommon.GetString(215), funState.ConditionValue);
                AlertHelper.ShowTextAlert(tempStr, 2f);
            }
            return;
        }

        //“˝µº…Ë÷√øˆ¡È∞¥≈•Œ™µ⁄5¥Œ÷–µƒ≤„÷◊¡Ùµƒ◊Ó∫Û“ª∏ˆøÿ÷∆µ„
        GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.GuideTargetClick, new WidgetGuideEventData(this, DynamicUIControlData.WidgetType.Button, "btn_chapterList_elite"));
        if (isShowPlotInfo)
        {
            ClosePlotInfoUI();
        }
        SetChapterType((sbyte)ChapterType.Elite);
        if (_isFirstIntoElite)
        {
            _isFirstIntoElite = false;
            ToPloatPage(GameChapterManager.GetInstance().elitePlotId);
        }
        // The type is already elite here, so the elite plot id is the one passed on.
        if (GuideSystem.GetInstance().IsOpenGuide((int)GuideFinishIdDefine.ID_10_CheckCourage))
        {
            int plotId = (chapterType == (sbyte)ChapterType.Common) ? GameChapterManager.GetInstance().commonPlotId : GameChapterManager.GetInstance().elitePlotId;
            Focuse_PlotItem(plotId);
        }
    }
    #endregion

    #region ¬Íµ¿”≥…‰–ø’º‰
    /// <summary>
    /// Maps a plot id to its chapter type and page index, then pages there. Ids of 0 or below
    /// return false without changing anything. Example: a common plot with chapterId 3 goes to page
    /// 2.
    /// </summary>
    public bool ToPloatPage(int plotId)
    {
        if (plotId <= 0) return false;
        LoopPlotData loopData = GameChapterManager.GetInstance().GetLoopPlotData(plotId);
        byte cType = loopData.source.plotType;
        int pageId = GetPageIndex(loopData.source);
        return this.ToPage((sbyte)cType, pageId);
    }
    /// <summary>
    /// Sets the type first so the right page is visible, then asks that page to move; returns
    /// whether the page accepted pageId.
    /// </summary>
    public bool ToPage(sbyte chapterType, int pageId)
    {
        this.SetChapterType(chapterType);
        bool returnIsFind = false;
        if (chapterType == (sbyte)ChapterType.Elite)
        {
            returnIsFind = _elitePage.ToPage(pageId, false);
        }
        else
        {
            returnIsFind = _commonPage.ToPage(pageId, false);
        }
        return returnIsFind;
    }
    /// <summary>
    /// …Ë÷√æ´“Ú◊¥Ã¨
    /// </summary>
    /// <param name="type"></param>
    private void SetChapterData(sbyte type)
    {
        ChapterData[] cDatas = GameChapterManager.GetInstance().GetChapters(type);
        PageData[] pageDatas = this.GetPageData(cDatas);

        int canJoinMaxChapterIndex = this.GetCanJoinMaxChapterIndex(cDatas);


        if (type == (sbyte)ChapterType.Elite)
        {
            //“˝“ÊÃ·æ´“Ú£¨Â”–µ»º∂≤ª◊„ π¶ƒ‹¥”–¬…Ë÷√
            _elitePage.SetDatas(pageDatas);
            _elitePage.InitPageArrow();
            _elitePage.UpdatePageArrow();
            _elitePage.SetPageRange(0, canJoinMaxChapterIndex + 1);
        }
        else
        {
            _commonPage.SetDatas(pageDatas);
            _commonPage.InitPageArrow();
            _commonPage.UpdatePageArrow();
            _commonPage.SetPageRange(0, canJoinMaxChapterIndex + 1);
        }
    }

    /// <summary>
    /// Common chapter ids start at 1, so chapter 1 is page 0; elite ids are shifted down by
    /// EliteChapterStart.
    /// </summary>
    public int GetPageIndex(PlotData pData)
    {
        if (pData.plotType == (sbyte)ChapterType.Elite)
        {
            return pData.chapterId - (int)PlotStartIdDefine.EliteChapterStart;
        }
        else
        {
            return pData.chapterId - 1;
        }
    }
    /// <summary>
    /// ◊Ó¥Û––º∂∂‘”¶µƒ≥Ìº∂ID£®ÀÆ∆Ω∑÷±◊÷£©
    /// </summary>
    /// <returns></returns>
    public int GetCanJoinMaxChapterIndex(ChapterData[] list)
    {
        int maxIndex = -1;
        int playerLevel = GameRolePlayer.GetInstance().level;
        for (int i = 0; i < list.Length; i++)
        {
            ChapterData chapter = list[i];
            if (chapter != null && playerLevel < chapter.joinLevel)
            {
                break;
            }
            maxIndex = i;
        }
        return Mathf.Max(0, maxIndex);
    }

    /// <summary>
    /// ◊Ó–°≤ª◊„Ω¯»Î∂‘”¶µƒ–¬ÃÏ◊¥Ã¨ID£®¬»¿∂◊÷£©
    /// </summary>
    /// <returns></returns>
    public int GetCantJoinMinChapterLevel(ChapterData[] list)
    {
        int playerLevel = GameRolePlayer.GetInstance().level;
        int cantMinLevel = playerLevel;
        for (int i = 0; i < list.Length; i++)
        {
            ChapterData chapter = list[i];
            if (chapter != null && playerLevel < chapter.joinLevel)
            {
                cantMinLevel = chapter.joinLevel;
                break;
            }
        }
        return cantMinLevel;
    }
    #endregion

    #region “≥√ÊÀ¢–¬ ˝æ›

    /// <summary>
    /// A null array gives null; otherwise each chapter, null ones included, becomes a PageData
    /// holding its index.
    /// </summary>
    private PageData[] GetPageData(ChapterData[] cdata)
    {
        if (cdata == null) return null;
        PageData[] pdata = new PageData[cdata.Length];
        for (int i = 0; i < pdata.Length; i++)
        {
            pdata[i] = new PageData(i, cdata[i]);
        }
        return pdata;
    }

    /// <summary>
    /// Besides InitUI, the only place that changes the type: shows one page, hides the other, syncs
    /// both toggles and the background, then runs OnPageChanged with event 0 for the shown page.
    /// </summary>
    private void SetChapterType(sbyte type)
    {
        this.chapterType = type;

        if (type == (sbyte)ChapterType.Elite)
        {
            //“≥√ÊÕ¯◊Û∆Ø£®elite£©
            NGUITools.SetActive(_elitePage.gameObject, true);
            NGUITools.SetActive(_commonPage.gameObject, false);
            _commonTog.value = false;
            _eliteTog.value = true;
            _elitePage.InitPageArrow();
            _elitePage.UpdatePageArrow();
            _back.spriteName = BackName_Elite;
            _back.color = Color.white;
            this.OnPageChanged(0, _elitePage);
        }
        else
        {
            //“≥√Â∆’Õ®£¨£©
            NGUITools.SetActive(_elitePage.gameObject, false);
            NGUITools.SetActive(_commonPage.gameObject, true);
            _commonTog.value = true;
            _eliteTog.value = false;
            _commonPage.InitPageArrow();
            _commonPage.UpdatePageArrow();
            _back.spriteName = BackName_Nomal;
            _back.color = Color.white;
            this.OnPageChanged(0, _commonPage);
        }
    }
    #endregion



    #region º¥ ±œ˚œ¢À¢–¬
    /// <summary>
    /// œ˚œ¢Õ¨≤Ω
    /// </summary>
    /// <param name="evt"></param>
    /// <param name="page"></param>
    private void OnPageChanged(int evt, UIPage page)
    {
        // Evt_Change writes the header as storyIndexName, then " -", then chapterName; for example
        // Story 1 and Forest give Story 1 -Forest.
        if (page == null) return;
        switch (evt)
        {
            case (int)UIPage.Evt_Change:
                PageData pData = page.GetData(page.CurPageId);
                if (chapterName != null && pData != null)
                {
                    ChapterData cData = pData.Data as ChapterData;
                    if (cData != null)
                        chapterName.text = cData.storyIndexName + " -" + cData.chapterName;
                }
                break;
            // Dragging past the reachable range shows the joinLevel of the next chapter, or of the
            // current one when it is the last. Example: page 1 of 3 reports the level of chapter
            // index 2.
            case (int)UIPage.Evt_MaxDragLimit:
                ChapterData[] cdatas = GameChapterManager.GetInstance().GetChapters(chapterType);
                int nextPageId = page.CurPageId + 1;
                int leval = 0;
                if (nextPageId < cdatas.Length)
                {
                    leval = cdatas[nextPageId].joinLevel;
                }
                else
                {
                    leval = cdatas[page.CurPageId].joinLevel;
                }
                AlertHelper.ShowTextAlert(string.Format(ManualLangCommon.GetString(215), leval), 2f);
                break;
        }
    }

    #endregion
    #region ÂÑÂç«Â»â≥°
    /// <summary>
    /// Only the visible type's range is updated here, using the level read from GameRolePlayer; the
    /// hidden type is recomputed on the next RefreshUIData.
    /// </summary>
    private void HandleOnLevelChange(int curValue)
    {
        ChapterData[] cdatas = GameChapterManager.GetInstance().GetChapters(chapterType);
        int canJoinMaxChapterIndex = this.GetCanJoinMaxChapterIndex(cdatas);
        if (chapterType == (sbyte)ChapterType.Elite)
        {
            _elitePage.SetPageRange(0, canJoinMaxChapterIndex + 1);
        }
        else
        {
            _commonPage.SetPageRange(0, canJoinMaxChapterIndex + 1);
        }
    }
    #endregion



    #region ÀƒŒ≈zhuangt˜…Ë÷√
    /// <summary> ππÊµº…Ë÷√ √Ê∞Â◊¥Ã¨£∫≥ı¥Œ¥Óæ´“Ú£¨æﬂ¿ÌœÍ£¨“ªº∂º∂≥Ç¥Ê¥ §
    /// x««¡À¡•±˙ÃÿÃ¨≈- -
    /// </summary>
    public void ClosePlotInfoUI()
    {
        // Goes through Module, which also re-registers the module with GameChapterManager.
        this.Module.ClosePlotInfoUI();
    }
    /// <summary>
    /// “˝µº◊‘∂Ø“∆∂ØµΩŒ¨ÕÌµ⁄“ª∏ˆ
    /// </summary>
    /// <param name="searchType">0  ≤ù1“˝µº 2À—À˜… Õ</param>
    public void Focuse_PlotItem(int searchType)
    {
        ChapterItem chapterItem = null;
        int plotId = -1;
        if (chapterType == (sbyte)ChapterType.Elite)
        {
            chapterItem = _elitePage.FindPageItem(0) as ChapterItem;
            plotId = GameChapterManager.GetInstance().elitePlotId;
        }
        else
        {
            chapterItem = _commonPage.FindPageItem(0) as ChapterItem;
            plotId = GameChapterManager.GetInstance().commonPlotId;
        }

        if (chapterItem != null)
        {
            PlotItem plotItem = chapterItem.FindPlotItem(plotId);
            GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.OnUIOpenComplete, new UIGuideEventData(plotItem, SteinModuleId.Chapter));
        }
    }
    #endregion
}
