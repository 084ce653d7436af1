// Replaces NGUI: UIScrollView, moves its content inside the clipped area of its panel.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    Vector3 mStartPos;
    bool mStartSet;
    Bounds mBounds;
    bool mCalculatedBounds;

    void Awake()
    {
        CaptureStart();
    }

    void CaptureStart()
    {
        if (mStartSet) return;
        mStartSet = true;
        mStartPos = transform.localPosition;
    }

    /// <summary>Bounds of the content widgets in the scroll view's local space.</summary>
    Bounds bounds
    {
        get
        {
            if (!mCalculatedBounds)
            {
                mCalculatedBounds = true;
                mBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
            }
            return mBounds;
        }
    }

    /// <summary>How far the content can move on each axis: content size beyond the panel's clipped area.</summary>
    Vector2 scrollRange
    {
        get
        {
            Vector3 size = bounds.size;
            UIPanel panel = GetComponent<UIPanel>();
            Vector4 clip = panel != null ? panel.baseClipRegion : Vector4.zero;
            return new Vector2(Mathf.Max(0f, size.x - clip.z), Mathf.Max(0f, size.y - clip.w));
        }
    }

    public void InvalidateBounds()
    {
        mCalculatedBounds = false;
    }

    /// <summary>Refreshes the content bounds after the content changed.</summary>
    public void UpdatePosition()
    {
        InvalidateBounds();
        CaptureStart();
    }

    public void MoveRelative(Vector3 relative)
    {
        CaptureStart();
        transform.localPosition += relative;
    }

    /// <summary>Positions the content: x 0 shows its left edge, 1 its right edge; y 0 its top, 1 its bottom.</summary>
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        CaptureStart();
        Vector2 range = scrollRange;
        Vector3 pos = mStartPos;
        pos.x -= Mathf.Clamp01(x) * range.x;
        pos.y += Mathf.Clamp01(y) * range.y;
        pos.z = transform.localPosition.z;
        transform.localPosition = pos;
    }

    public void ResetPosition()
    {
        InvalidateBounds();
        SetDragAmount(0f, 0f, false);
    }

    /// <summary>Moves the content back so that it does not scroll past its ends; returns whether it moved.</summary>
    public bool RestrictWithinBounds(bool instant)
    {
        CaptureStart();
        Vector2 range = scrollRange;
        Vector3 pos = transform.localPosition;
        Vector3 target = pos;
        target.x = Mathf.Clamp(pos.x, mStartPos.x - range.x, mStartPos.x);
        target.y = Mathf.Clamp(pos.y, mStartPos.y, mStartPos.y + range.y);
        if (target == pos) return false;
        transform.localPosition = target;
        return true;
    }
}
