/*
 * Holds the UISprite of a widget for direct use by the owner. Init logs an error when none is
 * found, and Release has nothing to undo.
 */
using UnityEngine;

public class SUISpriteWidget : ASteinUIWidgetBase
{
    public UISprite sprite;

    public SUISpriteWidget(DynamicUIControlData data, WidgetOwner owner) : base(data, owner)
    {
    }

    protected override void Init(DynamicUIControlData data, WidgetOwner owner)
    {
        sprite = data.widget.GetComponent<UISprite>();

        if (null == sprite)
        {
            Debug.LogError("SUILableWidget Init Failed!! owner["+owner.name+"]widget["+data.widget.name+"]");
            return;
        }
    }

    public override void Release()
    {
    }
}
