/*
 * Shows one equipment item at the top and again in the middle, with the stages that drop it listed
 * below. OnOpen takes a HeroEquipDetailData, pulls its item and passes it to SetData. SetData
 * fills the icons, quality frames and name, then has HeroInfoModule build the drop list from the
 * item's dropFromList. Widgets are bound by name as they are assembled, so they must exist before
 * the screen opens. A pressed stage goes to the module, which either shows a closed-stage message
 * or opens the chapter stage screen. While guide 100 is active, the first open stage is handed to
 * the guide system.
 */
using UnityEngine;

/// <summary>
/// Popup that lists the stages where an equipment item drops; it is opened with
/// HeroEquipDetailData.
/// </summary>
public class HeroItemWayToGetUI : AStein2DUIBase
{
    #region init UIWidget
    protected override void ManualAssembleUI()
    {
    }
    /// <summary>
    /// Each assembled widget is matched by its GameObject name, and unknown names are ignored. A
    /// widget missing from the prefab leaves its field null, and SetData then throws on it.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget spriteWidget = widget as SUISpriteWidget;
                {
                    switch (spriteWidget.sprite.name)
                    {
                        case "item_icon":
                            // GetComponent yields null if the sprite has no UIIcon, and the IconID
                            // assignment in SetData then fails, so these sprites must carry one.
                            _topItemIcon = spriteWidget.sprite.gameObject.GetComponent<UIIcon>();
                            break;
                        case "item_frame":
                            _topItemQuality = spriteWidget.sprite;
                            break;
                        case "Background_curItemflag":
                            _topItemflag = spriteWidget.sprite;
                            break;
                        case "item_icon_drop":
                            _itemIcon = spriteWidget.sprite.gameObject.GetComponent<UIIcon>();
                            break;
                        case "item_frame_drop":
                            _itemQuality = spriteWidget.sprite;
                            break;
                    }
                }
                break;
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget lableWidget = widget as SUILableWidget;
                {
                    switch (lableWidget.lable.name)
                    {
                        case "item_name_drop":
                            _itemName = lableWidget.lable;
                            break;
                    }
                }
                break;
            case DynamicUIControlData.WidgetType.Container:
                SUIContainerWidget containerWidget = widget as SUIContainerWidget;
                {
                    switch (containerWidget.container.name)
                    {
                        case "dropfrom_container":
                            _dropfromContainer = containerWidget.container;

                            // List items are ListItem_SummonPlot, the type that
                            // HeroInfoModule.HandleOnItemEvent_WayToGet and FindOKItem_WayToGet
                            // cast each item to, so the prefab type and those casts must agree.
                            SetPrefab<ListItem_SummonPlot>(_dropfromContainer, "listitem_item_waytoget", Module);
                            // The comparer and the press handler are attached once here, when the
                            // widget is assembled, not on each open.
                            _dropfromContainer.defaultComparer = new WayToGetPlotComparer();
                            _dropfromContainer.OnItemEvent += HandleOnItemEvent_WayToGet;
                            break;
                    }
                }
                break;
        }
    }
    #endregion

    #region member value

    // 顶部

    private UIIcon _topItemIcon;
    private UISprite _topItemQuality;
    private UISprite _topItemflag;
    private UIButton _topItemBtn;
    // 内容装备
    private UILabel _itemName;
    private UIIcon _itemIcon;
    private UISprite _itemQuality;

    // 掉落来源
    private SUIFactoryContainer _dropfromContainer;

    //<------构造数据
    private HeroEquipDetailData _heroEquipData;
    private ItemData _itemData;

    /// <summary>
    /// This is null unless _module is a HeroInfoModule, and both SetData and the press handler call
    /// through it.
    /// </summary>
    private HeroInfoModule Module
    {
        get
        {
            return _module as HeroInfoModule;
        }
    }

    protected override void InitUI()
    {
    }
    #endregion

    #region UI state
    public override void OnOpen(object param)
    {
        base.OnOpen(param);

        // Any other param type leaves the screen unfilled, and no stage list is built.
        if (param is HeroEquipDetailData)
        {
            _heroEquipData = param as HeroEquipDetailData;
            // The item comes from the detail data's item cell, and the top and middle sections
            // both show this one item.
            _itemData = _heroEquipData.ItemCell.Data;
            SetData(_itemData);
            // Called both here and in OnOpenComplete, so the guide step can start whichever of the
            // two moments has the list ready.
            TryToThrowWayToGet();
        }
    }
    public override void OnOpenComplete(object param)
    {
        base.OnOpenComplete(param);
        TryToThrowWayToGet();
    }
    #endregion

    #region public 
    //设置顶部英雄或者道具的信息
    public void SetData(ItemData item)
    {
        //设置头部
        _topItemIcon.IconID = item.icon;
        // The frame sprite is picked from the item's type and quality by the same call as the
        // middle frame, so the two frames match.
        _topItemQuality.spriteName = HeroQualityGeneral.GetQualitySpriteName(item.type, item.quality);

        //设置中间道具
        _itemIcon.IconID = item.icon;
        _itemQuality.spriteName = HeroQualityGeneral.GetQualitySpriteName(item.type, item.quality);
        _itemName.text = item.goodsName;

        //设置掉落来源的集合
        Module.UpdateGetWayList(_dropfromContainer, item);
    }

    void HandleOnItemEvent_WayToGet(int eventOp, ASUIItemBase item)
    {
        if (eventOp == (int)EventOp.PressItem)
        {
            // Only press events are passed on, with this UI's index.
            Module.HandleOnItemEvent_WayToGet(uiIndex,eventOp, item);
        }
    }
    #endregion

    #region overview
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
    public override bool UseUIStack
    {
        get
        {
            return true;
        }
    }
    public override bool HideStack
    {
        get
        {
            return false;
        }
    }
    #endregion


    #region UGUI event
    private void OnpressedBgMask()
    {
        // The background mask and the close button both pop the top entry of PopupUIStack. This
        // popup uses the UI stack, so that entry is expected to be this screen.
        PopupUIStack.GetInstance().PopUI();
    }

    private void OnPressedCloseBtn()
    {
        PopupUIStack.GetInstance().PopUI();
    }

    void OnPressedItem()
    {

    }
    #endregion

    #region other

    // 需要在两个时机检查
    // 1.当UI打开,OPen完成的时候
    // 2.当Container 的item setContent之后, 对比当前container setcontent的数量和item的数量，并尝试抛出dropfrom的行为
    void TryToThrowWayToGet()
    {
        // Acts only while guide 100 is active. It points the guide at the first open drop stage;
        // if no stage is open, nothing happens.
        if (GuideSystem.GetInstance().IsOpenGuide(100))
        {
            ListItem_SummonPlot itemWayToGet = null;
            int index = FindOKItem_WayToGet(ref itemWayToGet);

            if (itemWayToGet != null)
            {
                GuideSystem.GetInstance().HandleGuideEvent(
                    GuideEventType.OnUIOpenComplete,
                    new UIGuideEventData(itemWayToGet, SteinModuleId.HeroInfo, HeroInfoModule.UIID.Hero_Item_WayToGet));
            }
        }
    }

    //<----查找第一个已开启的item
    int FindOKItem_WayToGet(ref ListItem_SummonPlot listItem)
    {
        // Returns -1 and leaves listItem unchanged when no stage is open.
        int index = -1;
        // Items are scanned in the container's index order, and Count is read once before the
        // loop.
        for (int i = 0, imax = _dropfromContainer.Count; i < imax; i++)
        {
            // Every container item must be a ListItem_SummonPlot. Any other type gives null here,
            // and GetData cannot then be called on it.
            ListItem_SummonPlot item = _dropfromContainer.GetItem(i) as ListItem_SummonPlot;
            LoopPlotData temp = item.GetData() as LoopPlotData;
            // Entries whose plot data is null, which UpdateGetWayList can add, are skipped and do
            // not stop the scan.
            if (temp == null)
            {
                continue;
            }
            //<-----根据开放的时间状态
            if (temp.IsOpened)
            {
                listItem = item;
                index = i;

                return index;
            }
        }
        return index;
    }
    #endregion
}
