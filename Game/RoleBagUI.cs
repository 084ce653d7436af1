/*
 * Shows the player's bag as tabbed grids of goods beside a detail panel for the selected item.
 * OnAutoWidgetAssebled binds each named container, label, sprite and the all-tab button as the
 * dynamic UI assembles them. It also hooks the category containers' item events and the item
 * manager's count-change event. OnOpen hides the panel and selects the all tab. Each OnShow method
 * activates one category container, refills it from the item manager and refreshes the scroll
 * view. A clicked cell is stored in _goodsItem and fills the panel; OnSell and OnShowDetail hand
 * it to other UIs, and HandleOnItemNumChange keeps panel and lists in step with count changes.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class RoleBagUI : AStein2DUIBase
{
    /// <summary>
    /// Category containers are bound by object name in OnAutoWidgetAssebled and refilled by the
    /// matching Set*Data method. Each OnShow method activates one of them and deactivates the other
    /// four bound ones.
    /// </summary>
    private SUIFactoryContainer _totalContainer;            // 全部物品容器
    private SUIFactoryContainer _equipContainer;            // 装备物品容器
    private SUIFactoryContainer _scrollContainer;           // 卷轴物品容器
    private SUIFactoryContainer _soulStoneContainer;        // 魂石
    private SUIFactoryContainer _consumabelsContainer;      // 消耗品
    private SUIFactoryContainer _propertyContainer;         // 材料容器

    /// <summary>
    /// Detail panel labels, bound by object name. HandleOnItemEvent fills them for the clicked
    /// cell, and HandleOnItemNumChange rewrites itemCount.
    /// </summary>
    private UILabel itemDes;                                // 物品详情  
    private UILabel itemName;                               // 物品名字
    private UILabel itemCount;                              // 物品数量
    private UILabel itemLevel;                              // 物品等级
    private UILabel itemLevelDes;                           // 物品等级说明
    private UILabel itemProp;                               // 物品属性
    private UILabel itemPrice;                              // 物品价格
    private UILabel buttonLabel;                            // 底部按钮标签

    private UIIcon itemIcon;                                // 物品图标
    private UISprite itemFrame;                             // 物品边框

    /// <summary>
    /// scrollView wraps the category grids and is re-measured after every tab switch.
    /// propScrollView wraps the property label and is re-measured whenever that text changes.
    /// </summary>
    private UIScrollView scrollView;                        // itembg滚动
    private UIScrollView propScrollView;                    // itemPropbg滚动

    private UIButton btnTotal;                              // 全部按钮

    /// <summary>
    /// Background collider taken from the "box_bg" child; its UIWidget, bgWidget, is the part
    /// Dolayout resizes.
    /// </summary>
    private BoxCollider bgBox;

    private UIWidget bgWidget;                              //背景，随背包格子数量增加而改变

    private UIToggle _totalToggle;                          //全部页签

    /// <summary>
    /// Working lists for the Set*Data methods. Each method replaces its list with the item
    /// manager's result, sorts it, copies it into the container and clears it, so between calls the
    /// lists it uses are empty.
    /// </summary>
    private List<ItemCell> _totalList = new List<ItemCell>();           // 全部列表
    private List<ItemCell> _equipList = new List<ItemCell>();           // 装备列表
    private List<ItemCell> _scrollList = new List<ItemCell>();          // 卷轴列表
    private List<ItemCell> _soulStoneList = new List<ItemCell>();       // 魂石列表
    private List<ItemCell> _consumabelsList = new List<ItemCell>();     // 消耗品列表
    private List<ItemCell> _propertyList = new List<ItemCell>();        // 材料列表       

    /// <summary>
    /// Currently selected cell, set on every item event from any container and null until the first
    /// one arrives. HandleOnItemNumChange, OnSell and OnShowDetail all read it.
    /// </summary>
    private GoodSItem _goodsItem;

    /// <summary>
    /// The owning module seen as RoleBagModule; the as-cast yields null if _module is of another
    /// type.
    /// </summary>
    private RoleBagModule Module
    {
        get
        {
            return _module as RoleBagModule;
        }
    }

    /// <summary>
    /// Opened on the SecondPopup layer, while the SellGoodsUI that OnSell opens uses ThirdPopup.
    /// </summary>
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

    public override float Thickness
    {
        get
        {
            return 10.0F;
        }
    }

    /// <summary>
    /// Needs a child named "box_bg" carrying a BoxCollider. If that object has no UIWidget,
    /// bgWidget stays null and Dolayout skips the resize.
    /// </summary>
    protected override void ManualAssembleUI()
    {
        // 获取背景box组件
        bgBox = GetGameObjectInChildren("box_bg").GetComponent<BoxCollider>();
        bgWidget = bgBox.gameObject.GetComponent<UIWidget>();
    }

    protected override void InitUI()
    {
    }

    /// <summary>
    /// Called once per widget during dynamic assembly, routing first by widget type and then by
    /// GameObject name. Names not listed are ignored, so renaming an object in the layout leaves
    /// its field null.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Container:
                {
                    SUIContainerWidget widgetContainer = widget as SUIContainerWidget;
                    switch (widgetContainer.container.name)
                    {
                        case "total_container":
                            {
                                _totalContainer = widgetContainer.container;
                                // Every category container gets the same "goods_item" prefab with
                                // a GoodSItem component ensured on it. Each one forwards cell
                                // events to HandleOnItemEvent and subscribes HandleOnItemNumChange
                                // to the item manager's count event.
                                _totalContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<GoodSItem>(LoadGameObject("goods_item")));
                                _totalContainer.OnItemEvent += HandleOnItemEvent;
                                GameRolePlayer.GetInstance().itemManager.OnItemNumChange += HandleOnItemNumChange;
                            }
                            break;
                        case "soulstone_container":
                            {
                                _soulStoneContainer = widgetContainer.container;
                                _soulStoneContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<GoodSItem>(LoadGameObject("goods_item")));
                                _soulStoneContainer.OnItemEvent += HandleOnItemEvent;
                                GameRolePlayer.GetInstance().itemManager.OnItemNumChange += HandleOnItemNumChange;
                            }
                            break;
                        case "scroll_container":
                            {
                                _scrollContainer = widgetContainer.container;
                                _scrollContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<GoodSItem>(LoadGameObject("goods_item")));
                                _scrollContainer.OnItemEvent += HandleOnItemEvent;
                                GameRolePlayer.GetInstance().itemManager.OnItemNumChange += HandleOnItemNumChange;
                            }
                            break;
                        case "equip_container":
                            {
                                _equipContainer = widgetContainer.container;
                                _equipContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<GoodSItem>(LoadGameObject("goods_item")));
                                _equipContainer.OnItemEvent += HandleOnItemEvent;
                                GameRolePlayer.GetInstance().itemManager.OnItemNumChange += HandleOnItemNumChange;
                            }
                            break;
                        case "consumabels_container":
                            {
                                _consumabelsContainer = widgetContainer.container;
                                _consumabelsContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<GoodSItem>(LoadGameObject("goods_item")));
                                _consumabelsContainer.OnItemEvent += HandleOnItemEvent;
                                GameRolePlayer.GetInstance().itemManager.OnItemNumChange += HandleOnItemNumChange;
                            }
                            break;
                    }
                    // The grid scroll view is searched for among the total container's parents the
                    // first time any container is assembled, then cached.
                    if (scrollView == null)
                    {
                        scrollView = NGUITools.FindInParents<UIScrollView>(_totalContainer.gameObject);
                    }
                }
                break;
            case DynamicUIControlData.WidgetType.Lable:
                {
                    SUILableWidget widgetLable = widget as SUILableWidget;
                    switch (widgetLable.lable.name)
                    {
                        case "item_desc":
                            itemDes = widgetLable.lable;
                            break;
                        case "item_name":
                            itemName = widgetLable.lable;
                            break;
                        case "item_count":
                            itemCount = widgetLable.lable;
                            break;
                        case "item_level":
                            itemLevel = widgetLable.lable;
                            break;
                        case "item_property":
                            itemProp = widgetLable.lable;
                            // The property label's parent scroll view is cached so
                            // HandleOnItemEvent can re-measure it after replacing the text.
                            if (propScrollView == null)
                            {
                                propScrollView = NGUITools.FindInParents<UIScrollView>(itemProp.gameObject);
                            }
                            break;
                        case "item_price":
                            itemPrice = widgetLable.lable;
                            break;
                        case "buttonlabel":
                            buttonLabel = widgetLable.lable;
                            break;
                        case "item_level_lable":
                            itemLevelDes = widgetLable.lable;
                            break;
                    }
                }
                break;
            case DynamicUIControlData.WidgetType.Sprite:
                {
                    SUISpriteWidget widgetSprite = widget as SUISpriteWidget;
                    switch (widgetSprite.sprite.name)
                    {
                        case "item_frame":
                            itemFrame = widgetSprite.sprite;
                            break;
                        case "item_icon":
                            // The icon is driven through a UIIcon component on the sprite's
                            // object, not through the sprite itself.
                            itemIcon = widgetSprite.sprite.GetComponent<UIIcon>();
                            break;
                    }
                }
                break;
            case DynamicUIControlData.WidgetType.Button:
                {
                    SUIButtonWidget widgetButton = widget as SUIButtonWidget;
                    switch (widgetButton.button.name)
                    {
                        case "bag_all":
                            {
                                btnTotal = widgetButton.button;
                                // The all-tab button's UIToggle is kept so OnOpen can force the
                                // all tab to be checked.
                                _totalToggle = btnTotal.gameObject.GetComponent<UIToggle>();
                            }
                            break;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Only reacts to the selected item. A nonzero count updates the label in place; zero
    /// means the stack is gone, so the detail panel is hidden and every category list is rebuilt.
    /// </summary>
    private void HandleOnItemNumChange(int itemId, int num)
    {
        // Matched by goods id, so a change for any other item is ignored. Any change before a cell
        // has been clicked is ignored as well.
        if (_goodsItem != null && itemId == _goodsItem.itemInfo.Data.goodsId)
        {
            if (num != 0)
            {
                itemCount.text = num.ToString();
            }
            else
            {
                // "offerset" is the detail panel root; OnOpen also hides it, and a click shows it.
                GameObject go = GetGameObjectInChildren("offerset");
                NGUITools.SetActive(go, false);

                // Each list is fetched and sorted again, so the item that ran out drops out of
                // whichever tab is showing.
                SetEquipData();
                SetTotalData();
                SetScrollView();
                SetSoulStoneData();
                SetConsumabelData();
            }
        }
    }

    /// <summary>
    /// Reset on every open: the detail panel starts hidden, the all tab is checked, and the total
    /// container is refilled and shown. Needs _totalToggle, which is set only when the "bag_all"
    /// button was assembled.
    /// </summary>
    public override void OnOpen(object param)
    {
        base.OnOpen(param);

        GameObject go = GetGameObjectInChildren("offerset");
        NGUITools.SetActive(go, false);
        _totalToggle.value = true;      //默认打开 total 页签
        OnShowAll();
    }

    /// <summary>
    /// Runs for every cell event from any container. The cell becomes the selection whatever
    /// eventOp is, but the panel is filled only for clickItem.
    /// </summary>
    private void HandleOnItemEvent(int eventOp, ASUIItemBase item)
    {
        // Collects one line per nonzero outfit stat for the property label.
        StringBuilder sb = new StringBuilder(string.Empty);
        GoodSItem goodsItem = item as GoodSItem;
        // Null for items whose data is not OutfitData; it is read only in the Outfit branch.
        OutfitData equIpData = goodsItem.itemInfo.Data as OutfitData;
        _goodsItem = goodsItem;
        if ((goodsItem != null) && (item != null))
        {
            if (eventOp == (int)GoodSItem.GoodsItemClick.clickItem)
            {
                // 弹出提示框
                GameObject go = GetGameObjectInChildren("offerset");
                NGUITools.SetActive(go, true);

                // 更新该物品的描述 tip
                itemPrice.text = goodsItem.itemInfo.Data.sellPrice.ToString();

                // A description of "0" is treated as no description and clears the label.
                if (goodsItem.itemInfo.Data.desc == "0")
                {
                    itemDes.text = string.Empty;
                }
                else
                {
                    itemDes.text = goodsItem.itemInfo.Data.desc;
                }

                // The item type decides how the property label and bottom button text are filled.
                // Outfits list their stats; every other type shows desc.
                switch (goodsItem.itemInfo.Data.type)
                {
                    case (byte)(SteinItemType.Outfit):
                        {
                            // Each nonzero stat adds a line of its localized name, "+" and the
                            // value, in this fixed order. For example, basicPower 12 gives the
                            // string for id 20000 followed by "+12". Zero stats add nothing, so an
                            // outfit with no stats gets an empty property label.
                            if (equIpData.basicPower != 0)
                            {
                                sb.AppendLine(ManualLangCommon.GetString(20000) + "+" + equIpData.basicPower);
                            }
                            if (equIpData.basicAgility != 0)
                            {
                                sb.AppendLine(ManualLangCommon.GetString(20001) + "+" + equIpData.basicAgility);
                            }
                            if (equIpData.basicBrains != 0)
                            {
                                sb.AppendLine(ManualLangCommon.GetString(20002) + "+" + equIpData.basicBrains);
                            }
                            if (equIpData.mpRecover != 0)
                            {
                                sb.AppendLine(ManualLangCommon.GetString(20009) + "+" + equIpData.mpRecover);
                            }
                            if (equIpData.hpRecover != 0)
                            {
                                sb.AppendLine(ManualLangCommon.GetString(20008) + "+" + equIpData.hpRecover);
                            }
                            if (equIpData.maxHp != 0)
                            {
                                sb.AppendLine(ManualLangCommon.GetString(20003) + "+" + equIpData.maxHp);
                            }
                            if (equIpData.physicalAtk != 0)
                            {
                                sb.AppendLine(ManualLangCommon.GetString(20004) + "+" + equIpData.physicalAtk);
                            }
                            if (equIpData.magicAtt != 0)
                            {
                                sb.AppendLine(ManualLangCommon.GetString(20005) + "+" + equIpData.magicAtt);
                            }
                            if (equIpData.physicialDef != 0)
                            {
                                sb.AppendLine(ManualLangCommon.GetString(20006) + "+" + equIpData.physicialDef);
                            }
                            if (equIpData.magicDef != 0)
                            {
                                sb.AppendLine(ManualLangCommon.GetString(20007) + "+" + equIpData.magicDef);
                            }
                            if (equIpData.evade != 0)
                            {
                                sb.AppendLine(ManualLangCommon.GetString(20010) + "+" + equIpData.evade);
                            }
                            if (equIpData.physicalCrit != 0)
                            {
                                sb.AppendLine(ManualLangCommon.GetString(20011) + "+" + equIpData.physicalCrit);
                            }
                            if (equIpData.magicCrit != 0)
                            {
                                sb.AppendLine(ManualLangCommon.GetString(20012) + "+" + equIpData.magicCrit);
                            }
                            if (equIpData.vampire != 0)
                            {
                                sb.AppendLine(ManualLangCommon.GetString(20013) + "+" + equIpData.vampire);
                            }
                            if (equIpData.physicalArmor != 0)
                            {
                                sb.AppendLine(ManualLangCommon.GetString(20006) + "+" + equIpData.physicalArmor);
                            }
                            if (equIpData.magicResistance != 0)
                            {
                                sb.AppendLine(ManualLangCommon.GetString(20007) + "+" + equIpData.magicResistance);
                            }
                            if (equIpData.heal != 0)
                            {
                                sb.AppendLine(ManualLangCommon.GetString(20016) + "+" + equIpData.heal);
                            }
                            if (equIpData.mpDecrease != 0)
                            {
                                sb.AppendLine(ManualLangCommon.GetString(20017) + "+" + equIpData.mpDecrease);
                            }
                            if (equIpData.magReduceRate != 0)
                            {
                                sb.AppendLine(ManualLangCommon.GetString(20023) + "+" + equIpData.magReduceRate);
                            }
                            if (equIpData.damageReductionRate != 0)
                            {
                                sb.AppendLine(ManualLangCommon.GetString(20022) + "+" + equIpData.damageReductionRate);
                            }
                            if (equIpData.magReduce != 0)
                            {
                                sb.AppendLine(ManualLangCommon.GetString(20021) + "+" + equIpData.magReduce);
                            }
                            if (equIpData.damageReduction != 0)
                            {
                                sb.AppendLine(ManualLangCommon.GetString(20020) + "+" + equIpData.damageReduction);
                            }
                            itemProp.text = sb.ToString();
                            buttonLabel.text = ManualLangCommon.GetString(30001);
                        }
                        break;
                    case (byte)(SteinItemType.Consumable):
                        {
                            // Assumes consumable items carry ConsumableData so that subType can be
                            // read.
                            ConsumableData comsData = goodsItem.itemInfo.Data as ConsumableData;
                            switch (comsData.subType)
                            {
                                // Recover consumables are the only items whose button text uses id
                                // 30000; every other branch uses 30001.
                                case (byte)(SteinItemSubType.Recover):
                                    {
                                        itemProp.text = goodsItem.itemInfo.Data.desc;
                                        buttonLabel.text = ManualLangCommon.GetString(30000);
                                    }
                                    break;
                                default:
                                    itemProp.text = goodsItem.itemInfo.Data.desc;
                                    buttonLabel.text = ManualLangCommon.GetString(30001);
                                    break;
                            }

                        }
                        break;
                    default:
                        {
                            itemProp.text = goodsItem.itemInfo.Data.desc;
                            buttonLabel.text = ManualLangCommon.GetString(30001);
                        }
                        break;
                }

                //itemProp 更新后重新计算 scrollView
                RoleBagCommon.UpdateScrollView(propScrollView);

                itemName.text = goodsItem.itemInfo.Data.goodsName;

                // The level requirement text is the same either way; only the tint differs. At or
                // above levelLimit both labels get a pale color, below it red; for example, player
                // level 10 against a limit of 12 shows red.
                int getItemlevel = GameRolePlayer.GetInstance().level;
                if (getItemlevel >= goodsItem.itemInfo.Data.levelLimit)
                {
                    itemLevel.text = goodsItem.itemInfo.Data.levelLimit.ToString();
                    itemLevel.color = ColorUtils.GetColor(255, 244, 206, 255);
                    itemLevelDes.color = ColorUtils.GetColor(255, 244, 206, 255);
                }
                else
                {
                    itemLevel.text = goodsItem.itemInfo.Data.levelLimit.ToString();
                    itemLevel.color = ColorUtils.GetColor(244, 0, 0, 255);
                    itemLevelDes.color = ColorUtils.GetColor(244, 0, 0, 255);
                }
                // A zero count hides the count label; a nonzero count shows it again.
                if (goodsItem.itemInfo.ItemNum == 0)
                {
                    NGUITools.SetActive(itemCount.gameObject, false);
                }
                else
                {
                    NGUITools.SetActive(itemCount.gameObject, true);
                    itemCount.text = goodsItem.itemInfo.ItemNum.ToString();
                }
                // The icon id is copied from the clicked cell, and RoleBagCommon.UpdateFrame
                // styles the frame from the cell's item info.
                itemIcon.IconID = goodsItem.itemIcon.IconID;
                RoleBagCommon.UpdateFrame(goodsItem.itemInfo, itemFrame);
            }
        }
    }

    /// <summary>
    /// Opens the sell dialog through the RoleBag module, passing the selected cell as the open
    /// parameter that SellGoodsUI.OnOpen reads. Needs a prior click, since _goodsItem is null until
    /// then.
    /// </summary>
    private void OnSell()
    {
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.RoleBag, (int)AssetFileDepository.UIDynamicAssetID.SellGoodsUI, _goodsItem, null));
    }

    /// <summary>
    /// Picks the info UI by item type. Recover consumables open ConsumabelsItemInfo; other
    /// consumables, outfits and properties open RoleBagItemInfo; scrolls open StudySpellUI. Any
    /// other type, such as soul stones, opens nothing, and each call passes the selected cell.
    /// </summary>
    private void OnShowDetail()
    {
        switch (_goodsItem.itemInfo.Data.type)
        {
            case (int)SteinItemType.Consumable:
                {
                    ConsumableData consData = _goodsItem.itemInfo.Data as ConsumableData;
                    switch (consData.subType)
                    {
                        case (byte)SteinItemSubType.Recover:
                            {
                                SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open,
                                    SteinModuleId.RoleBag, (int)AssetFileDepository.UIDynamicAssetID.ConsumabelsItemInfo, _goodsItem, null));
                            }
                            break;
                        default:
                            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open,
                                SteinModuleId.RoleBag, (int)AssetFileDepository.UIDynamicAssetID.RoleBagItemInfo, _goodsItem, null));
                            break;
                    }
                }
                break;
            case (int)SteinItemType.Outfit:
                {
                    SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open,
                        SteinModuleId.RoleBag, (int)AssetFileDepository.UIDynamicAssetID.RoleBagItemInfo, _goodsItem, null));
                }
                break;
            case (int)SteinItemType.Property:
                {
                    SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open,
                        SteinModuleId.RoleBag, (int)AssetFileDepository.UIDynamicAssetID.RoleBagItemInfo, _goodsItem, null));
                }
                break;
            case (int)SteinItemType.Scroll:
                {
                    SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open,
                        SteinModuleId.RoleBag, (int)AssetFileDepository.UIDynamicAssetID.StudySpellUI,
                        _goodsItem, null));
                }
                break;
        }
    }

    /// <summary>
    /// Sizes the background to the grid: rows are count divided by maxPerLine rounded up, times
    /// cellHeight, plus 1, plus 1 more when bgWidget exists. For 7 cells, 4 per line and 100 high:
    /// ceil(1.75) = 2 rows gives 200, then 201 and 202, so bgWidget.height becomes 202. An empty
    /// container gives height 2.
    /// </summary>
    private void Dolayout(SUIFactoryContainer container)
    {
        // 根据格子数量计算背景大小
        int count = container.Count;
        // The container must carry a UIGrid, since its maxPerLine and cellHeight drive the height.
        UIGrid grid = container.GetComponent<UIGrid>();
        Vector3 pos = container.transform.localPosition;
        float count2 = Mathf.CeilToInt((float)count / grid.maxPerLine) * grid.cellHeight;
        count2++;
        if (bgWidget != null)
        {
            count2++;
            bgWidget.height = (int)count2;
        }
    }

    /// <summary>
    /// Shows the all tab by refilling the total container and hiding the category ones. It does not
    /// call Dolayout, so the background keeps whatever height the last resized tab left.
    /// </summary>
    public void OnShowAll()
    {
        NGUITools.SetActive(_totalContainer.gameObject, true);
        SetTotalData();                                      // 设置全部
        NGUITools.SetActive(_equipContainer.gameObject, false);
        NGUITools.SetActive(_scrollContainer.gameObject, false);
        NGUITools.SetActive(_soulStoneContainer.gameObject, false);
        NGUITools.SetActive(_consumabelsContainer.gameObject, false);

        // Re-measures the grid scroll view after the visible contents change.
        RoleBagCommon.UpdateScrollView(scrollView);
    }

    private void OnShowOutfit()
    {
        // Laid out after SetEquipData refills the container, so the size reflects the current
        // contents.
        NGUITools.SetActive(_equipContainer.gameObject, true);
        SetEquipData();                                     // 设置装备
        Dolayout(_equipContainer);
        NGUITools.SetActive(_totalContainer.gameObject, false);
        NGUITools.SetActive(_scrollContainer.gameObject, false);
        NGUITools.SetActive(_soulStoneContainer.gameObject, false);
        NGUITools.SetActive(_consumabelsContainer.gameObject, false);

        RoleBagCommon.UpdateScrollView(scrollView);
    }

    /// <summary>
    /// Scroll-item tab, following the same order as OnShowOutfit: activate, refill through
    /// SetScrollView, resize the background, hide the other containers, then refresh the scroll
    /// view.
    /// </summary>
    private void OnShowReel()
    {
        NGUITools.SetActive(_scrollContainer.gameObject, true);
        SetScrollView();                                     // 设置卷轴
        Dolayout(_scrollContainer);
        NGUITools.SetActive(_totalContainer.gameObject, false);
        NGUITools.SetActive(_soulStoneContainer.gameObject, false);
        NGUITools.SetActive(_consumabelsContainer.gameObject, false);
        NGUITools.SetActive(_equipContainer.gameObject, false);

        RoleBagCommon.UpdateScrollView(scrollView);
    }

    /// <summary>
    /// Soul-stone tab, following the same sequence as OnShowOutfit.
    /// </summary>
    private void OnShowSoulStone()
    {
        NGUITools.SetActive(_soulStoneContainer.gameObject, true);
        SetSoulStoneData();                                 // 设置魂石
        Dolayout(_soulStoneContainer);
        NGUITools.SetActive(_totalContainer.gameObject, false);
        NGUITools.SetActive(_scrollContainer.gameObject, false);
        NGUITools.SetActive(_consumabelsContainer.gameObject, false);
        NGUITools.SetActive(_equipContainer.gameObject, false);

        RoleBagCommon.UpdateScrollView(scrollView);
    }

    /// <summary>
    /// Consumables tab. It skips Dolayout, so the background height stays as the last resized tab
    /// left it.
    /// </summary>
    private void OnShowMisc()
    {
        NGUITools.SetActive(_consumabelsContainer.gameObject, true);
        SetConsumabelData();
        NGUITools.SetActive(_totalContainer.gameObject, false);
        NGUITools.SetActive(_scrollContainer.gameObject, false);
        NGUITools.SetActive(_soulStoneContainer.gameObject, false);
        NGUITools.SetActive(_equipContainer.gameObject, false);

        RoleBagCommon.UpdateScrollView(scrollView);
    }

    /// <summary>
    /// Every Set*Data method follows this pattern: fetch items of one type, sort them with
    /// GoodsItemCompare, pass an array to the container, then clear the list. ToArray gives the
    /// container its own array, so the Clear does not empty what it shows.
    /// </summary>
    public void SetConsumabelData()
    {
        _consumabelsList = GameRolePlayer.GetInstance().itemManager.GetItemByItemType(SteinItemType.Consumable);        // 消耗品
        _consumabelsList.Sort(new GoodsItemCompare());
        _consumabelsContainer.SetContents(_consumabelsList.ToArray());
        _consumabelsList.Clear();
    }

    /// <summary>
    /// Same refill, but over every item from GetAllItem rather than one type.
    /// </summary>
    public void SetTotalData()
    {
        _totalList = GameRolePlayer.GetInstance().itemManager.GetAllItem();                 // 全部
        _totalList.Sort(new GoodsItemCompare());
        _totalContainer.SetContents(_totalList.ToArray());
        _totalList.Clear();
    }

    public void SetEquipData()
    {
        _equipList = GameRolePlayer.GetInstance().itemManager.GetItemByItemType(SteinItemType.Outfit);      // 装备
        _equipList.Sort(new GoodsItemCompare());
        _equipContainer.SetContents(_equipList.ToArray());
        _equipList.Clear();
    }

    public void SetSoulStoneData()
    {
        _soulStoneList = GameRolePlayer.GetInstance().itemManager.GetItemByItemType(SteinItemType.SoulStone);   // soulStone
        _soulStoneList.Sort(new GoodsItemCompare());
        _soulStoneContainer.SetContents(_soulStoneList.ToArray());
        _soulStoneList.Clear();
    }

    /// <summary>
    /// Same refill for items of type Scroll.
    /// </summary>
    public void SetScrollView()
    {
        _scrollList = GameRolePlayer.GetInstance().itemManager.GetItemByItemType(SteinItemType.Scroll);      // 卷轴
        _scrollList.Sort(new GoodsItemCompare());
        _scrollContainer.SetContents(_scrollList.ToArray());
        _scrollList.Clear();
    }
}
