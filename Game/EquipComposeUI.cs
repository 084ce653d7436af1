/*
 * Drives a popup that shows how an item is composed from resource items, letting the player drill
 * into a resource and climb back up the chain. A stack of ComposeTargetData holds that chain. Each
 * push or pop refills the target container from the stack, then calls UpdateComposeDetail, which
 * shows either the compose map (resources, connector line, coin cost, name) or, for an item with
 * no assemble info, its drop-source list. Widgets and containers are bound by name in
 * OnAutoWidgetAssebled, and OnOpen relies on them already being bound when it pushes the first
 * target. While the screen is open it listens for compose success: it steps back one level, or
 * closes the popup when only the root target is left.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipComposeUI : AStein2DUIBase {

    /// <summary>
    /// One resource requirement of the current target: the resource item id and the count needed.
    /// It is built from the assemble-info dictionary and read back when a resource item raises
    /// OP_PUSH_TARGET.
    /// </summary>
    public class ComposeResData {
        public int itemId;
        public int needNum;
        public ComposeResData(int id, int num) {
            itemId = id;
            needNum = num;
        }
    }

    /// <summary>
    /// Operation codes that arrive with container item events; HandleOnItemEvent switches on them
    /// to drill into a resource or unwind to an earlier target.
    /// </summary>
    public const int OP_PUSH_TARGET = 0;
    public const int OP_POP_TO_TARGET = 1;
    public const int OP_OPEN_PLOT = 2;

    private HeroInfoModule Module {
        get {
            return _module as HeroInfoModule;
        }
    }

    public override float Thickness {
        get {
            return 10f;
        }
    }

    public override bool UseUIStack {
        get {
            return true;
        }
    }

    public override bool HideStack {
        get {
            return false;
        }
    }

    public override SteinUILayer ownerLayer {
        get {
            return SteinUILayer.ThirdPopup;
        }
    }

    protected override void ManualAssembleUI() {

    }

    protected override void InitUI() {

    }

    UILabel itemName;

    UILabel itemPrice;

    UISprite targetEquipFrame;

    UIIcon targetEquipIcon;

    /// <summary>
    /// Four connector sprites filled from compose_line_1..4; ToggleLine shows the one at index
    /// resource count minus one.
    /// </summary>
    UISprite[] composeLineArray = new UISprite[4];

    SUIFactoryContainer _targetContainer;

    SUIFactoryContainer _resourceContainer;

    SUIFactoryContainer _dropfromContainer;

    GameObject _composeRoot;

    GameObject _dropfromRoot;

    UILabel _itemName_Drop;

    UISprite _dropFrame;

    UIIcon _dropIcon;

    /// <summary>
    /// Matches widgets by their object name and ignores any name not listed. Containers get their
    /// prefab, comparer and event handlers here, so this binding must finish before OnOpen pushes a
    /// target.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget) {
        base.OnAutoWidgetAssebled(widgetType, widget);

        switch (widgetType) {
            case DynamicUIControlData.WidgetType.ARROW:
                break;
            case DynamicUIControlData.WidgetType.Button:
                break;
            case DynamicUIControlData.WidgetType.DRAGPANEL:
                break;
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget lw = widget as SUILableWidget;
                switch (lw.lable.name) {
                    case "item_price":
                        itemPrice = lw.lable;
                        break;

                    case "compose_item_name":
                        itemName = lw.lable;
                        break;

                    case "item_name_drop":
                        _itemName_Drop = lw.lable;
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.ProgressBar:
                break;
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget spw = widget as SUISpriteWidget;
                switch (spw.sprite.name) {
                    case "target_item_frame":
                        targetEquipFrame = spw.sprite;
                        break;

                    case "target_item_icon":
                        targetEquipIcon = spw.sprite.GetComponent<UIIcon>();
                        break;

                    // Sprite compose_line_N is stored at index N-1, which is the index ToggleLine
                    // activates for N resources.
                    case "compose_line_1":
                        composeLineArray[0] = spw.sprite;
                        break;

                    case "compose_line_2":
                        composeLineArray[1] = spw.sprite;
                        break;

                    case "compose_line_3":
                        composeLineArray[2] = spw.sprite;
                        break;

                    case "compose_line_4":
                        composeLineArray[3] = spw.sprite;
                        break;

                    case "compose_root":
                        _composeRoot = spw.sprite.gameObject;
                        break;

                    case "dropfrom_root":
                        _dropfromRoot = spw.sprite.gameObject;
                        break;

                    case "item_frame_drop":
                        _dropFrame = spw.sprite;
                        break;

                    case "item_icon_drop":
                        UISprite sprite = spw.sprite;
                        _dropIcon = sprite.gameObject.GetComponent<UIIcon>();
                        break;
                }
                break;
            case DynamicUIControlData.WidgetType.Container:
                SUIContainerWidget cw = widget as SUIContainerWidget;
                switch (cw.container.name) {
                    case "compose_target_equipment_container":
                        _targetContainer = cw.container;
                        // Sorts the breadcrumb entries by descending item id rather than by stack
                        // order.
                        _targetContainer.defaultComparer = new ComposeTargetItemComparer();
                        _targetContainer.OnItemEvent += HandleOnItemEvent;
                        SetPrefab<EquipComposeTargetItem>(_targetContainer, "equip_compose_target_item", Module);
                        break;

                    case "equipment_container":
                        _resourceContainer = cw.container;
                        _resourceContainer.OnItemEvent += HandleOnItemEvent;
                        SetPrefab<EquipComposeResItem>(_resourceContainer, "equip_compose_resource_item", Module);
                        break;

                    case "dropfrom_container":
                        _dropfromContainer = cw.container;
                        SetPrefab<ListItem_SummonPlot>(_dropfromContainer, "listitem_item_waytoget", Module);
                        _dropfromContainer.defaultComparer = new WayToGetPlotComparer();
                        _dropfromContainer.OnItemEvent += HandleOnItemEvent_WayToGet;
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// OP_PUSH_TARGET turns the resource's id into full ItemData and drills into it.
    /// OP_POP_TO_TARGET unwinds the stack until the clicked target is on top. Any other op is
    /// ignored.
    /// </summary>
    void HandleOnItemEvent(int eventOp, ASUIItemBase item) {
        switch (eventOp) {
            // from item res to target
            case OP_PUSH_TARGET:
                var id = (item.GetData() as ComposeResData).itemId;
                var newTarget = ItemDataForm.GetInstance().GetData(id);
                PushTarget(newTarget);
                break;

            // from target to target
            case OP_POP_TO_TARGET:
                var data = item.GetData() as ComposeTargetData;
                PopTarget(data.target);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Only op 0 from a drop-source entry is handled, and it is forwarded to the module together
    /// with this UI's index.
    /// </summary>
    void HandleOnItemEvent_WayToGet(int eventOp, ASUIItemBase item) {
        if (eventOp == 0) {
            Module.HandleOnItemEvent_WayToGet(uiIndex, eventOp, item);
        }
    }

    /// <summary>
    /// Accepts either a HeroEquipDetailData (its cell's item is used) or a plain ItemData as the
    /// root target. Any other param leaves the stack empty, but the compose-success handler is
    /// still subscribed.
    /// </summary>
    public override void OnOpen(object param) {
        base.OnOpen(param);

        if (param is HeroEquipDetailData) {
            HeroEquipDetailData data = param as HeroEquipDetailData;
            _itemData = data.ItemCell.Data;
            PushTarget(_itemData);
        } else if (param is ItemData) {
            _itemData = param as ItemData;
            PushTarget(_itemData);
        }

        GameRolePlayer.GetInstance().itemManager.OnComposeScuess += HandleOnComposeScuess;
    }

    /// <summary>
    /// The Count &gt; 1 check guarantees that the parameterless PopTarget still has a new top to
    /// Peek after popping. With a single entry, the whole popup is closed instead.
    /// </summary>
    void HandleOnComposeScuess() {
        if (targetStack.Count > 1) {
            PopTarget();
        } else {
            PopupUIStack.GetInstance().PopUI();
        }
    }

    /// <summary>
    /// Clearing the stack makes the next open start from a fresh root. Unsubscribing stops a closed
    /// screen from reacting to later compose events.
    /// </summary>
    public override void OnClose(object param) {
        base.OnClose(param);
        targetStack.Clear();
        GameRolePlayer.GetInstance().itemManager.OnComposeScuess -= HandleOnComposeScuess;
    }

    /// <summary>
    /// Only reached when the target has at least one requirement. Example: needs {101:2, 205:1}
    /// gives count 2, so line slot 1 is shown and the resource container receives two
    /// ComposeResData entries, (101,2) and (205,1).
    /// </summary>
    protected void UpdateComposeMap(ItemData target) {
        targetEquipIcon.IconID = target.icon;
        targetEquipFrame.spriteName = HeroQualityGeneral.GetQualitySpriteName(target.type, target.quality);
        Dictionary<int, int> needs = target.GetAssembleInfo();
        int count = needs.Count;
        ToggleLine(count);

        List<ComposeResData> res = new List<ComposeResData>();
        foreach (KeyValuePair<int, int> kvp in needs) {
            res.Add(new ComposeResData(kvp.Key, kvp.Value));
        }
        _resourceContainer.SetContents(res.ToArray());
        _resourceContainer.Reposition();

        int cost = GetComposeCost(target);
        SetItemPrice(cost);

        itemName.text = target.goodsName;
    }

    /// <summary>
    /// Cost of the target currently shown; OnCompose checks the player's coins against this value.
    /// </summary>
    int _curItemPrice;

    /// <summary>
    /// Wraps the cost in NGUI color markup: green when the player's coins are at least the cost,
    /// red otherwise, closed with [-]. For example, cost 500 with 300 coins gives the red tag
    /// followed by 500[-].
    /// </summary>
    void SetItemPrice(int cost) {
        _curItemPrice = cost;
        int haveCoin = GameRolePlayer.GetInstance().moneyManager.GetMoneyValueByType(MoneyType.Coin);
        string costStr = haveCoin >= cost ?
            "[" + ColorUtils.UIColorStr_MAP[(short)UIColorType.Green] + "]" :
            "[" + ColorUtils.UIColorStr_MAP[(short)UIColorType.Red] + "]";
        costStr += cost + "[-]";

        itemPrice.text = costStr;
    }

    /// <summary>
    /// Activates at most one line: the slot at count-1. Count 0, or any count above 4, hides all
    /// four because no index matches.
    /// </summary>
    protected void ToggleLine(int count) {
        for (int i = 0; i < composeLineArray.Length; i++) {
            if (i == count - 1) {
                NGUITools.SetActive(composeLineArray[i].gameObject, true);
            } else {
                NGUITools.SetActive(composeLineArray[i].gameObject, false);
            }
        }
    }

    protected int GetComposeCost(ItemData target) {
        return SteinItemGeneral.CalcuAssembleCost(target);
    }

    /// <summary>
    /// Top of the stack is the target currently shown, and the bottom is the item the screen opened
    /// with. ToArray returns entries from the top down.
    /// </summary>
    System.Collections.Generic.Stack<ComposeTargetData> targetStack = new System.Collections.Generic.Stack<ComposeTargetData>();

    /// <summary>
    /// The new entry is marked isLast and the previous top is unmarked, so only the top entry ever
    /// carries the flag.
    /// </summary>
    protected void PushTarget(ItemData newTarget) {
        ComposeTargetData compTarget = new ComposeTargetData(newTarget);
        compTarget.isLast = true;

        if (targetStack.Count > 0) {
            var preData = targetStack.Peek();
            if (preData != null) {
                preData.isLast = false;
            }
        }

        targetStack.Push(compTarget);
        _targetContainer.SetContents(targetStack.ToArray());
        _targetContainer.Reposition();
        UpdateComposeDetail(newTarget);
    }

    /// <summary>
    /// Precondition: newTarget must be somewhere in the stack. Otherwise popping empties it and
    /// Peek throws InvalidOperationException. Entries above the match are discarded, and the match
    /// is re-flagged as last.
    /// </summary>
    protected void PopTarget(ItemData newTarget) {
        while (!targetStack.Peek().target.Equals(newTarget)) {
            targetStack.Pop();
        }

        var data = targetStack.Peek();
        data.isLast = true;

        _targetContainer.SetContents(targetStack.ToArray());
        _targetContainer.Reposition();
        UpdateComposeDetail(data.target);
    }

    /// <summary>
    /// Drops the top entry and makes the one beneath it current; the stack needs at least two
    /// entries.
    /// </summary>
    protected void PopTarget() {
        targetStack.Pop();
        var data = targetStack.Peek();
        data.isLast = true;

        _targetContainer.SetContents(targetStack.ToArray());
        _targetContainer.Reposition();
        UpdateComposeDetail(data.target);
    }

    /// <summary>
    /// Records the item that OnCompose will assemble. Null or empty assemble info switches to the
    /// drop-source view, using quality frame type 1 and the module's way-to-get list; otherwise the
    /// compose map is shown.
    /// </summary>
    private void UpdateComposeDetail(ItemData item) {
        _composeTargetData = item;
        if ((null == item.GetAssembleInfo()) || (item.GetAssembleInfo().Count <= 0)) {
            NGUITools.SetActive(_composeRoot, false);
            NGUITools.SetActive(_dropfromRoot, true);

            _itemName_Drop.text = item.goodsName;
            _dropIcon.IconID = item.icon;
            _dropFrame.spriteName = HeroQualityGeneral.GetQualitySpriteName(1, item.quality);
            Module.UpdateGetWayList(_dropfromContainer, item);
        } else {
            NGUITools.SetActive(_composeRoot, true);
            NGUITools.SetActive(_dropfromRoot, false);

            UpdateComposeMap(item);
        }
    }

    ItemData _itemData;

    ItemData _composeTargetData;

    /// <summary>
    /// Uses the price stored by the last SetItemPrice and returns early if the coin check fails. A
    /// failed assemble shows its alert text for 2 seconds when one exists. Success needs nothing
    /// here, because the screen moves on through HandleOnComposeScuess.
    /// </summary>
    void OnCompose() {
        int coin = _curItemPrice;
        if (!AlertHelper.CheckMoney(MoneyType.Coin, coin)) {
            return;
        }
        int targetId = _composeTargetData.goodsId;
        LODItemManager.ItemAssembleResult ret = GameRolePlayer.GetInstance().itemManager.AssembleItem(targetId);
        if (LODItemManager.ItemAssembleResult.Scuess != ret) {
            string res = GameRolePlayer.GetInstance().itemManager.GetAssembleItemAlert(ret);
            if (!string.IsNullOrEmpty(res)) {
                AlertHelper.ShowTextAlert(res, 2f);
            }
            return;
        }
    }

    /// <summary>
    /// Tapping the mask closes this popup through the popup UI stack.
    /// </summary>
    void OnPressedMask() {
        PopupUIStack.GetInstance().PopUI();
    }
}
