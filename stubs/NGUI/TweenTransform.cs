// Replaces NGUI: TweenTransform, moves, turns and scales an object from one transform to another.
using UnityEngine;

public class TweenTransform : UITweener
{
    /// <summary>Start transform; when not set, where the object was when the tween began.</summary>
    public Transform from;
    public Transform to;

    Vector3 mStartPos;
    Quaternion mStartRot;
    Vector3 mStartScale;
    bool mStartSet;

    /// <summary>
    /// This stub has no parentWhenFinished, while NGUI's TweenTransform can move the object under
    /// to when finished.
    /// </summary>
    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (to == null) return;
        Transform t = transform;
        Vector3 pos, scale;
        Quaternion rot;
        if (from != null)
        {
            pos = from.position;
            rot = from.rotation;
            scale = from.localScale;
        }
        else
        {
            if (!mStartSet)
            {
                mStartSet = true;
                mStartPos = t.position;
                mStartRot = t.rotation;
                mStartScale = t.localScale;
            }
            pos = mStartPos;
            rot = mStartRot;
            scale = mStartScale;
        }
        t.position = pos * (1f - factor) + to.position * factor;
        t.rotation = Quaternion.Slerp(rot, to.rotation, factor);
        t.localScale = scale * (1f - factor) + to.localScale * factor;
    }

    public static TweenTransform Begin(GameObject go, float duration, Transform to)
    {
        return Begin(go, duration, null, to);
    }

    public static TweenTransform Begin(GameObject go, float duration, Transform from, Transform to)
    {
        TweenTransform comp = UITweener.Begin<TweenTransform>(go, duration);
        comp.from = from;
        comp.to = to;
        comp.mStartSet = false;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
