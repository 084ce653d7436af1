/*
 * Declares a popup that binds its text labels as widgets are assembled and otherwise defers to the
 * base UI class. Each Lable widget's label is matched by name against ComponentName and stored in
 * one of five label fields. Widgets of other types only reach the base handler. Opening and
 * closing run only the base behaviour, and selling hands control to RoleBagModule through the
 * Module property.
 */
using UnityEngine;

/// <summary>
/// Popup with a bag item's name, count, properties, description and price, shown on the first popup
/// layer with the UI stack.
/// </summary>
public class BagItemBaseInfoUI : AStein2DUIBase
{
    private UILabel _name;
    private UILabel _number;
    private UILabel _property;
    private UILabel _desc;
    private UILabel _price;

    /// <summary>
    /// The cast uses as, so this is null when _module is not a RoleBagModule.
    /// </summary>
    private RoleBagModule Module
    {
        get { return _module as RoleBagModule; }
    }
    #region SteinUIBase Implementation
    public override float Thickness
    {
        get { return 10; }
    }

    public override SteinUILayer ownerLayer
    {
        get { return SteinUILayer.FirstPopup; }
    }

    public override bool UseUIStack
    {
        get { return true; }
    }
    protected override void ManualAssembleUI()
    {
    }
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        // Base handling runs for every widget type before any label is bound here.
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                {
                    // The cast gives null if the widget is not an SUILableWidget, so this path
                    // relies on the widget type really being Lable.
                    SUILableWidget lableWidget = widget as SUILableWidget;
                    // Labels are matched by the label object's own name against ComponentName;
                    // unmatched labels stay unbound.
                    switch (lableWidget.lable.name)
                    {
                        // If two labels carry the same name, the later one replaces the earlier
                        // binding, because each case simply assigns the field.
                        case ComponentName.Name:
                            {
                                _name = lableWidget.lable;
                            }
                            break;
                        case ComponentName.Number:
                            {
                                _number = lableWidget.lable;
                            }
                            break;
                        case ComponentName.Property:
                            {
                                _property = lableWidget.lable;
                            }
							break;
                        case ComponentName.Desc:
                            {
                                _desc = lableWidget.lable;
                            }
                            break;
                        case ComponentName.Price:
                            {
                                _price = lableWidget.lable;
                            }
                            break;
                        default: break;
                    }
                }
                break;
            default: break;
        }
    }
    protected override void InitUI()
    {

    }

    public override void OnOpen(object param)
    {
        // Only the base behaviour runs, so the bound labels are not filled with item data here.
        base.OnOpen(param);

    }
    public override void OnClose(object param)
    {
        base.OnClose(param);
    }

    #endregion

    private void OnSell()
    {
        // Opens the module's UI with id 2, passing no data.
        Module.OpenUI(2, null);
    }

    private void OnShowDetail()
    {
        // Only writes a log line; no detail view is opened.
        Debug.Log("OnShowDetail");
    }

    private void Refresh() 
    {
    }

    /// <summary>
    /// Node names the labels must carry in the prefab to be bound.
    /// </summary>
    public static class ComponentName
    {
        /// <summary>
        /// The switch compares these strings case-sensitively, so prefab node names must match them
        /// exactly.
        /// </summary>
        public const string Name = "item_name";
        public const string Number = "item_number";
        public const string Property = "item_property";
        public const string Desc = "item_desc";
        public const string Price = "item_price";
    }

}
