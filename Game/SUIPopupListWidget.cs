/*
 * Holds a widget's UIPopupList and, when the control data names a value-change handler, registers
 * that method on the owner. Release clears the change list.
 */
using UnityEngine;

public class SUIPopupListWidget : ASteinUIWidgetBase
{
    public UIPopupList popupList;

    public SUIPopupListWidget(DynamicUIControlData data, WidgetOwner owner) : base(data, owner)
    {
    }

    protected override void Init(DynamicUIControlData data, WidgetOwner owner)
    {
        popupList = data.widget.GetComponent<UIPopupList>();

        if (null == popupList)
        {
            Debug.Log("SUIPopupListWidget Init Failed! owner[" + owner.name + "] widget[" + data.widget.name + "]");
            return;
        }

        if (!string.IsNullOrEmpty(data.OnValueChange))
        {
            // The handler is given by name and resolved on owner through EventDelegate, so the
            // name must match a method there.
            popupList.onChange.Add(new EventDelegate(owner, data.OnValueChange));
        }
    }

    public override void Release()
    {
        // Clears all change delegates, including any not added here.
        popupList.onChange.Clear();
    }
}
