/*
 * A server-selection list row. As the layout assembles, its labels are bound by object name;
 * SetContentImpl then writes a ServerData's id, name and status into them, and a click raises the
 * ClickItem item event. Binding has to finish before content is set, because SetContentImpl uses
 * the labels without null checks.
 */
using UnityEngine;

/// <summary>
/// 主菜单 选服 列表项 
/// </summary>
public class ListItem_Server : ASUIItemBase
{
    /// <summary>
    /// Each label stays null unless the layout holds a label with exactly the matching name, and
    /// SetContentImpl then throws on it.
    /// </summary>
    private UILabel Label_serverId;
    private UILabel Label_serverName;
    private UILabel Label_state;

    public enum ServerListItemEvent
    {
        ClickItem,
    }

    #region Get/Set

    public ServerData itemData;

    #endregion

    /// <summary>
    /// Content other than ServerData is ignored and the row keeps its last values.
    /// </summary>
    public override void SetContentImpl(object content)
    {
        if (content is ServerData)
        {
            itemData = content as ServerData;
            Label_serverId.text = itemData.id.ToString();
            // name is dereferenced, so a server with a null name throws here.
            Label_serverName.text = itemData.name.ToString();
            Label_state.text = itemData.status.ToString();
        }
    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);

        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                {
                    SUILableWidget labWidget = widget as SUILableWidget;
                    // Labels with any other name are ignored.
                    switch (labWidget.lable.name)
                    {
                        case "Label_serverId":
                            Label_serverId = labWidget.lable;
                            break;

                        case "Label_serverName":
                            Label_serverName = labWidget.lable;
                            break;

                        case "Label_state":
                            Label_state = labWidget.lable;
                            break;
                    }
                }
                break;
        }
    }

    private void ServerItemClick()
    {
        // The enum member's value 0 is sent as the item event id, so listeners compare against
        // ClickItem cast to int.
        InvokeItemEvent((int)ServerListItemEvent.ClickItem);
    }
}
