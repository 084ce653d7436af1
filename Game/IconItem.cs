/*
 * One icon cell in an IconGroupItem. Its content is a boxed int icon id applied to a UIIcon. Its
 * sprites are bound by object name during widget assembly. OnSelectIcon raises item event 0, which
 * the parent group treats as a selection.
 */
using UnityEngine;

public class IconItem : ASUIItemBase
{
    public UIIcon heroIcon;
    private UISprite _frameSprite;

    public enum IconClick
    {
        clickItem = 0,
    }

    /// <summary>
    /// The content must be a boxed int, since any other type fails when unboxed.
    /// </summary>
    public override void SetContentImpl(object content)
    {
        //content is iconid
        heroIcon.IconID = (int)content;
    }

    public override void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
    {
        base.OnAutoWidgetAssebled(widgetType, widget);
        switch (widgetType)
        {
            case DynamicUIControlData.WidgetType.Sprite:
            {
                SUISpriteWidget spriteWidget = widget as SUISpriteWidget;
                // Sprites with any other name are ignored.
                switch( spriteWidget.sprite.name )
                {
                    case "Background_heroHead":
                    {
                        heroIcon = spriteWidget.sprite.GetComponent<UIIcon>();
                        break;
                    }
                    case "Background_frame":
                    {
                        _frameSprite = spriteWidget.sprite;
                        break;
                    }
                }
                
                break;
            }
            default:
                break;
        }
    }

    public void OnSelectIcon()
    {
        // Called from the UI with no argument; the parent container receives this item with the
        // event.
        InvokeItemEvent((int)IconClick.clickItem);
    }
}
