/*
 * Popup screen that lists the player's arena battle records. After the widget assembler hands over
 * the container, InitUI gives it the record row prefab and subscribes to item events. Each OnOpen
 * fills the rows from ArenaDataManager's fightHistoryList as it stands at that moment. Row event 0
 * opens the record detail screen with that row's ArenaFightHistoryItemData.
 */
using System.Linq;
using UnityEngine;

public class ArenaFightHistoryUI : AStein2DUIBase
{
    /// <summary>
    /// 战报历史容器
    /// </summary>
    private SUIFactoryContainer _fightHistoryContainer;

    //------------------UI配置常量----------------

    public class ComponentName
    {
        /// <summary>
        /// 战报显示条目预设
        /// </summary>
        public const string FightHistoryItem = "fight_history_info_item";
    }

    //------------------继承接口和方法------------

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

    public override bool HideStack
    {
        get { return false; }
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
                SUIContainerWidget container = widget as SUIContainerWidget;
                // If several Container widgets are assembled, the last one becomes the history
                // container.
                _fightHistoryContainer = container.container;
                break;
        }
    }

    protected override void InitUI()
    {
        // InitUI relies on OnAutoWidgetAssebled having already set the container.
        _fightHistoryContainer.SetPrefab(SteinGeneralUtils.EnsureComponent<FightHistoryItem>(LoadGameObject(ComponentName.FightHistoryItem)));
        _fightHistoryContainer.OnItemEvent += HandleOnItemEvent;
    }

    private void HandleOnItemEvent(int eventOp, ASUIItemBase item)
    {
        switch (eventOp)
        {
            case 0:
                Module.OpenUI((int)ArenaModule.ArenaRegistUIIndex.FightRecordDetailUI, item.GetData() as ArenaFightHistoryItemData);
                break;
        }
    }

    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        // Passes an array copy, so later changes to fightHistoryList show up only on the next
        // open.
        this._fightHistoryContainer.SetContents(ArenaDataManager.GetInstance().fightHistoryList.ToArray());
    }

    public override void OnClose(object param)
    {
        base.OnClose(param);
    }

    ///-----------------UI事件---------------
    private void OnMaskClick()
    {
    }
}
