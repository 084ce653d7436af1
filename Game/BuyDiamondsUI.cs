/*
 * Shows the player's VIP level, the experience needed for the next level and the list of recharge
 * products, and starts an SDK purchase when a product item raises an event. OnAutoWidgetAssebled
 * binds the widgets by name, and RefreshData depends on that because it writes to those fields
 * directly. OnOpen refreshes the view and subscribes to SDK purchase results, VIP data updates and
 * money changes; OnClose removes the same handlers. RefreshData reruns on a VIP update, on a gold
 * change, or through RefreshBoughtInfo, which VIPModule calls after a purchase result arrives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BuyDiamondsUI:AStein2DUIBase
{
    private SUIFactoryContainer _activityContainer;
    private UILabel curVipLevel;
    private UILabel vipExpProgress;
    private UILabel nextVipLevel;
    private UILabel reChargeDiamond;
    private UILabel maxVipData;
    private UILabel hideLabel;
    private UILabel _lab_recharge_info;
    private UIProgressBar _processBar;
 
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
    }

    protected override void InitUI()
    {

    }

    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        InitialCurData();
        // These subscriptions, together with the SDK ones in InitialCurData, are added once per
        // open and removed in OnClose.
        VIP.GetInstance().OnVipDataUpdate += OnVipDataUpdate;
        GameRolePlayer.GetInstance().AddMoneyChangeEvent(MoneyValueChangeHandle);
    }

    public override void OnClose(object param)
    {
        base.OnClose(param);
        SDKConnecterRoot.Connecter.OnSDKBuyProductSuccess -= HandleOnSDKBuyProductSuccess;
        SDKConnecterRoot.Connecter.OnSDKBuyProductError -= HandleOnSDKBuyProductError;
        VIP.GetInstance().OnVipDataUpdate -= OnVipDataUpdate;
        GameRolePlayer.GetInstance().RemoveMoneyChangeEvent(MoneyValueChangeHandle);
    }
    #endregion

    private void InitialCurData()
    {
        RefreshData();
        SDKConnecterRoot.Connecter.OnSDKBuyProductSuccess += HandleOnSDKBuyProductSuccess;
        SDKConnecterRoot.Connecter.OnSDKBuyProductError += HandleOnSDKBuyProductError;
    }

    /// <summary>
    /// The SDK's error text is shown to the player as it arrives.
    /// </summary>
    private void HandleOnSDKBuyProductError(string errorMsg)
    {
        AlertHelper.ShowAlert(errorMsg);
    }

    private void HandleOnSDKBuyProductSuccess()
    {
        
    }

    /// <summary>
    /// Text for the right side of the exp readout: "MAX" once VIP is full, otherwise the next
    /// level's MaxExp.
    /// </summary>
    private string GetMaxExp(sbyte curLevel)
    {
        if (VIP.GetInstance().IsFull) return "MAX";

        return GetNeedUPLvGold(curLevel).ToString();
    }

    /// <summary>
    /// In the default unchecked context, level 127 wraps to -128.
    /// </summary>
    private sbyte GetNextVipLevel(sbyte level)
    {
        return (sbyte) (level+1);
    }

    /// <summary>
    /// The exp threshold is the next level's MaxExp: current level 3 looks up level 4, and a level
    /// with no data gives 0.
    /// </summary>
    public int GetNeedUPLvGold(sbyte curLevel)
    {
        sbyte level = GetNextVipLevel(curLevel) ;
        GameUserVipData gameUserVipData = VIP.GetInstance().Find(level);
        if (gameUserVipData != null)
        {
            return gameUserVipData.MaxExp;
        }
        return 0;
    }

    /// <summary>
    /// Binds labels by their GameObject name and ignores unknown names. The container gets
    /// RechargeGoodsItem as its item prefab, and its item events start a purchase.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget labelWidget = widget as SUILableWidget;
                switch (labelWidget.lable.name)
                {
                    case "label_vip_lefthead_30":
                        curVipLevel = labelWidget.lable;
                        break;
                    case "vipexpbar_thumb_progress":
                        vipExpProgress = labelWidget.lable;
                        break;
                    case "label_zaichongzhi_value_20":
                        nextVipLevel = labelWidget.lable;
                        break;
                    case "label_vip_righthead_30":
                        reChargeDiamond = labelWidget.lable;
                        break;
                    case "recharge_label":
                        _lab_recharge_info = labelWidget.lable;
                        break;
                }
                break;

            case DynamicUIControlData.WidgetType.Container:
                SUIContainerWidget cont = widget as SUIContainerWidget;
                _activityContainer = cont.container;
                SetPrefab<RechargeGoodsItem>(_activityContainer, "activity_item", Module);
                _activityContainer.OnItemEvent += HandleOnItemEvent;
                break;
            case DynamicUIControlData.WidgetType.ProgressBar:
                SUIProgressBarWidget processWidget = widget as SUIProgressBarWidget;
                _processBar = processWidget.progressbar;
                break;
        }
    }

    /// <summary>
    /// Every item event, whatever its eventOp, buys one unit of the item's productID. It passes the
    /// server id and role id as strings, plus the productGoogleValue the SDK needs for charging.
    /// </summary>
    private void HandleOnItemEvent(int eventOp, ASUIItemBase item)
    {
        var rechrageGoodsItem = item as RechargeGoodsItem;
        UserData userData = GateKeeper.GetInstance().CurUserData;
        SDKConnecterRoot.Connecter.CallSDKBuyProduct(rechrageGoodsItem.reChargeData.productID, 1, userData.serverId.ToString(), GameRolePlayer.GetInstance().roleId.ToString(), "extend", rechrageGoodsItem.reChargeData.productGoogleValue);
    }

    private void OnShowVIP()
    {
        SteinPlayerCommon.OnShowVIP(300000);
    }

    public void RefreshBoughtInfo()
    {
        RefreshData();
    }

    private void RefreshData()
    {
        // These two groups are toggled below so that only one of the not-full and max-level
        // layouts is visible.
        GameObject notFull = GetGameObjectInChildren("not_full_exp");
        GameObject full = GetGameObjectInChildren("levelhavemax");

        
        sbyte curVipLev = VIP.GetInstance().Level;
        curVipLevel.text = curVipLev.ToString();
        int value = VIP.GetInstance().VipExp;
        if (VIP.GetInstance().IsFull)
        {
            notFull.gameObject.SetActive(false);
            full.gameObject.SetActive(true);
        }
        else
        {
            // Remaining exp is clamped at zero: a threshold of 500 with exp 320 gives 180, and exp
            // 520 gives 0.
            int needUpLvGold = GetNeedUPLvGold(curVipLev) - value;
            needUpLvGold = needUpLvGold > 0 ? needUpLvGold : 0;
            // Going by the code, the reChargeDiamond label shows the next level and the
            // nextVipLevel label shows the remaining amount.
            reChargeDiamond.text = GetNextVipLevel(curVipLev).ToString();
            nextVipLevel.text = needUpLvGold.ToString();
            notFull.gameObject.SetActive(true);
            full.gameObject.SetActive(false);
            // Language string 45000 is formatted with {0} as the remaining amount and {1} as the
            // next level.
            _lab_recharge_info.text = string.Format(ManualLangCommon.GetString(45000), needUpLvGold, GetNextVipLevel(curVipLev));
        }
        vipExpProgress.text = value.ToString() + "/" + GetMaxExp(curVipLev);
        // The fill ratio is exp divided by threshold, e.g. 320/500 = 0.64; with a zero threshold
        // and positive exp the quotient is infinite and Clamp01 gives 1.
        _processBar.value = Mathf.Clamp01((float)value / (float)GetNeedUPLvGold(curVipLev));

        GameUserVipData currVipData = VIP.GetInstance().CurVipData;
        // A sorted copy, largest diamondCount first, replaces the container's contents on every
        // refresh.
        List<RechargeData> rechargeList = RechargeDiamondManager.GetInstance().RechargeList;
        rechargeList.Sort(new BoughtInfoCompare());
        _activityContainer.SetContents(rechargeList.ToArray());
    }

    protected void OnVipDataUpdate(GameUserVipData vipData)
    {
        RefreshData();
    }

    private void MoneyValueChangeHandle(MoneyType type, int value)
    {
        // Only gold changes refresh the view; other money types are ignored.
        switch (type)
        {
            case MoneyType.Gold:
                RefreshData();
                break;
        }
        
    }

}
