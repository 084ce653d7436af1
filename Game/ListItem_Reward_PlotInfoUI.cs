/*
 * Reward list item for the plot info panel that supplies the widget names for its icon and quality
 * border.
 */
using UnityEngine;

public class ListItem_Reward_PlotInfoUI : ListItem_Reward
{
    protected override string WidgetName_Icon
    {
        get
        {
            return "icon_reward";
        }
    }

    protected override string WidgetName_Quality
    {
        get
        {
            return "border_quality";
        }
    }
}
