/*
 * Popup that lists the player's summoned heroes as targets for one potion item. OnOpen starts a
 * helper session for the item and fills the container with its sorted heroes. Click events from
 * the items spend potions through Trigger, and OnClose sends the collected uses in one message
 * before releasing the session.
 */
using UnityEngine;

public class HeroEatMedicineUI : AStein2DUIBase
{
    BoxCollider bgBox;
    UIWidget bgWidget;
    SUIFactoryContainer _myHeroContainer;
    UIScrollView scrollView;//the scrollView manage the UIGrid!
    UIScrollBar scrollBar; //the active scroll bar! 
    bool isDrugNumOver = false;
    GoodSItem _itemInfo;
    int _itemID;
    HeroEatMedicineItem _medcineItem;
    float dragTime;
    protected override void ManualAssembleUI()
    {
        bgBox = GetGameObjectInChildren("bg_box").GetComponent<BoxCollider>();
        bgWidget = bgBox.gameObject.GetComponent<UIWidget>();

    }

    protected override void InitUI()
    {

    }


    public override float Thickness
    {
        get { return 10f; }
    }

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

    RoleBagModule Module
    {
        get { return _module as RoleBagModule; }
    }

    #region 处理子UI Widget
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Container:
                {
                    SUIContainerWidget uiWidget = widget as SUIContainerWidget;
                    // Every hero item is created from this prefab, and the scroll view and scroll
                    // bar are looked up only once.
                    _myHeroContainer = uiWidget.container;
                    _myHeroContainer.SetPrefab(LoadGameObject("hero_eat_medicine_item").EnsureComponent<HeroEatMedicineItem>());
                    //配置scrollView
                    if (scrollView == null)
                    {
                        scrollView = NGUITools.FindInParents<UIScrollView>(_myHeroContainer.gameObject);
                    }
                    //配置scrollBar
                    if (scrollBar == null)
                    {
                        GameObject go = GetGameObjectInChildren("scroll_bar");
                        scrollBar = go.GetComponent<UIScrollBar>();
                    }
                }
                break;
            default:
                break;
        }


    }
    #endregion


    #region UI Override
    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        // param must be a GoodSItem, and its goods id selects the potion.
        GoodSItem itemInfo = param as GoodSItem;
        _itemInfo = itemInfo;
        SetHeroData(itemInfo.itemInfo.Data.goodsId);
    }
    int CurDrugItemID
    {
        get { return _itemID; }

    }

    void SetHeroData(int itemID)
    {
        //初始化
        HeroEatMedicineHelper.GetInstance().Init(itemID);
        _myHeroContainer.OnItemEvent += HandleOnItemEvent;
        RoleBagCommon.UpdateScrollView(scrollView);
        // The Init call above fills and sorts HeroList, so each DrugHero becomes one item's
        // content in that order.
        _myHeroContainer.SetContents(HeroEatMedicineHelper.GetInstance().HeroList.ToArray());
        _itemID = _itemInfo.itemInfo.Data.goodsId;
    }
    void OnScrollBar()
    {
        dragTime = 0.5f;
    }

    public override void OnClose(object param)
    {
        base.OnClose(param);
        // useHeroCount is the number of heroes fed, so nothing is sent when no potion was used.
        // Release must come after the send because it clears the tallies.
        if (HeroEatMedicineHelper.GetInstance().useHeroCount > 0)
        {
            HeroEatMedicineHelper.GetInstance().SendDrugMessage();
        }
        HeroEatMedicineHelper.GetInstance().Release();
    }

   /// <summary>
   /// Throttle for Trigger: uses are blocked for the first 0.5 seconds of updates. After that, each
   /// use sets a tiny delay, so at most one use goes through per frame.
   /// </summary>
   float time = 0.5f;
    public void Trigger(bool isCount)
    {
        if (time > 0)
        {
            return;
        }
        time = 0.001f;
        HeroEatMedicineHelper.GetInstance().UseDrug(_medcineItem._roleHero.heroId);
     }
    protected override void OnUpdate()
    {
        base.OnUpdate();
        if (time >= 0)
        {
            time -= Time.deltaTime;
        }
        if (dragTime >= 0)
        {
            dragTime -= Time.deltaTime;
        }
    }

    void HandleOnItemEvent(int eventOp, ASUIItemBase item)
    {
        if (item == null)
        {
            return;
        }
        // Multi-touch is switched off once any item event arrives.
        Input.multiTouchEnabled = false;
       HeroEatMedicineItem  medcineItem = item as HeroEatMedicineItem;
        _medcineItem = medcineItem;
        if (eventOp == (int)HeroEatMedicineItem.ItemClick.click)
        {
            if (medcineItem._roleHero.IsHeroFullLevel())
            {
                AlertHelper.ShowTextAlert(ManualLangCommon.GetString(2910), 0.5f);
                return;
            }
            Trigger(false);

            // The count is read after the use, so the bar animation starts only when potions
            // remain afterwards.
            if (HeroEatMedicineHelper.GetInstance().drugNum <= 0)
            {
                return;
            }
            medcineItem.expAnimFlag = true;
        }
        else
        {
            // Press and any other non-click event clear the item's cap flag, so its next release
            // can raise click again.
            medcineItem._isMaxLevel = false;
        }
    }

    #endregion
}
