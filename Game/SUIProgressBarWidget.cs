/*
 * Binds a widget's UIProgressBar to owner methods named in the control data, one for value changes
 * and one for the end of a drag. Release clears the change list and drops the drag-finished
 * delegate.
 */
using UnityEngine;

public class SUIProgressBarWidget : ASteinUIWidgetBase
{
    public UIProgressBar progressbar;

    public SUIProgressBarWidget(DynamicUIControlData data, WidgetOwner owner) : base(data, owner)
    {
    }

    protected override void Init(DynamicUIControlData data, WidgetOwner owner)
    {
        progressbar = data.widget.GetComponent<UIProgressBar>();

        if (null == progressbar)
        {
            Debug.Log("SUIProgressBarWidget Init Failed! owner[" + owner.name + "] widget[" + data.widget.name + "]");
            return;
        }

        if (!string.IsNullOrEmpty(data.OnValueChange))
        {
            progressbar.onChange.Add(new EventDelegate(owner, data.OnValueChange));
        }

        if (!string.IsNullOrEmpty(data.OnPbDrageComplete))
        {
            // The drag-complete handler runs when a drag on the progress bar finishes.
            EventDelegate dragComplete = new EventDelegate(owner, data.OnPbDrageComplete);
            // onDragFinished is a plain delegate, so the lambda wraps the EventDelegate in order
            // to run it.
            progressbar.onDragFinished += () => dragComplete.Execute();
        } 
    }


    public override void Release()
    {
        progressbar.onChange.Clear();
        // Assigning null removes the lambda along with any other drag-finished handlers.
        progressbar.onDragFinished = null;
    }
}
