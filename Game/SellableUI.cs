/*
 * Shows a confirmation popup for selling bag items. OnOpen takes a list of item cells, fills the
 * container with them and shows their total coin value. It also builds a goodsId-to-count table,
 * which the confirm button hands to the item manager. OnAutoWidgetAssebled captures the container
 * and coin label, and it must run before OnOpen because OnOpen uses both without null checks.
 * OnClose empties the table, so each opening starts from zero.
 */
using UnityEngine;
using System.Collections.Generic;
using static DynamicUIData;

public class SellableUI : AStein2DUIBase
{
    SUIFactoryContainer sellableContainer;
    UILabel sellCoinCount;
    UIScrollView scrollView;
    /// <summary>
    /// Maps goodsId to the total quantity for the pending sale. OnOpen fills it, OnBtnConfirm
    /// passes it to SellItems, and OnClose clears it.
    /// </summary>
    Dictionary<int, int> _sellable = new Dictionary<int, int>();

    public override SteinUILayer ownerLayer
    {
        get
        {
            return SteinUILayer.ThirdPopup;
        }
    }

    public override float Thickness
    {
        get
        {
            return 10;
        }
    }

    protected override void InitUI()
    {


    }


    protected override void ManualAssembleUI()
    {

    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Container:
                SUIContainerWidget cont = widget as SUIContainerWidget;
                sellableContainer = cont.container;
                // The row prefab is loaded by name and given a SellableItem component, so
                // SellableItem draws each entry later passed to SetContents.
                sellableContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<SellableItem>(LoadGameObject("sellablegoods_Item")));
                // The scroll view is looked up only once, among the container's parents. OnOpen
                // resets its position on every opening.
                if (scrollView == null)
                    scrollView = NGUITools.FindInParents<UIScrollView>(sellableContainer.gameObject);
                break;
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget lw = widget as SUILableWidget;
                sellCoinCount = lw.lable;
                break;
                
        }


    }

    public override void OnOpen(object param)
    {
        base.OnOpen(param);

        RoleBagCommon.UpdateScrollView(scrollView);
        scrollView.transform.localPosition = new Vector3(0, 6, 0);

        List<ItemCell> _goodsList = param as List<ItemCell>;
        sellableContainer.SetContents(_goodsList.ToArray(),-1);

        // The total is the sum of sellPrice × ItemNum over all cells. For example, cells (price
        // 10, count 3) and (price 5, count 2) give 30 + 10 = 40.
        int sellCoinCountValue = 0;
        foreach (ItemCell cell in _goodsList)
        {
            sellCoinCountValue += cell.Data.sellPrice * cell.ItemNum;
            // If two cells share a goodsId, their counts are added together for the sale,
            // matching the displayed total.
            if (!_sellable.ContainsKey(cell.Data.goodsId))
            {
                _sellable.Add(cell.Data.goodsId, cell.ItemNum);
            }
            else
            {
                _sellable[cell.Data.goodsId] += cell.ItemNum;
            }
        }
        sellCoinCount.text = sellCoinCountValue.ToString();
    }

    void OnBtnConfirm()
    {
        
        // The whole goodsId table goes out in a single call before the popup closes.
        GameRolePlayer.GetInstance().itemManager.SellItems(_sellable);
        //关闭当前界面
        Close(null);
    }

    void OnBtnMask()
    {
        Close(null);
    }

    /// <summary>
    /// Clearing here matters because OnOpen adds counts onto keys already present. Without the clear,
    /// stale counts would carry into the next opening.
    /// </summary>
    public override void OnClose(object param)
    {
        base.OnClose(param);
        _sellable.Clear();

    }
}
