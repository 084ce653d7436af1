/*
 * Tweens the item from a start to an end position and raises OnPopupEvent when the tween finishes.
 * PopUp stores the payload through the overridable SetData and sets up the TweenPosition component
 * with its finish callback on the first call only. It then places the item at startPos and starts
 * the tween.
 */
using UnityEngine;

public class UIPopUpItem : MonoBehaviour
{
    private bool _isInitTween;
    protected TweenPosition _tweenPos;
    private object _data;

    public delegate void UIPopupItemEvent(UIPopUpItem go);

    public event UIPopupItemEvent OnPopupEvent;

    private void InvokeItemEvent()
    {
        if (OnPopupEvent != null)
        {
            OnPopupEvent(this);
        }
    }

    protected virtual void InitTweenSetting()
    {
        _tweenPos = NGUITools.AddMissingComponent<TweenPosition>(this.gameObject);
        _tweenPos.SetOnFinished(OnTweenPositionOK);
    }

    private void OnTweenPositionOK()
    {
        InvokeItemEvent();
    }

    public void PopUp(PopUpItemData itemData)
    {
        SetData(itemData);

        // The flag limits InitTweenSetting to the first PopUp of each item; later pop-ups reuse
        // the same tween setup.
        if (!_isInitTween)
        {
            _isInitTween = true;
            InitTweenSetting();
        }

        StartPopUp(itemData.startPos, itemData.endPos, itemData.tweenTime);
    }

    protected virtual void StartPopUp(Vector3 startPos, Vector3 endPos, float time = 1f)
    {
        transform.position = startPos;
        TweenPosition.Begin(gameObject, time, endPos);
    }

    public void Stop()
    {

    }

    public object Data
    {
        get { return _data; }
    }

    protected virtual void SetData(PopUpItemData itemData)
    {
        _data = itemData.data;
    }
}
