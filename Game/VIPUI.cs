/*
 * Shows the player's VIP level and progress toward the next level, plus a pager that steps through
 * the perks of each level. OnOpen starts the page at the player's level (at least 1) and sets the
 * pager range to 1 through MaxLevel. It draws progress with InitView and the page with
 * UpdateItemData, then subscribes to VIP data and money changes; OnClose removes both
 * subscriptions. Progress and paging are independent: VIP data updates and gold changes rerun only
 * InitView, while the arrows change _vipLevel_CurPageItem and rerun only UpdateItemData.
 * GetNeedUPLvGold supplies the progress target in both paths.
 */
using System.Text;
using UnityEngine;

/// <summary>
/// VIP perks screen: the player's progress plus a pager through each level's perks.
/// </summary>
public class VIPUI : AStein2DUIBase
{
    private UILabel _lab_viplevel_headleft;
    private UILabel _lab_viplevel_headright;
    private UILabel _lab_viplevel_itemTitleleft;
    private UILabel _lab_viplevel_itemleft;
    private UILabel _lab_viplevel_itemright;
    private UILabel _lab_gemNum;
    private UILabel _lab_itemInfo;
    private UILabel _lab_vipexpbar_thumb;
    private UILabel _lab_recharge_info;
    private UIPageArrow _pageArrow;

    private UIButton _sprite_leftArrow;
    private UIButton _sprite_rightArrow;

    private UIToggle _maxLevlToggle;
    private UIScrollView _txtScrollView;
    private UIProgressBar _processBar;
    /// <summary>
    /// This is the level whose perks page is being browsed. After OnOpen it no longer follows the
    /// player's own level.
    /// </summary>
    private sbyte _vipLevel_CurPageItem;

    private VIPModule Module
    {
        get { return _module as VIPModule; }
    }

    #region AStein2DUIBase

    public override float Thickness
    {
        get { return 10f; }
    }

    public override SteinUILayer ownerLayer
    {
        get { return SteinUILayer.SecondPopup; }
    }

    public override bool UseUIStack
    {
        get { return true; }
    }


    protected override void ManualAssembleUI()
    {
        // The pager is looked up by object name here, and OnOpen calls Init on it, so this lookup
        // must succeed before the screen opens.
        _pageArrow = GetGameObjectInChildren("pageArrow").GetComponent<UIPageArrow>();
    }

    protected override void InitUI()
    {
    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget labelWidget = widget as SUILableWidget;
                // Each case keeps the label whose prefab name matches. Any other label name is
                // ignored.
                switch (labelWidget.lable.name)
                {
                    case "label_vip_lefthead_30":
                        _lab_viplevel_headleft = labelWidget.lable;
                        break;
                    case "label_vip_righthead_30":
                        _lab_viplevel_headright = labelWidget.lable;
                        break;
                    case "label_viplevl_value":
                        _lab_viplevel_itemTitleleft = labelWidget.lable;
                        break;
                    case "label_lookvipvalue_l":
                        _lab_viplevel_itemleft = labelWidget.lable;
                        break;
                    case "label_lookvipvalue_r":
                        _lab_viplevel_itemright = labelWidget.lable;
                        break;
                    case "label_zaichongzhi_value_20":
                        _lab_gemNum = labelWidget.lable;
                        break;
                    case "lab_detail":
                        _lab_itemInfo = labelWidget.lable;
                        _txtScrollView =
                            NGUITools.FindInParents<UIScrollView>(_lab_itemInfo.gameObject);
                        break;
                    case "vipexpbar_thumb_progress":
                        _lab_vipexpbar_thumb = labelWidget.lable;
                        break;
                    case "recharge_label":
                        _lab_recharge_info = labelWidget.lable;
                        break;
                }

                break;

            case DynamicUIControlData.WidgetType.Button:
                SUIButtonWidget buttonWidget = widget as SUIButtonWidget;
                switch (buttonWidget.button.name)
                {
                    case "arrow_left":
                        _sprite_leftArrow = buttonWidget.button;
                        break;
                    case "arrow_right":
                        _sprite_rightArrow = buttonWidget.button;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Toggle:
                SUIToggleWidget toggleWidget = widget as SUIToggleWidget;
                switch (toggleWidget.toggle.name)
                {
                    case "toggle_maxexp":
                        _maxLevlToggle = toggleWidget.toggle;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.ProgressBar:
                SUIProgressBarWidget processWidget = widget as SUIProgressBarWidget;
                switch (processWidget.progressbar.name)
                {
                    case "progress_expbar":
                        _processBar = processWidget.progressbar;
                        break;
                }
                break;
        }
    }

    private sbyte GetFrontLevl(sbyte level)
    {
        // Never goes below level 1; the first page's left neighbour is itself.
        return (sbyte)(level <= 1 ? 1 : level - 1);
    }

    /// <summary>
    /// No upper clamp; only the page arrow's range and the null check in UpdateItemData stop paging
    /// past the maximum level.
    /// </summary>
    private sbyte GetNextLevel(sbyte level)
    {
        return (sbyte)(level + 1);
    }

    public override void OnOpen(object param)
    {
        base.OnOpen(param);

        // Level 0 players start on the level 1 page, matching the pager's minimum of 1.
        _vipLevel_CurPageItem = VIP.GetInstance().Level;
        if (_vipLevel_CurPageItem < 1)
        {
            _vipLevel_CurPageItem = 1;
        }
        
        // The pager is given the current page, a minimum of 1 and a maximum of the VIP MaxLevel.
        _pageArrow.Init(_vipLevel_CurPageItem, 1, (int) VIP.GetInstance().MaxLevel);
        InitView();
        UpdateItemData(_vipLevel_CurPageItem);

        // Handlers are attached after the first draw, so they only react to later changes. OnClose
        // detaches the same two handlers.
        VIP.GetInstance().OnVipDataUpdate += OnVipDataUpdate;
        GameRolePlayer.GetInstance().AddMoneyChangeEvent(MoneyValueChangeHandle);
    }

    public override void OnClose(object param)
    {
        base.OnClose(param);
        VIP.GetInstance().OnVipDataUpdate -= OnVipDataUpdate;
        GameRolePlayer.GetInstance().RemoveMoneyChangeEvent(MoneyValueChangeHandle);
    }
    #endregion

    /// <summary>
    /// Refreshes the player's own progress only; the page being browsed is kept.
    /// </summary>
    private void InitView()
    {
        bool isFullVIPLevel = VIP.GetInstance().IsFull;
        sbyte curVipLev = VIP.GetInstance().Level;
        GameUserVipData gameUserVipData = VIP.GetInstance().CurVipData;
        _lab_viplevel_headleft.text = curVipLev.ToString();
        
        int value = VIP.GetInstance().VipExp;
        // For example, exp 320 with a next-level MaxExp of 500 shows "320/500". At full level it
        // shows "320/MAX".
        _lab_vipexpbar_thumb.text = value.ToString() + "/" + GetMaxExp(curVipLev);
        if (VIP.GetInstance().IsFull)
        {
            // At full level the bar is pinned at 1, because no next level exists to divide by.
            _processBar.value = 1;
        }
        else
        {
            // The target is the next level's total MaxExp, not a difference, so the ratio is exp
            // over that total. For example, 320/500 gives 0.64. When the target is 0 the float
            // division gives positive infinity, which Clamp01 maps to 1.
            _processBar.value = Mathf.Clamp01((float)value / (float)GetNeedUPLvGold(curVipLev));
        }
        
        // The toggle is on only when the player is at full VIP level.
        _maxLevlToggle.value = isFullVIPLevel;
        // The recharge hint and gem count update only below the maximum level, so at full level
        // they keep their last text.
        if (!isFullVIPLevel)
        {
            // This is the amount still needed, clamped at 0. For example, 500 − 320 gives 180,
            // while exp above the target gives 0.
            int needUpLvGold = GetNeedUPLvGold(curVipLev) - value;
            needUpLvGold = needUpLvGold > 0 ? needUpLvGold : 0;
            _lab_gemNum.text = needUpLvGold.ToString();
            // The amount fills {0} and the next level fills {1} in the localized info string.
            _lab_recharge_info.text = string.Format(ManualLangCommon.GetString((int)ManualLangCommon.VIP_LEVEL_INFO), needUpLvGold, GetNextLevel(curVipLev));
        }
        
    }

    private string GetMaxExp(sbyte curLevel)
    {
        if (VIP.GetInstance().IsFull) return "MAX";
        
        return GetNeedUPLvGold(curLevel).ToString();
    }

    /// <summary>
    /// Returns the MaxExp of the level after curLevel as a total, or 0 when no data exists for that
    /// level.
    /// </summary>
    public int GetNeedUPLvGold(sbyte curLevel)
    {
        sbyte level = GetNextLevel(curLevel);
        GameUserVipData gameUserVipData = VIP.GetInstance().Find(level);
        if (gameUserVipData != null)
        {
            return gameUserVipData.MaxExp;
        }
        return 0;
    }

    private void UpdateItemData(sbyte level)
    {
        // A page shows only levels that VIP.Find resolves to data.
        GameUserVipData vipData = VIP.GetInstance().Find(level);
        // A level with no data leaves the page unchanged, including the pager value.
        if (vipData == null) return;

        _lab_viplevel_itemTitleleft.text = level.ToString();
        // The neighbour labels show the previous and next levels. For example, page 5 shows 4 and
        // 6, and page 1 shows 1 and 2 because GetFrontLevl stops at 1.
        _lab_viplevel_itemleft.text = GetFrontLevl(level).ToString();
        _lab_viplevel_itemright.text = GetNextLevel(level).ToString();

        // Base and extension descriptions go on separate lines in colour 1003.
        string txt = "[" + ColorUtils.GetColorStr(1003) + "]" + vipData.baseDes + "\n"+vipData.extensionDes+"[-]";
        
        _lab_itemInfo.text = txt;
        int value = VIP.GetInstance().VipExp;
        // The result is not used here.
        int needUpLvGold = GetNeedUPLvGold(level) - value;
        needUpLvGold = needUpLvGold > 0 ? needUpLvGold : 0;
        // The pager is moved to the level only after data was found, so it never shows a level
        // without perks.
        _pageArrow.SetCurValue(level);

        // Scrolls the perks text back to the top for the new page.
        _txtScrollView.ResetPosition();
    }

    protected void OnVipDataUpdate(GameUserVipData vipData)
    {
        // A VIP data change redraws the progress area only. The browsed page is left as is.
        InitView();
    }

    private void MoneyValueChangeHandle(MoneyType type, int value)
    {
        switch (type)
        {
            // Other money types are ignored.
            case MoneyType.Gold:
                InitView();
                break;
        }
    }

    /// <summary>
    /// The page index changes even when UpdateItemData finds no data for the new level.
    /// </summary>
    private void OnLeftArrow()
    {
        // On page 1 this stays at 1, so pressing left redraws the same page.
        this._vipLevel_CurPageItem = GetFrontLevl(_vipLevel_CurPageItem);

        UpdateItemData(this._vipLevel_CurPageItem);
    }

    private void OnRightArrow()
    {
        // For example, at MaxLevel this moves the index to MaxLevel + 1. If Find has no data for
        // that level the display stays put, and a later left press returns the index to MaxLevel.
        this._vipLevel_CurPageItem = GetNextLevel(_vipLevel_CurPageItem);
        
        UpdateItemData(this._vipLevel_CurPageItem);
    }

    private void OnChongZhi()
    {
        SteinPlayerCommon.OnShowRechargeUI(300000);
    }
}
