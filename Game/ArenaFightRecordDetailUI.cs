/*
 * Popup screen that shows both sides of one arena battle record. OnOpen expects an
 * ArenaFightHistoryItemData as its parameter; with anything else the rows are left as they were.
 * It puts the challenger and then the defender into the container, one FightRecordDetailItem each,
 * using the prefab set in InitUI.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class ArenaFightRecordDetailUI : AStein2DUIBase
{
    /// <summary>
    /// 玩家战斗详情记录容器
    /// </summary>
    private SUIFactoryContainer _container;

    //------------------UI常量配置------------

    public class ComponentName
    {
        public const string FightRecordDetailItem = "fight_record_player_item";
    }

    //------------------继承接口和方法--------

    private ArenaModule Module
    {
        get
        {
            // Null when the owning module is not an ArenaModule.
            return this._module as ArenaModule;
        }
    }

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
                // Captured during assembly; InitUI then sets the row prefab on it.
                _container = container.container;
                break;
        }
    }

    protected override void InitUI()
    {
        _container.SetPrefab(SteinGeneralUtils.EnsureComponent<FightRecordDetailItem>(LoadGameObject(ComponentName.FightRecordDetailItem)));
    }

    public override void OnOpen(object param)
    {
        base.OnOpen(param);
        ArenaFightHistoryItemData data = param as ArenaFightHistoryItemData;
        if (data == null)
        {
            return;
        }
        List<ArenaFightHistoryData> tempList = new List<ArenaFightHistoryData>();
        // The challenger goes first, so rows always appear in challenger, defender order,
        // whichever side the local player was on.
        tempList.Add(data.challenger);
        tempList.Add(data.defender);
        this._container.SetContents(tempList.ToArray());

    }

    public override void OnClose(object param)
    {
        base.OnClose(param);
    }

    private void OnMaskClick()
    {
        this.Close();
    }
}
