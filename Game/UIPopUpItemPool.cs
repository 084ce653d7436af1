/*
 * Queues popup requests and shows them one at a time, at least PopUpInterval seconds apart,
 * reusing item objects from a closed pool. PopUp only buffers data; Update drains the buffer, and
 * OnPopUp takes an item from the pool or instantiates the prefab, moves it under OpenedParent and
 * starts it. When the item raises its finish event, the pool passes it to OnPopupEvent subscribers
 * and parks the item, inactive, under ClosedParent. _openList and _closeList track which items are
 * on show and which are free.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPopUpItemPool : MonoBehaviour
{
    private const float PopUpInterval = 0.1f;
    public UIPopUpItem ItemPrefab;

    public GameObject OpenedParent;

    public GameObject ClosedParent;

    public delegate void UIPopupItemEvent(UIPopUpItem go);

    public event UIPopupItemEvent OnPopupEvent;

    private void SetParent(GameObject go, GameObject parent)
    {
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.identity;
    }

    private void InvokeItemEvent(UIPopUpItem go)
    {
        if (OnPopupEvent != null)
            OnPopupEvent(go);
    }

    private List<UIPopUpItem> _closeList = new List<UIPopUpItem>();
    private List<UIPopUpItem> _openList = new List<UIPopUpItem>();

    /// <summary>
    /// Returns a pooled item without removing it from _closeList; AddItem does that removal, so the
    /// two calls must run together.
    /// </summary>
    private UIPopUpItem GetItemGO()
    {
        UIPopUpItem item = null;
        if (_closeList.Count > 0)
            item = _closeList[0];
        else
        {
            item = CreateItemGO();
        }

        return item;
    }

    private UIPopUpItem CreateItemGO()
    {
        GameObject tempGo = Instantiate(ItemPrefab.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
        UIPopUpItem itemBase = tempGo.AddMissingComponent<UIPopUpItem>();
        return itemBase;
    }

    public void PopUp(PopUpItemData pData)
    {
        PushToBuffer(pData);
    }

    private void OnPopUp(PopUpItemData pData)
    {
        UIPopUpItem item = GetItemGO();
        AddItem(item);
        // Unsubscribing first keeps a reused item from calling OnTweenPositionOK twice.
        item.OnPopupEvent -= OnTweenPositionOK;
        item.OnPopupEvent += OnTweenPositionOK;
        item.PopUp(pData);
    }

    private void AddItem(UIPopUpItem item)
    {
        SetParent(item.gameObject, OpenedParent);
        NGUITools.SetActive(item.gameObject, true);
        _closeList.Remove(item);
        _openList.Add(item);
    }

    private void RemoveItem(UIPopUpItem item)
    {
        SetParent(item.gameObject, ClosedParent);
        NGUITools.SetActive(item.gameObject, false);
        _openList.Remove(item);
        _closeList.Add(item);
    }

    private void OnTweenPositionOK(UIPopUpItem item)
    {
        item.OnPopupEvent -= OnTweenPositionOK;
        InvokeItemEvent(item);
        RemoveItem(item);
    }

    public void Clear(bool closeTweeningItem = false)
    {
        BufferClear();
        if (closeTweeningItem)
        {
            int x = _openList.Count;
            // Walks backwards because OnTweenPositionOK removes each item from _openList;
            // subscribers still receive the event for every stopped item.
            for (int i = x - 1; i >= 0; i--)
            {
                UIPopUpItem item = _openList[i];
                item.Stop();
                OnTweenPositionOK(item);
            }
        }
    }

    #region Buffer

    private BetterList<PopUpItemData> _popupBuffer = new BetterList<PopUpItemData>();
    private bool _needUpdate;

    private void PushToBuffer(PopUpItemData data)
    {
        _popupBuffer.Add(data);
        _needUpdate = true;
    }

    private void PopupFromBuffer()
    {
        if (_popupBuffer.size <= 0)
            return;
        PopUpItemData data = _popupBuffer[0];
        _popupBuffer.RemoveAt(0);
        // When this was the last entry, BufferClear resets _leftTime to 0, so the next pushed item
        // appears on the next Update instead of waiting.
        _needUpdate = _popupBuffer.size > 0;
        if (!_needUpdate)
        {
            BufferClear();
        }
        OnPopUp(data);
    }

    private void Start()
    {
        BufferClear();
    }

    private void Update()
    {
        if (!_needUpdate)
            return;
        // Example: three items pushed in one frame with _leftTime at 0 appear on the next frame,
        // then about 0.1 and 0.2 seconds later.
        _leftTime -= Time.deltaTime;
        if (_leftTime > 0)
            return;
        PopupFromBuffer();
        _leftTime = PopUpInterval;
    }

    private void BufferClear()
    {
        _popupBuffer.Clear();
        _needUpdate = false;
        _leftTime = 0;
    }

    public bool IsHaveBufferItem
    {
        get { return _popupBuffer.size > 0; }
    }

    private float _leftTime;
    #endregion
}
