/*
 * Keeps an ordered list of UI items under this transform and lays them out through an attached
 * UIGrid or UITable. On Awake it collects the items already among its children. AddItem and
 * RemoveItem keep each item's id equal to its list position, wire its events into OnItemEvent and
 * report changes through UpdateListner. Sorting uses defaultComparer when it is set, renames items
 * by position and then repositions the grid or table. Subclasses change how content is assigned
 * and what happens to removed items.
 */
using System.Collections.Generic;
using UnityEngine;

public class SUIItemContainer : MonoBehaviour
{
    /// <summary>
    /// These values are the first argument passed to UpdateListner: after Init, after each add, and
    /// on removal through the base OnItemRemove.
    /// </summary>
    public const int EVT_INIT = 0;
    public const int EVT_ADD = 1;
    public const int EVT_REMOVE = 2;

    public delegate void OnRepositionDele();

    public event UpdateContainerDele UpdateListner;
    public event ASUIItemBase.ItemEventDele OnItemEvent;

    public event OnRepositionDele onReposition;

    protected string prefabName = string.Empty;

    public UIGrid mGrid;
    public UITable mTable;

    public bool AutoSort;

    protected List<ASUIItemBase> itemList = new List<ASUIItemBase>();

    private bool inited;

    public IComparer<ASUIItemBase> defaultComparer;

    /// <summary>
    /// Orders null items first, then the rest by ascending id.
    /// </summary>
    protected class DefaultComparer : IComparer<ASUIItemBase>
    {
        public int Compare(ASUIItemBase x, ASUIItemBase y)
        {
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                if (y == null)
                {
                    return 1;
                }

                return x.id.CompareTo(y.id);
            }
        }
    }

    private void DispatchUpdateEvent(int evt, ASUIItemBase item)
    {
        if (UpdateListner != null)
        {
            UpdateListner(evt, item);
        }
    }


    protected void OnReposition()
    {
        if (onReposition != null)
        {
            onReposition();
        }
    }

    /// <summary>
    /// Hooks the grid and table reposition callbacks to onReposition before collecting the
    /// children.
    /// </summary>
    protected virtual void Init()
    {
        if (mGrid != null)
        {
            mGrid.onReposition = OnReposition;
        }

        if (mTable != null)
        {
            mTable.onReposition = OnReposition;
        }
        CollectChildItem();

        inited = true;

        //AddItemEvent注册事件, Grid.listner 必须初始化之后, 在下面分发
        DispatchUpdateEvent(EVT_INIT, null);
    }

    void Awake()
    {
        // The flag keeps Init from running twice.
        if (!inited)
        {
            Init();
        }
    }

    protected void CollectChildItem()
    {
        // Only children carrying an ASUIItemBase are collected, in transform order.
        foreach (Transform trans in transform)
        {
            ASUIItemBase item  = trans.GetComponent<ASUIItemBase>();

            if (item != null)
            {
                item.OnCreate();

                AddItem(item, false);
            }
        }

        if (AutoSort)
        {
            Sort();
        }

    }

    void Start()
    {

    }

    public void AddItem(ASUIItemBase item, bool immediateSort = true)
    {
        // A duplicate add is ignored, so lifecycle calls and event hooks run once per item.
        if (itemList.Contains(item))
        {
            return;
        }

        item.OnAdd();

        item.OnItemEvent += DispatchItemEvent;
        itemList.Add(item);
        // Reparents the item and resets its local transform so the layout places it from a known
        // state.
        item.transform.parent = transform;
        item.transform.localPosition = Vector3.zero;
        item.transform.localRotation = Quaternion.identity;
        item.transform.localScale = Vector3.one;
        NGUITools.MarkParentAsChanged(item.gameObject);
        if (AutoSort && immediateSort)
        {
            Sort();
        }
        // Ids are renumbered after sorting so each id equals the item's list index.
        RefreshItemId();

        item.OnPostAdd();

        DispatchUpdateEvent(EVT_ADD, item);
    }

    public virtual void SetContents(object[] contents, int length = -1)
    {
        if (length == -1)
        {
            length = contents.Length;
        }

        // Fills no more items than exist or than contents holds. With 5 items, 3 contents and a
        // length of -1, items 0 to 2 are filled, and the other items keep their old content.
        int end = Mathf.Clamp(length, 0, Mathf.Min(itemList.Count, contents.Length));
        for (int i = 0; i < end; i++)
        {
            ASUIItemBase item = GetItem(i);

            item.SetContent(contents[i]);

            // With AutoSort on, the list is sorted after every single item.
            if (AutoSort)
            {
                Sort();
            }
        }
    }

    public virtual void ClearContents()
    {
        foreach (var item in itemList)
        {
            item.ClearContent();
        }
    }


    private void RefreshItemId()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].id = i;
        }
    }

    private void DispatchItemEvent(int eventOp, ASUIItemBase item)
    {
        if (OnItemEvent != null)
        {
            OnItemEvent(eventOp, item);
        }
    }



    public void RemoveItem(int index, bool immediateSort = true)
    {
        RemoveItem(GetItem(index), immediateSort);
    }

    public void RemoveItem(ASUIItemBase item, bool immediateSort = true)
    {
        if (item == null)
        {
            return;
        }

        item.OnRemove();
        item.OnItemEvent -= DispatchItemEvent;
        itemList.Remove(item);
        if (AutoSort && immediateSort)
        {
            Sort();
        }
        // The remaining items' ids shift down so they stay equal to their positions.
        RefreshItemId();

        item.OnPostRemove();

        OnItemRemove(item);
    }

    public virtual void Clear()
    {
        // Iterates a copy because RemoveItem removes from itemList during the loop.
        List<ASUIItemBase> listCopy = new List<ASUIItemBase>(itemList);
        foreach (var item in listCopy)
        {
            RemoveItem(item, false);
        }
        itemList.Clear();

        if (AutoSort)
        {
            Sort();
        }
    }

    public ASUIItemBase GetItem(int index)
    {
        // Any out-of-range index yields null instead of an exception.
        try
        {
            return itemList[index];
        }
        catch (System.Exception)
        {
            return null;
        }
    }

    public ASUIItemBase FindItem(System.Predicate<ASUIItemBase> match)
    {
        return itemList.Find(match);
    }

    public void Sort()
    {
        Sort(defaultComparer);
    }

    public void Sort(IComparer<ASUIItemBase> comparer)
    {
        // A null comparer leaves the order unchanged, but items are still renamed and
        // repositioned.
        if (comparer != null)
        {
            itemList.Sort(comparer);
        }
        int count = 0;
        foreach (var item in itemList)
        {
            // Names are prefabName plus a three-digit position; with prefabName "Cell", items
            // become Cell000, Cell001 and so on.
            item.name = prefabName + count.ToString("D3");
            count++;
        }
        Reposition();
    }

    protected virtual void OnItemRemove(ASUIItemBase item)
    {
        DispatchUpdateEvent(EVT_REMOVE, item);
        Destroy(item.gameObject);
    }

    public virtual void Reposition()
    {
        // A grid takes precedence, and the table is used only when no grid is set.
        if (mGrid != null)
        {
            mGrid.Reposition();
        }
        else if (mTable != null)
        {
            // Enables the table when NGUITools reports it inactive, before repositioning it.
            if (!NGUITools.GetActive(mTable))
            {
                mTable.enabled = true;
            }
            mTable.Reposition();
        }
    }

    public void PrintItem()
    {
        foreach (var item in itemList)
        {
            Debug.Log("Item[" + item.id + "][" + item.name + "] local pos[" + item.transform.localPosition + "]");
        }
    }

    public virtual void Release()
    {
        // Drops references without removing or destroying the items.
        itemList.Clear();
        defaultComparer = null;
        prefabName = null;
    }

}
