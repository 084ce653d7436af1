// Replaces NGUI: UIProgressBar, a 0..1 value shown by a foreground widget and a thumb, reported through onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
    public enum FillDirection
    {
        LeftToRight,
        RightToLeft,
        BottomToTop,
        TopToBottom,
    }

    /// <summary>The bar whose onChange delegates are running.</summary>
    public static UIProgressBar current;

    public delegate void OnDragFinished();

    public List<EventDelegate> onChange = new List<EventDelegate>();
    /// <summary>Run when a drag on the bar ends; nothing drags the bar here.</summary>
    public OnDragFinished onDragFinished;
    public Transform thumb;

    [SerializeField] protected UIWidget mBG;
    [SerializeField] protected UIWidget mFG;
    [SerializeField] protected float mValue = 1f;
    [SerializeField] protected FillDirection mFill = FillDirection.LeftToRight;

    public UIWidget foregroundWidget
    {
        get { return mFG; }
    }

    public FillDirection fillDirection
    {
        get { return mFill; }
        set
        {
            if (mFill == value) return;
            mFill = value;
            ForceUpdate();
        }
    }

    /// <summary>Clamped to 0..1; a change runs onChange (with current set) and updates the drawing.</summary>
    public float value
    {
        get { return mValue; }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mValue == val) return;
            mValue = val;
            UIProgressBar before = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = before;
            ForceUpdate();
        }
    }

    /// <summary>Alpha of the foreground, background and thumb widgets.</summary>
    public float alpha
    {
        get
        {
            if (mFG != null) return mFG.alpha;
            if (mBG != null) return mBG.alpha;
            return 1f;
        }
        set
        {
            if (mFG != null) mFG.alpha = value;
            if (mBG != null) mBG.alpha = value;
            if (thumb != null)
            {
                UIWidget w = thumb.GetComponent<UIWidget>();
                if (w != null) w.alpha = value;
            }
        }
    }

    protected void Start()
    {
        ForceUpdate();
    }

    bool isInverted { get { return mFill == FillDirection.RightToLeft || mFill == FillDirection.TopToBottom; } }
    bool isHorizontal { get { return mFill == FillDirection.LeftToRight || mFill == FillDirection.RightToLeft; } }

    /// <summary>Fills the foreground sprite to the value and puts the thumb at the filled edge.</summary>
    public virtual void ForceUpdate()
    {
        if (mFG != null)
        {
            UIBasicSprite sprite = mFG as UIBasicSprite;
            if (sprite != null) sprite.fillAmount = mValue;
        }

        if (thumb != null && (mFG != null || mBG != null))
        {
            Vector3[] corners = (mFG != null ? mFG : mBG).worldCorners;
            float v = isInverted ? 1f - mValue : mValue;
            Vector3 pos;
            if (isHorizontal)
            {
                Vector3 left = Vector3.Lerp(corners[0], corners[1], 0.5f);
                Vector3 right = Vector3.Lerp(corners[3], corners[2], 0.5f);
                pos = Vector3.Lerp(left, right, v);
            }
            else
            {
                Vector3 bottom = Vector3.Lerp(corners[0], corners[3], 0.5f);
                Vector3 top = Vector3.Lerp(corners[1], corners[2], 0.5f);
                pos = Vector3.Lerp(bottom, top, v);
            }
            thumb.position = pos;
        }
    }
}
