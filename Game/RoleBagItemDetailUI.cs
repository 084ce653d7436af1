/*
 * Shows details of one item, opened with either a bag cell (GoodSItem) or bare ItemData. OnOpen
 * picks the drop-source panel or the compose panel by item type, and an equip panel can list the
 * heroes for an outfit. The compose panel walks a chain of targets kept in targetStack. Picking an
 * ingredient in the synthesis list pushes it, and picking an entry in the target container pops
 * back to it; both refill the two containers. Clicking a drop-source cell for an opened plot
 * closes this screen and opens the Chapter module at that plot.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

/// <summary>
/// 道具详细信息界面
/// </summary>
public class RoleBagItemDetailUI : AStein2DUIBase
{
    /// <summary>
    /// Event codes: 0 comes from synthesis cells and pushes that item; 1 comes from target cells
    /// and pops back to that target.
    /// </summary>
    public const int OP_CAN_COMPOSE_ITEM_SELECT = 0;
    public const int OP_POP_TO_TARGET = 1;

    private UIIcon itemIcon;
    private UISprite itemFrame;
    private GameObject itemRoot;

    private SUIFactoryContainer _synthesisContainer;
    private SUIFactoryContainer _equitContainer;
    private SUIFactoryContainer _dropfromContainer;

    private UIIcon itemIconDrop;
    private UISprite itemFrameDrop;
    private UILabel itemNameDrop;

    private UIButton btnSynthesis;
    private UIToggle btnSynthesisToggle;

    private UIScrollView synthescrollView;
    private UIScrollView equipscrollView;
    private UIScrollView dropfromscrollView;

    /// <summary>
    /// _goodItem is set only when opened with a GoodSItem; _itemData is set for both parameter
    /// kinds and drives every panel.
    /// </summary>
    private GoodSItem _goodItem;
    private ItemData _itemData;
    private SUIFactoryContainer _targetContainer;
    /// <summary>
    /// Compose chain with the current target on top; only the top entry keeps isLast set.
    /// </summary>
    private Stack<ComposeTargetData> targetStack = new Stack<ComposeTargetData>();

    #region Override

    private RoleBagModule Module
    {
        get { return _module as RoleBagModule; }
    }

    public override float Thickness
    {
        get { return 10f; }
    }

    public override SteinUILayer ownerLayer
    {
        get { return SteinUILayer.ThirdPopup; }
    }

    protected override void ManualAssembleUI()
    {
    }

    protected override void InitUI()
    {
        // The "goods_item" header is shown on the drop and equip panels and hidden on the compose
        // panel.
        itemRoot = GetGameObjectInChildren("goods_item", null);
    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget spriteWidget = (SUISpriteWidget) widget;
                switch (spriteWidget.sprite.name)
                {
                    case "item_frame":
                        itemFrame = spriteWidget.sprite;
                        break;
                    case "item_icon":
                        itemIcon = spriteWidget.sprite.GetComponent<UIIcon>();
                        break;
                    case "item_frame_drop":
                        itemFrameDrop = spriteWidget.sprite;
                        break;
                    case "item_icon_drop":
                        itemIconDrop = spriteWidget.sprite.GetComponent<UIIcon>();
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Container:
                SUIContainerWidget containerWidget = (SUIContainerWidget) widget;
                switch (containerWidget.container.name)
                {
                    case "equip_container":
                        _equitContainer = containerWidget.container;
                        // Each container gets its own prefab with the matching cell component
                        // ensured on it.
                        _equitContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<ItemInfoHero>(LoadGameObject("info_item_hero_equip")));
                        break;
                    case "synthesis_container":
                        _synthesisContainer = containerWidget.container;
                        _synthesisContainer.OnItemEvent += HandleCanComposeItemEvent;
                        _synthesisContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<SynthesisItem>(LoadGameObject("synthesis_item")));
                        break;
                    case "dropfrom_container":
                        _dropfromContainer = containerWidget.container;
                        _dropfromContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<ItemInfoPlot>(LoadGameObject("info_item_get_chapter")));
                        _dropfromContainer.OnItemEvent += HandleOnItemEvent;
                        break;
                    case "compose_target_equipment_container":
                        _targetContainer = containerWidget.container;
                        _targetContainer.defaultComparer = new ComposeTargetItemComparer();
                        _targetContainer.OnItemEvent += HandleCanComposeTargetItemEvent;
                        _targetContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<EquipComposeTargetItem>(LoadGameObject("equip_compose_target_item")));
                        break;
                }
                // Runs after every container widget. Once found from the synthesis container's
                // parents, the view is kept and reset by UpdateScrollView on every panel switch.
                if (synthescrollView == null)
                {
                    synthescrollView = NGUITools.FindInParents<UIScrollView>(_synthesisContainer.gameObject);
                }
                break;
            case DynamicUIControlData.WidgetType.Button:
                SUIButtonWidget btn = (SUIButtonWidget) widget;
                switch (btn.button.name)
                {
                    case "bag_synthesis":
                        btnSynthesis = btn.button;
                        btnSynthesisToggle = btnSynthesis.GetComponent<UIToggle>();
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget labelWidget = (SUILableWidget) widget;
                switch (labelWidget.lable.name)
                {
                    case "item_name_drop":
                        itemNameDrop = labelWidget.lable;
                        break;
                }
                break;
        }
    }

    private void HandleOnItemEvent(int eventOp, ASUIItemBase item)
    {
        // Only drop-source cells are handled. A plot not yet opened shows text alert 8699 and
        // keeps the screen up; otherwise the screen closes before the Chapter module opens.
        if (item is ItemInfoPlot)
        {
            ItemInfoPlot cell = item as ItemInfoPlot;
            if (!cell._loopData.IsOpened)
            {
                AlertHelper.ShowTextAlert(ManualLangCommon.GetString(8699));
                return;
            }
            Close();
            int plotId = cell.PlotData.plotId;
            SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open,
                                                                             SteinModuleId.Chapter,
                                                                             0, plotId));
        }
    }

    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        // The compose tab toggle is set on every open, whatever panel the item type later shows.
        btnSynthesisToggle.value = true;
        if (param is GoodSItem)
        {
            GoodSItem item = param as GoodSItem;
            ItemData data = item.itemInfo.Data;
            _goodItem = item;
            _itemData = data;
        }
        // An ItemData parameter leaves _goodItem as an earlier open left it, since only the
        // GoodSItem branch sets it.
        if (param is ItemData)
        {
            ItemData data = param as ItemData;
            _itemData = data;
        }

        GameObject btnDropFrom = GetGameObjectInChildren("bag_dropfrom", null);
        GameObject btnOutItem = GetGameObjectInChildren("bag_outfit", null);
        GameObject btnSynthesis = GetGameObjectInChildren("bag_synthesis", null);
        // World position of the outfit button, used to move the drop-source button into that slot
        // when the outfit button is hidden.
        Vector3 anchoredPosition3D = btnOutItem.gameObject.transform.position;
        Vector3 pos2 = btnDropFrom.gameObject.transform.position;

        itemIcon.IconID = _itemData.icon;
        itemIconDrop.IconID = _itemData.icon;
        itemNameDrop.text = _itemData.goodsName;

        // Clearing first means a new open never shows the previous item's compose chain.
        targetStack.Clear();
        // Consumables get only the drop panel, with its button at local (272,142). Scrolls and
        // fragments hide the outfit button and open the compose panel. Any other type shows all
        // three buttons, outfit at (272,72) above drop at (272,0), and opens the compose panel.
        switch (_itemData.type)
        {
            case RoleBagCommon.Consumabel:
                OnShowDropFrom();
                NGUITools.SetActive(btnOutItem, false);
                NGUITools.SetActive(btnDropFrom, true);
                NGUITools.SetActive(btnSynthesis, false);
                btnDropFrom.transform.localPosition = new Vector3(272f, 142f, 0);
                break;
            case RoleBagCommon.Scroll:
                btnDropFrom.transform.position = anchoredPosition3D;
                NGUITools.SetActive(btnOutItem, false);
                NGUITools.SetActive(btnSynthesis, true);
                NGUITools.SetActive(btnDropFrom, true);
                OnShowSynthesis();
                break;
            case RoleBagCommon.Fragement:
                btnDropFrom.transform.position = anchoredPosition3D;
                NGUITools.SetActive(btnOutItem, false);
                NGUITools.SetActive(btnSynthesis, true);
                NGUITools.SetActive(btnDropFrom, true);
                OnShowSynthesis();
                // Fragments use the piece frame map for both frames; the default branch uses the
                // general item map.
                RoleBagCommon.UpdatePieceQuality(itemFrame, _itemData.quality);
                RoleBagCommon.UpdatePieceQuality(itemFrameDrop, _itemData.quality);
                break;
            default:
                NGUITools.SetActive(btnOutItem, true);
                NGUITools.SetActive(btnDropFrom, true);
                NGUITools.SetActive(btnSynthesis, true);
                btnOutItem.transform.localPosition = new Vector3(272f, 72f, 0);
                btnDropFrom.transform.localPosition = new Vector3(272f, 0, 0);
                OnShowSynthesis();
                RoleBagCommon.UpdateItemQuality(itemFrame, _itemData.quality);
                RoleBagCommon.UpdateItemQuality(itemFrameDrop, _itemData.quality);
                break;
        }
    }

    /// <summary>
    /// Turns the item's semicolon-separated id string into ItemData from ItemDataForm. Empty
    /// entries are dropped, so "101;;102;" gives two entries, and a non-numeric entry makes
    /// int.Parse throw. Outfits and scrolls read assembleToInfoStr, fragments read assembleToInfo,
    /// and any other type returns null.
    /// </summary>
    protected ItemData[] GetGoodsInfo(ItemData item)
    {
        ItemData[] itemData = null;
        ScrollData scrollData = item as ScrollData;
        OutfitData outfitData = item as OutfitData;
        FragmentData fragmentData = item as FragmentData;
        switch (item.type)
        {
            case RoleBagCommon.Outfit:
                string str = outfitData.assembleToInfoStr;
                String[] s = str.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                itemData = new ItemData[s.Length];
                for (int i = 0; i < s.Length; i++)
                {
                    itemData[i] = ItemDataForm.GetInstance().GetData(int.Parse(s[i]));
                }
                return itemData;
            case RoleBagCommon.Scroll:
                string assembleInfo = scrollData.assembleToInfoStr;
                String[] ss = assembleInfo.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                itemData = new ItemData[ss.Length];
                for (int i = 0; i < itemData.Length; i++)
                {
                    itemData[i] = ItemDataForm.GetInstance().GetData(int.Parse(ss[i]));
                }
                return itemData;
            case RoleBagCommon.Fragement:
                string assembleInfoFragment = fragmentData.assembleToInfo;
                String[] sss = assembleInfoFragment.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                itemData = new ItemData[sss.Length];
                for (int i = 0; i < itemData.Length; i++)
                {
                    itemData[i] = ItemDataForm.GetInstance().GetData(int.Parse(sss[i]));
                }
                return itemData;
            default:
                return itemData;
        }
    }

    /// <summary>
    /// Looks up each id of dropFromList in PlotDataForm, keeping the list order.
    /// </summary>
    protected PlotData[] GetDropFromInfo()
    {
        List<int> dropFrom = _itemData.dropFromList;
        List<PlotData> plots = new List<PlotData>();
        foreach (int i in dropFrom)
        {
            plots.Add(PlotDataForm.GetInstance().GetData(i));
        }
        return plots.ToArray();
    }

    private void OnBtnClose()
    {
        // Closes through the module by the id this screen is registered under.
        Module.CloseUI(RoleBagModule.RoleBagAll.item_detail_ui);
    }


    /// <summary>
    /// Resets the scroll view found from the synthesis container; a null view is skipped.
    /// </summary>
    private void UpdateScrollView()
    {
        if (synthescrollView != null)
        {
            synthescrollView.ResetPosition();
        }
    }

    /// <summary>
    /// 获取途径 
    /// </summary>
    private void OnShowDropFrom()
    {
        // Fills the drop list, shows only the "dropfrom" section plus the item header, and hides
        // the target container.
        UpdateScrollView();
        _dropfromContainer.SetContents(GetDropFromInfo());
        GameObject content = GetGameObjectInChildren("synthesis", null);
        GameObject content2 = GetGameObjectInChildren("dropfrom", null);
        GameObject content3 = GetGameObjectInChildren("equip", null);

        NGUITools.SetActive(content2.gameObject, true);
        NGUITools.SetActive(content.gameObject, false);
        NGUITools.SetActive(content3.gameObject, false);
        NGUITools.SetActive(itemRoot.gameObject, true);
        NGUITools.SetActive(_targetContainer.gameObject, false);
    }

    /// <summary>
    /// 装备
    /// </summary>
    private void OnShowOutfit()
    {
        UpdateScrollView();
        // Reads the item as OutfitData and fills the equip container with its
        // canEquipHeroArray.heroArry.
        OutfitData data = _itemData as OutfitData;
        _equitContainer.SetContents(data.canEquipHeroArray.heroArry);
        GameObject content = GetGameObjectInChildren("synthesis", null);
        GameObject content2 = GetGameObjectInChildren("dropfrom", null);
        GameObject content3 = GetGameObjectInChildren("equip", null);
        NGUITools.SetActive(content3.gameObject, true);
        NGUITools.SetActive(content.gameObject, false);
        NGUITools.SetActive(content2.gameObject, false);
        NGUITools.SetActive(itemRoot.gameObject, true);
        NGUITools.SetActive(_targetContainer.gameObject, false);
    }

    /// <summary>
    /// 合成
    /// </summary>
    private void OnShowSynthesis()
    {
        // Rebuilds the chain from the opened item alone, so returning to this tab discards any
        // deeper targets.
        targetStack.Clear();
        PushTarget(_itemData);

        UpdateScrollView();
        GameObject content = GetGameObjectInChildren("synthesis", null);
        GameObject content2 = GetGameObjectInChildren("dropfrom", null);
        GameObject content3 = GetGameObjectInChildren("equip", null);
        NGUITools.SetActive(content.gameObject, true);
        NGUITools.SetActive(content3.gameObject, false);
        NGUITools.SetActive(content2.gameObject, false);
        NGUITools.SetActive(itemRoot.gameObject, false);
        NGUITools.SetActive(_targetContainer.gameObject, true);
    }

    protected void PushTarget([NotNull] ItemData newTarget)
    {
        // The new entry becomes the only one marked isLast; the previous top loses the flag before
        // the push.
        ComposeTargetData newData = new ComposeTargetData(newTarget);
        newData.isLast = true;
        if (targetStack.Count > 0)
        {
            ComposeTargetData oldData = targetStack.Peek();
            if (oldData != null)
            {
                oldData.isLast = false;
            }
        }

        targetStack.Push(newData);
        // Stack.ToArray lists the top first, so the array runs from the newest target back to the
        // opened item.
        _targetContainer.SetContents(targetStack.ToArray());
        UpdateComposeDetail(newTarget);
    }

    protected void PopTarget(ItemData newTarget)
    {
        // Pops until the top's target Equals newTarget. After pushing A then B on the root,
        // picking the root leaves only the root. newTarget must be in the stack, since Peek on an
        // empty stack throws.
        while (!targetStack.Peek().target.Equals(newTarget))
        {
            targetStack.Pop();
        }
        ComposeTargetData target = targetStack.Peek();
        target.isLast = true;
        _targetContainer.SetContents(targetStack.ToArray());
        UpdateComposeDetail(target.target);
    }

    protected void PopTarget()
    {
        // Drops only the top entry and makes the one beneath current. It needs at least two
        // entries, as Peek after popping the last one would throw.
        targetStack.Pop();
        ComposeTargetData target = targetStack.Peek();
        target.isLast = true;
        _targetContainer.SetContents(targetStack.ToArray());
        UpdateComposeDetail(target.target);
    }

    protected void UpdateComposeDetail([NotNull] ItemData curItem)
    {
        // The synthesis list shows the ingredients GetGoodsInfo parses for this target.
        _synthesisContainer.SetContents(GetGoodsInfo(curItem));
    }

    private void HandleCanComposeItemEvent(int eventOp, ASUIItemBase item)
    {
        // Choosing an ingredient makes it the new target and lists its own ingredients.
        if (eventOp == OP_CAN_COMPOSE_ITEM_SELECT)
        {
            PushTarget(item.GetData() as ItemData);
        }
    }

    private void HandleCanComposeTargetItemEvent(int eventOp, ASUIItemBase item)
    {
        // Choosing a cell in the target container returns the chain to that cell's target.
        if (eventOp == OP_POP_TO_TARGET)
        {
            PopTarget((item.GetData() as ComposeTargetData).target);
        }
    }

    #endregion
}
