// Replaces NGUI: UIRect, the common base of widgets and panels (alpha inherited from the parent rectangle).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    UIRect mParent;
    Transform mParentTrans;
    bool mParentFound;

    public abstract float alpha { get; set; }

    /// <summary>The nearest UIRect above this one; cached until the direct parent changes or ParentHasChanged is called.</summary>
    UIRect parent
    {
        get
        {
            Transform t = transform.parent;
            if (!mParentFound || !ReferenceEquals(t, mParentTrans))
            {
                mParentFound = true;
                mParentTrans = t;
                mParent = t != null ? NGUITools.FindInParents<UIRect>(t) : null;
            }
            return mParent;
        }
    }

    /// <summary>Own alpha multiplied by the alpha of every parent rectangle.</summary>
    public float finalAlpha
    {
        get
        {
            UIRect p = parent;
            return p != null ? p.finalAlpha * alpha : alpha;
        }
    }

    /// <summary>Forgets the cached parent, after an object above this one has been moved in the hierarchy.</summary>
    public virtual void ParentHasChanged()
    {
        mParentFound = false;
        mParent = null;
        mParentTrans = null;
    }
}
