/*
 * Wraps the SUIItemContainer component on a widget, forwarding prefab and content calls to it and
 * clearing it on release. When the component is missing, SetContents does nothing.
 */
using UnityEngine;

public class SUIContainerWidget : ASteinUIWidgetBase
{
    public SUIItemContainer itemContainer;

    public SUIContainerWidget(DynamicUIControlData data, WidgetOwner owner) : base(data, owner)
    {
    }

    public SUIFactoryContainer container
    {
        get
        {
            // Yields null when the component is a plain SUIItemContainer rather than a
            // SUIFactoryContainer.
            return this.itemContainer as SUIFactoryContainer;
        }
    }

    protected override void Init(DynamicUIControlData data, WidgetOwner owner)
    {
        itemContainer = data.widget.GetComponent<SUIItemContainer>();

        if (null == itemContainer)
        {
            Debug.Log("SUIContainerWidget Init Failed! owner[" + owner.name + "] widget[" + data.widget.name + "]");
            return;
        }
    }

    public void SetPrefab(ASUIItemBase prefab)
    {
        // Requires the component to be a SUIFactoryContainer, since only that type takes a prefab.
        container.SetPrefab(prefab);
    }

    public void SetContents(object[] contents, int length = -1)
    {
        if (null == itemContainer)
        {
            return;
        }
        
        itemContainer.SetContents(contents, length);
    }

    public override void Release()
    {
        if (itemContainer != null)
        {
            // Clear removes every item before Release empties the container's own state. Nulling
            // the field turns later SetContents calls into no-ops.
            itemContainer.Clear();

            itemContainer.Release();
            itemContainer = null;
        }
    }
}
