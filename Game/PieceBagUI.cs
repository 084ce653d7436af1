/*
 * Shows the player's fragment bag. Three containers hold all fragments, equipment fragments and
 * scroll fragments, each list sorted with GoodsItemCompare. A detail panel under the "offerset"
 * child is filled in when a cell is clicked. OnAutoWidgetAssebled delivers widgets one at a time
 * and stores each by name, so a field stays null until its named widget has been assembled. OnOpen
 * hides the detail panel and switches to the all-fragments view. The item manager's count-change
 * event keeps the panel and lists current for the selected fragment, and sell and compose open
 * other RoleBag screens with that selection.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 碎片背包界面
/// </summary>
public class PieceBagUI : AStein2DUIBase
{
    /// <summary>
    /// Cells of every fragment; the equip and scroll containers hold the equipment-type and
    /// scroll-type subsets.
    /// </summary>
    private SUIFactoryContainer _totalContainer;
    private SUIFactoryContainer _equipContainer;
    private SUIFactoryContainer _scrollContainer;

    private UILabel itemDes;
    private UILabel itemName;
    private UILabel itemCount;
    private UILabel itemProp;
    private UILabel itemPrice;
    private UILabel itemLevel, itemLevelDes;
    private UIIcon itemIcon;
    private UISprite itemFrame;
    private UIScrollView scrollView;
    /// <summary>
    /// Cell last clicked in any container; the count handler, OnSell and OnCompose all read it.
    /// </summary>
    private GoodSItem _goodsItem;

    private UIButton btnAll;
    private UIToggle btnAllToggle;

    /// <summary>
    /// Scratch lists refilled from the item manager on each refresh; each container keeps its own
    /// array made by ToArray.
    /// </summary>
    private List<ItemCell> _totalList = new List<ItemCell>();
    private List<ItemCell> _equipList = new List<ItemCell>();
    private List<ItemCell> _scrollList = new List<ItemCell>();

    #region Override

    /// <summary>
    /// Null when _module is not a RoleBagModule, because of the as cast.
    /// </summary>
    private RoleBagModule Module
    {
        get { return _module as RoleBagModule; }
    }

    /// <summary>
    /// Puts the screen on the second popup layer and pushes it on the UI stack, with a thickness of
    /// 10.
    /// </summary>
    public override SteinUILayer ownerLayer
    {
        get { return SteinUILayer.SecondPopup; }
    }

    public override bool UseUIStack
    {
        get { return true; }
    }

    public override float Thickness
    {
        get { return 10.0f; }
    }


    protected override void ManualAssembleUI()
    {
    }

    protected override void InitUI()
    {
    }

    /// <summary>
    /// Called by the item manager whenever an item count changes. It only acts for the fragment
    /// selected into _goodsItem; nothing is shown before that.
    /// </summary>
    private void HandleOnItemNumChange(int itemId, int num)
    {
        // The goods id of the last clicked cell decides relevance; count changes for any other
        // item are ignored.
        if (_goodsItem != null && itemId == _goodsItem.itemInfo.Data.goodsId)
        {
            // A nonzero count just updates the label. Zero means the selected fragment is gone, so
            // the panel is hidden and all three lists are rebuilt without its cell.
            if (num != 0)
                itemCount.text = num.ToString();
            else
            {
                GameObject content = GetGameObjectInChildren("offerset", null);
                NGUITools.SetActive(content, false);
                SetEquipData();
                SetTotalData();
                SetScrollData();
            }
        }
    }

    /// <summary>
    /// The base class runs first. The widget's name then picks which field it fills; any name not
    /// listed is ignored.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Container:
                SUIContainerWidget containerWidget = (SUIContainerWidget) widget;
                switch (containerWidget.container.name)
                {
                    case "total_container":
                        _totalContainer = containerWidget.container;
                        // All three containers use the "piece_item" prefab with a GoodSItem
                        // component ensured on it, and send clicks to HandleOnItemEvent.
                        _totalContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<GoodSItem>(LoadGameObject("piece_item")));
                        _totalContainer.OnItemEvent += HandleOnItemEvent;
                        // Found once from the total container's parents. Every tab switch then
                        // resets this same view through RoleBagCommon.UpdateScrollView.
                        if (scrollView == null)
                        {
                            scrollView = NGUITools.FindInParents<UIScrollView>(_totalContainer.gameObject);
                        }
                        // Subscribes the count handler so the detail panel follows changes to the
                        // selected fragment.
                        GameRolePlayer.GetInstance().itemManager.OnItemNumChange += HandleOnItemNumChange;
                        break;
                    case "scroll_container":
                        _scrollContainer = containerWidget.container;
                        _scrollContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<GoodSItem>(LoadGameObject("piece_item")));
                        _scrollContainer.OnItemEvent += HandleOnItemEvent;
                        GameRolePlayer.GetInstance().itemManager.OnItemNumChange += HandleOnItemNumChange;
                        break;
                    case "equip_container":
                        _equipContainer = containerWidget.container;
                        _equipContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<GoodSItem>(LoadGameObject("piece_item")));
                        _equipContainer.OnItemEvent += HandleOnItemEvent;
                        GameRolePlayer.GetInstance().itemManager.OnItemNumChange += HandleOnItemNumChange;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget labelWidget = (SUILableWidget) widget;
                switch (labelWidget.lable.name)
                {
                    case "item_name":
                        itemName = labelWidget.lable;
                        break;
                    case "item_count":
                        itemCount = labelWidget.lable;
                        break;
                    case "item_property":
                        itemProp = labelWidget.lable;
                        break;
                    case "item_price":
                        itemPrice = labelWidget.lable;
                        break;
                    case "item_level":
                        itemLevel = labelWidget.lable;
                        break;
                    case "item_desc":
                        itemDes = labelWidget.lable;
                        break;
                    case "item_level_lable":
                        itemLevelDes = labelWidget.lable;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget spriteWidget = (SUISpriteWidget) widget;
                switch (spriteWidget.sprite.name)
                {
                    case "item_icon":
                        // The icon is the UIIcon component on the sprite's object, while the frame
                        // is kept as the sprite itself so quality updates can rename it.
                        itemIcon = spriteWidget.sprite.GetComponent<UIIcon>();
                        break;
                    case "item_frame":
                        itemFrame = spriteWidget.sprite;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Button:
                SUIButtonWidget btn = (SUIButtonWidget) widget;
                switch (btn.button.name)
                {
                    case "piece_all":
                        btnAll = btn.button;
                        // OnOpen sets this toggle to mark the all-fragments tab as selected.
                        btnAllToggle = btnAll.GetComponent<UIToggle>();
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// 处理物品点击
    /// </summary>
    /// <param name="eventOp"></param>
    /// <param name="item"></param>
    private void HandleOnItemEvent(int eventOp, ASUIItemBase item)
    {
        GoodSItem goodSItem = item as GoodSItem;
        OutfitData outfitData = goodSItem.itemInfo.Data as OutfitData;
        // The clicked cell becomes the current selection before the event code is checked.
        _goodsItem = goodSItem;
        // Only event op 0 fills the detail panel.
        if (goodSItem != null && item != null && eventOp == 0)
        {
            GameObject content = GetGameObjectInChildren("offerset", null);
            NGUITools.SetActive(content, true);
            // The property label and the description label both show Data.desc.
            itemPrice.text = goodSItem.itemInfo.Data.sellPrice.ToString();
            itemProp.text = goodSItem.itemInfo.Data.desc;
            itemName.text = goodSItem.itemInfo.Data.goodsName;
            itemCount.text = goodSItem.itemInfo.ItemNum.ToString();
            itemDes.text = goodSItem.itemInfo.Data.desc;
            int currLevel = GameRolePlayer.GetInstance().level;
            // The level label always shows the level limit; only the colour changes. With player
            // level 30 and limit 30, both labels turn light (255,244,206). At level 29 they turn
            // red (244,0,0).
            if (currLevel >= goodSItem.itemInfo.Data.levelLimit)
            {
                itemLevel.text = goodSItem.itemInfo.Data.levelLimit.ToString();
                itemLevel.color = ColorUtils.GetColor(255, 244, 206, 255);
                itemLevelDes.color = ColorUtils.GetColor(255, 244, 206, 255);
            }
            else
            {
                itemLevel.text = goodSItem.itemInfo.Data.levelLimit.ToString();
                itemLevelDes.color = ColorUtils.GetColor(244, 0, 0, 255);
                itemLevel.color = ColorUtils.GetColor(244, 0, 0, 255);
            }
            itemIcon.IconID = goodSItem.itemInfo.Data.icon;
            // The frame takes its sprite from the fragment quality map, not the general item map.
            RoleBagCommon.UpdatePieceQuality(itemFrame, goodSItem.itemInfo.Data.quality);
        }
    }

    /// <summary>
    /// Shows and refills the total container, hides the other two, then resets the shared scroll
    /// view to its start.
    /// </summary>
    private void OnShowAll()
    {
        NGUITools.SetActive(_totalContainer.gameObject, true);
        SetTotalData();

        NGUITools.SetActive(_equipContainer.gameObject, false);
        NGUITools.SetActive(_scrollContainer.gameObject, false);
        RoleBagCommon.UpdateScrollView(scrollView);
    }

    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        // Removing before adding stops repeated opens from stacking further copies of the
        // subscription made here.
        GameRolePlayer.GetInstance().itemManager.OnItemNumChange -= HandleOnItemNumChange;
        GameRolePlayer.GetInstance().itemManager.OnItemNumChange += HandleOnItemNumChange;
        // The detail panel starts hidden until a cell is clicked.
        GameObject content = GetGameObjectInChildren("offerset", null);
        NGUITools.SetActive(content, false);

        // The all tab is marked selected before its contents are filled.
        btnAllToggle.value = true;
        OnShowAll();
    }

    /// <summary>
    /// Same pattern as OnShowAll, with the equipment container as the visible one.
    /// </summary>
    private void OnShowEquip()
    {
        NGUITools.SetActive(_equipContainer.gameObject, true);
        SetEquipData();

        NGUITools.SetActive(_totalContainer.gameObject, false);
        NGUITools.SetActive(_scrollContainer.gameObject, false);
        RoleBagCommon.UpdateScrollView(scrollView);
    }

    /// <summary>
    /// Same pattern as OnShowAll, with the scroll container as the visible one.
    /// </summary>
    private void OnShowPiece()
    {
        NGUITools.SetActive(_scrollContainer.gameObject, true);
        SetScrollData();

        NGUITools.SetActive(_equipContainer.gameObject, false);
        NGUITools.SetActive(_totalContainer.gameObject, false);
        RoleBagCommon.UpdateScrollView(scrollView);
    }

    /// <summary>
    /// Fetches all fragments, sorts them and passes the container an array. Clearing the list
    /// afterwards leaves the shown cells intact, because ToArray made a separate array.
    /// </summary>
    public void SetTotalData()
    {
        _totalList = GameRolePlayer.GetInstance().itemManager.GetAllFragment();
        _totalList.Sort(new GoodsItemCompare());
        _totalContainer.SetContents(_totalList.ToArray());
        _totalList.Clear();
    }

    /// <summary>
    /// Same steps as SetTotalData for equipment-type fragments, without the final clear;
    /// RoleBagModule also calls it to refresh the open screen.
    /// </summary>
    public void SetEquipData()
    {
        _equipList = GameRolePlayer.GetInstance().itemManager.GetFragmentByFragmentType(FragmentData.FragmentType.Equipment);
        _equipList.Sort(new GoodsItemCompare());
        _equipContainer.SetContents(_equipList.ToArray());
    }

    /// <summary>
    /// Same steps for scroll-type fragments.
    /// </summary>
    public void SetScrollData()
    {
        _scrollList = GameRolePlayer.GetInstance().itemManager.GetFragmentByFragmentType(FragmentData.FragmentType.Scroll);
        _scrollList.Sort(new GoodsItemCompare());
        _scrollContainer.SetContents(_scrollList.ToArray());
    }

    /// <summary>
    /// Asks the RoleBag module to open the sell screen with the selected cell as its parameter.
    /// </summary>
    private void OnSell()
    {
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.RoleBag, (int) RoleBagModule.RoleBagAll.sell_goods_item, _goodsItem));
    }

    /// <summary>
    /// Opens the compose screen the same way, with the selected cell as its parameter.
    /// </summary>
    private void OnCompose()
    {
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.RoleBag, (int) RoleBagModule.RoleBagAll.item_compose_ui, _goodsItem));
    }

    #endregion
}
