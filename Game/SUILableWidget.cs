/*
 * Exposes the text of a widget's UILabel through Text. Init logs an error when the widget has no
 * UILabel, and Release has nothing to undo.
 */
using UnityEngine;

public class SUILableWidget : ASteinUIWidgetBase
{
    public UILabel lable;

    public SUILableWidget(DynamicUIControlData data, WidgetOwner owner) : base(data, owner)
    {
    }

    protected override void Init(DynamicUIControlData data, WidgetOwner owner)
    {
        lable = data.widget.GetComponent<UILabel>();

        if (null == lable)
        {
            Debug.LogError("SUILableWidget Init Failed!! owner["+owner.name+"]widget["+data.widget.name+"]");
            return;
        }
    }

    /// <summary>
    /// Requires a UILabel found at Init, since both accessors go straight to lable.
    /// </summary>
    public string Text 
    {
        get
        {
            return lable.text;
        }

        set
        {
            lable.text = value;
        }
    }

    public override void Release()
    {
    }
}
