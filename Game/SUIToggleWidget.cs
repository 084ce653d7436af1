/*
 * Holds a widget's UIToggle and registers the owner method that the control data names for value
 * changes. Release clears that change list.
 */
using UnityEngine;

public class SUIToggleWidget : ASteinUIWidgetBase
{
    public UIToggle toggle;

    public SUIToggleWidget(DynamicUIControlData data, WidgetOwner owner) : base(data, owner)
    {
    }

    protected override void Init(DynamicUIControlData data, WidgetOwner owner)
    {
        toggle = data.widget.GetComponent<UIToggle>();

        if (null == toggle)
        {
            Debug.Log("SUIToggleWidget Init Failed! owner[" + owner.name + "] widget[" + data.widget.name + "]");
            return;
        }

        if (!string.IsNullOrEmpty(data.OnValueChange))
        {
            // The handler is given by name and resolved on owner through EventDelegate, so the
            // name must match a method there.
            toggle.onChange.Add(new EventDelegate(owner, data.OnValueChange));
        }
    }

    public override void Release()
    {
        // Clears every change delegate on the toggle, including any not added here.
        toggle.onChange.Clear();
    }
}
