/*
 * Shows one plot entry as a list item. Widget assembly keeps a reference to the name label and to
 * the UIIcon on the "goods_icon" sprite. SetContentImpl then passes PlotData content to
 * UpdateDetail, which writes the plot's icon id and name into those widgets. Assembly must happen
 * before content is set.
 */
using UnityEngine;

public class EquipDropFromItem : ASUIItemBase {

    public override void SetContentImpl(object content) {
        if (null == content) {
            return;
        }
        // Content other than PlotData is ignored, and the item keeps its previous display.
        if (content is PlotData) {
            UpdateDetail(content as PlotData);
        }
    }

    UIIcon itemIcon;

    UILabel itemName;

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
                // Every label is taken as the name label, so the prefab is expected to have only
                // one.
                itemName = lw.lable;
                break;
            case DynamicUIControlData.WidgetType.ProgressBar:
                break;
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget spw = widget as SUISpriteWidget;
                // Sprites with any other name are ignored, so only the one named "goods_icon"
                // supplies the icon.
                switch (spw.sprite.name) {
                    case "goods_icon":
                        itemIcon = spw.sprite.GetComponent<UIIcon>();
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Both widgets are used without null checks, so a prefab missing either one would throw here.
    /// </summary>
    void UpdateDetail(PlotData plot) {
        itemIcon.IconID = plot.iconResId;
        itemName.text = plot.PlotName;
    }
}
