/*
 * Fills a container with items made from one prefab through an SUIItemFactory, giving each item
 * one entry of a content array. SetPrefab must run before SetContents so the factory exists. With
 * createStep at zero or below, all items are made and filled at once. Otherwise Create fills
 * createStep items immediately and Update continues in the same batches each frame until the
 * target length is reached. Surplus items are removed and handed back to the factory, and
 * OnCreateComplete is raised when the target is reached.
 */
using UnityEngine;

public class SUIFactoryContainer : SUIItemContainer
{
    protected SUIItemFactory _factory;
    
    [HideInInspector]
    public int createStep;

    /// <summary>
    /// Next index to fill; creation continues while it is below _finalLength.
    /// </summary>
    protected int _createIndex;

    protected int _finalLength;

    protected object[] _contents;

    protected int updateFrameCount;
    protected readonly int UPDATE_FRAME_INTERVAL = 1;

    public event SteinSimpleDele OnCreateComplete;

    /// <summary>
    /// Each read counts a frame and returns true once the count reaches UPDATE_FRAME_INTERVAL, then
    /// resets the count. With the interval of 1, every read returns true.
    /// </summary>
    protected bool CanUpdateCreate
    {
        get
        {
            updateFrameCount++;
            if (updateFrameCount >= UPDATE_FRAME_INTERVAL)
            {
                updateFrameCount = 0;
                return true;
            }
            return false;
        }
    }

    protected bool _needCreateStep
    {
        get
        {
            return _createIndex < _finalLength;
        }
    }

    protected override void Init()
    {
        base.Init();
        InitFactory();
    }

    protected void InitFactory()
    {
    }

    public void SetPrefab(ASUIItemBase prefab)
    {
        _factory = new SUIItemFactory(prefab);
        if (prefab != null)
        {
            // The base class renames items from prefabName plus a three-digit index when it sorts.
            prefabName = prefab.name;
        }
    }

    public override void SetContents(object[] contents, int length = -1)
    {
        _createIndex = 0;
        // contents must not be null, because its Length is read here.
        _finalLength = contents.Length;
        if (length > 0)
        {
            // Takes length, so extra slots get null content and contents past it are left out.
            _finalLength = length;
        }


        _contents = contents;

        // A createStep of zero or below fills every item in this call; any positive value spreads
        // the work over Update calls.
        if (createStep <= 0)
        {
            for (int i = 0; i < _finalLength; i++)
            {
                var item = GetItem(i);
                if (item == null)
                {
                    item = _factory.InstantiateItem();
                    if (item == null)
                    {
                        Debug.LogWarning("SUIFactoryContainer [" + name + "] instantiat item failed");
                        continue;
                    }
                    NGUITools.SetLayer(item.gameObject, gameObject.layer);

                    AddItem(item, false);
                }
                if (item != null)
                {
                    if (i >= 0 && i < contents.Length)
                    {
                        item.SetContent(contents[i]);
                    }
                    else
                    {
                        item.SetContent(null);
                    }
                }
            }
            // On this path the event fires before surplus items are trimmed and before sorting
            // runs.
            if (OnCreateComplete != null)
            {
                OnCreateComplete();
            }
            if (itemList.Count > _finalLength)
            {
                // RemoveItem shrinks the list, so index i always holds the next surplus item and i
                // never needs to advance. With 7 items and a length of 5, index 5 is removed
                // twice.
                int i = _finalLength;
                while (i < itemList.Count)
                {
                    RemoveItem(i, false);
                }
            }

            if (AutoSort)
            {
                Sort();
            }
            // Marks creation as done so Update does not call Create again.
            _createIndex = _finalLength;
        }
        else
        {
            Create();
        }
    }

    void Update()
    {
        // The short-circuit keeps the frame counter from advancing while nothing is pending.
        if (_needCreateStep && CanUpdateCreate)
        {
            Create();
        }
    }

    protected void Create()
    {
        // Caps the batch at createStep items. With 10 to fill and a step of 4, the batches cover
        // 0-3, 4-7, then 8-9.
        int endIndex = _finalLength - _createIndex > createStep ? _createIndex + createStep : _finalLength;
        for (int i = _createIndex; i < endIndex; i++)
        {
            // Indexes beyond the contents array get null content, which covers a length larger
            // than contents.Length.
            object perContent = i >= 0 && i < _contents.Length ? _contents[i] : null;

            var item = GetItem(i);
            if (item == null)
            {
                item = _factory.InstantiateItem();
                if (item == null)
                {
                    Debug.LogWarning("SUIFactoryContainer [" + name + "] instantiat item failed");
                    continue;
                }
                NGUITools.SetLayer(item.gameObject, gameObject.layer);
                AddItem(item, false);
            }
            item.SetContent(perContent);


            _createIndex++;

            if (_createIndex >= _finalLength)
            {
                if (OnCreateComplete != null)
                {
                    OnCreateComplete();
                }
            }
        }

        if (itemList.Count > _finalLength)
        {
            int i = _finalLength;
            while (i < itemList.Count)
            {
                RemoveItem(i, false);
            }
        }

        if (AutoSort)
        {
            Sort();
        }
    }

    /// <summary>
    /// Does nothing when index is outside the current item list.
    /// </summary>
    public void SetContent(int index, object content)
    {
        ASUIItemBase item = GetItem(index);
        if (item == null)
            return;

        item.SetContent(content);
    }

    public int Count
    {
        get
        {
            return itemList.Count;
        }
    }

    /// <summary>
    /// Replaces the base behavior, so removed items go back to the factory instead of being
    /// destroyed, and no EVT_REMOVE event is sent. With no factory, nothing is done with them.
    /// </summary>
    protected override void OnItemRemove(ASUIItemBase item)
    {
        if (_factory != null)
        {
            _factory.Recycle(item);
        }
    }

    public override void Release()
    {
        base.Release();

        if (_factory != null)
        {
            _factory.Release();
            _factory = null;
        }
    }
}
