/*
 * Connects a widget's UIInput to owner methods that the control data names, one for submit and one
 * for value change. Release clears both delegate lists.
 */
using UnityEngine;

public class SUIInputWidget : ASteinUIWidgetBase
{
    public UIInput textInput;

    public SUIInputWidget(DynamicUIControlData data, WidgetOwner owner) : base(data, owner)
    {
    }

    protected override void Init(DynamicUIControlData data, WidgetOwner owner)
    {
        textInput = data.widget.GetComponent<UIInput>();

        if (null == textInput)
        {
            Debug.Log("SUIInputWidget Init Failed! owner[" + owner.name + "] widget[" + data.widget.name + "]");
            return;
        }

        if (!string.IsNullOrEmpty(data.OnInputCommit))
        {
            // The handler is given by name and resolved on owner through EventDelegate, so the
            // name must match a method there.
            textInput.onSubmit.Add(new EventDelegate(owner, data.OnInputCommit));
        }
   
        if (!string.IsNullOrEmpty(data.OnValueChange))
        {
            textInput.onChange.Add(new EventDelegate(owner, data.OnValueChange));
        }
    }

    public override void Release()
    {
        // Clears every delegate in both lists, including any added outside this widget.
        textInput.onSubmit.Clear();
        textInput.onChange.Clear();
    }
}
