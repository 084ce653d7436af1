/*
 * List item that shows or hides a single sprite, which it picks up during assembly.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class ListItem_OneSprite : ASUIItemBase
{
    private UISprite sprite;

    /// <summary>
    /// true or a nonzero int shows the sprite, false or 0 hides it; a string renames the sprite's
    /// GameObject instead.
    /// </summary>
    public override void SetContentImpl(object content)
    {
        if ( content is bool )
        {
            NGUITools.SetActive(sprite.gameObject, (bool)content);
        }
        else if ( content is int )
        {
            NGUITools.SetActive(sprite.gameObject, (int) content != 0);
        }
        else if ( content is string )
        {
            sprite.name = content as string;
        }
    }

	public override	void OnAutoWidgetAssebled(DynamicUIControlData.WidgetType widgetType, ASteinUIWidgetBase widget)
	{
		base.OnAutoWidgetAssebled(widgetType, widget);
		switch ( widgetType )
		{
			case DynamicUIControlData.WidgetType.Sprite:

				SUISpriteWidget sw = widget as SUISpriteWidget;
				sprite = sw.sprite;

				break;
		}
	}
}
