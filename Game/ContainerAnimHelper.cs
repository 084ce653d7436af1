/*
 * Animates container items one after another. Each item pops from beginScale down to smallScale
 * and back to normal size, and the next item starts only when the previous one finishes. Each
 * phase uses a TweenScale, or sets the scale at once when its duration is zero or less.
 * itemAnimCompleteEvt fires after each item and OnAllAnimComplete after the last one. Pause stops
 * the chain after the current item, and Continue resumes it.
 */
using System;
using UnityEngine;

public class ContainerAnimHelper
{
    protected SUIFactoryContainer container;
    /// <summary>
    /// Index of the item being animated; currentItem holds its instance for the tween callbacks.
    /// </summary>
    protected int itemIndexToPlay;
    protected ASUIItemBase currentItem;

    /// <summary>
    /// Checked only after an item finishes; it does not halt a tween already running.
    /// </summary>
    protected bool _paused = false;
    
    /// <summary>
    /// Default sequence: 1.2 shrinks to 0.9 over 0.2s, then grows to 1 over 0.1s.
    /// </summary>
    public float beginScale = 1.2f;
    public float smallScale = 0.9f;

    public float scaleToSmallTime = 0.2f;
    public float scaleToNormalTime = 0.1f;

    public ContainerAnimHelper(SUIFactoryContainer container)
    {
        this.container = container;
        
    }

    public event SteinSimpleDele OnAllAnimComplete;

    public event ItemAnimCompleteDele itemAnimCompleteEvt;

    /// <summary>
    /// Hides every item from the current index onward at the begin scale so that they appear one at
    /// a time.
    /// </summary>
    public virtual void PrepareItem()
    {
        for (int i = itemIndexToPlay; i < container.Count; ++i)
        {
            var item = container.GetItem(i);
            item.transform.localScale = new Vector3(beginScale, beginScale, beginScale);
            NGUITools.SetActive(item.gameObject, false);
        }
    }

    public void Begin()
    {
        itemIndexToPlay = 0;

        // An empty container reports completion immediately.
        if (container.Count < 1)
        {
            if (OnAllAnimComplete != null)
            {
                OnAllAnimComplete();
            }

            return;
        }

        PrepareItem();
        ScaleToSmall();
    }

    protected virtual void ScaleToSmall()
    {
        currentItem = container.GetItem(itemIndexToPlay);

        // When the container gives no item for the index, the sequence ends.
        if (currentItem == null)
        {
            InvokeAllCompleteEvent();
            return;
        }

        NGUITools.SetActive(currentItem.gameObject, true);
        // Reposition after activating, so the layout includes the item that just appeared.
        container.Reposition();

        
        if ( scaleToSmallTime <= 0 )
        {
            currentItem.gameObject.transform.localScale = new Vector3(smallScale, smallScale, smallScale);
            OnScaleToSmallFinished();
        }
        else
        {
            TweenScale tween = TweenScale.Begin(currentItem.gameObject, scaleToSmallTime, new Vector3(smallScale, smallScale, smallScale));
            // The third argument makes the callback one-shot, so a reused tween component does not
            // call it again on a later run.
            EventDelegate.Add(tween.onFinished, OnScaleToSmallFinished, true);
        }
    }

    protected virtual void OnScaleToSmallFinished()
    {
        if ( scaleToNormalTime <= 0 )
        {
            currentItem.gameObject.transform.localScale = Vector3.one;
            OnScaleToNormalFinished();
        }
        else
        {
            TweenScale tween = TweenScale.Begin(currentItem.gameObject, scaleToNormalTime, Vector3.one);
            EventDelegate.Add(tween.onFinished, OnScaleToNormalFinished, true);
        } 
    }


    /// <summary>
    /// The item event fires even when paused; the pause only prevents the next item from starting.
    /// </summary>
    protected virtual	void OnScaleToNormalFinished()
    {
        if ( itemAnimCompleteEvt != null )
        {
            itemAnimCompleteEvt(currentItem);
        }

        if ( _paused )
        {
            return;
        }

        NextScale();
        
    }

    protected void InvokeAllCompleteEvent()
    {
        if ( OnAllAnimComplete != null )
        {
            OnAllAnimComplete();
        }
    }

    /// <summary>
    /// Advances by one; the end of the list is detected by ScaleToSmall getting no item.
    /// </summary>
    public virtual void NextScale()
    {
        itemIndexToPlay++;
        ScaleToSmall();
    }

    public	void Pause()
    {
        _paused = true;
    }

    public virtual	void Continue()
    {
        _paused = false;
        NextScale();
    }

    /// <summary>
    /// Restarts from index 0 and halts any running tween, but does not restore item scales or
    /// visibility.
    /// </summary>
    public void Reset()
    {
        itemIndexToPlay = 0;

        if ( currentItem != null )
        {
            Stop();
            currentItem = null;
        }

        _paused = false;
    }

    public void Stop()
    {
        if ( currentItem == null )
            return;


        // Detaches both phase callbacks and freezes the tween at its current scale by setting
        // start and end to it before disabling.
        var tween = currentItem.GetComponent<TweenScale>();
        if ( tween != null )
        {
            EventDelegate.Remove(tween.onFinished, OnScaleToSmallFinished);
            EventDelegate.Remove(tween.onFinished, OnScaleToNormalFinished);
            tween.SetStartToCurrentValue();
            tween.SetEndToCurrentValue();
            tween.enabled = false;
        }
    }
}
