// Replaces NGUI: UIPanel, a drawing layer of widgets with its depth, alpha and clipping rectangle.
using UnityEngine;

public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth = 0;
    /// <summary>Visible area of a clipped panel: x, y centre and z, w size, in the panel's local space (zero size: not clipped).</summary>
    [SerializeField] Vector4 mClipRange = Vector4.zero;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }
}
