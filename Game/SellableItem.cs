/*
 * Shows one sellable bag item as an icon, a frame and a count label, filled in when the content
 * set on it is an ItemCell.
 */
using System;
using UnityEngine;

public class SellableItem : ASUIItemBase
{
    private UILabel goodsCount;
    private UISprite goodsFrame;
    private UIIcon goodsIcon;

    public SellableItem()
    {
    }
    /// <summary>
    /// Content of any other type, or null, leaves the widgets as they were.
    /// </summary>
    public override void SetContentImpl(System.Object content)
    {
        ItemCell obj = content as ItemCell;

        if (obj != null)
        {
            SetItemData(obj);
        }
    }

    /// <summary>
    /// Every label widget becomes the count. Sprites are matched by the widget's own name, not the
    /// sprite's.
    /// </summary>
    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Lable:
                SUILableWidget lableWidget = widget as SUILableWidget;
                goodsCount = lableWidget.lable;
                break;
            case DynamicUIControlData.WidgetType.Sprite:
                SUISpriteWidget spriteWidget = widget as SUISpriteWidget;
                switch (spriteWidget.name)
                {
                    case "goods_icon":
                        goodsIcon = spriteWidget.sprite.GetComponent<UIIcon>();
                        break;
                    case "goods_frame":
                        goodsFrame = spriteWidget.sprite;
                        break;
                }
                break;
        }
    }
    void SetItemData(ItemCell itemCell)
    {
        // A single item shows no number: 1 gives an empty label, and 5 gives "5".
        goodsCount.text = (itemCell.ItemNum == 1) ? string.Empty : itemCell.ItemNum.ToString();
        goodsIcon.IconID = itemCell.Data.icon;
        RoleBagCommon.UpdateFrame(itemCell, goodsFrame);
    }
}
