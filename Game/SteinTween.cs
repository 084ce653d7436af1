/*
 * Camera movement patterns that move a target transform. GetSteinTween builds the pattern for a
 * type, falls back to a do-nothing pattern, and applies the given hashtable with instant true.
 * Each pattern holds the transform it moves. CalcuTransform advances the pattern's internal state
 * and ApplyTransform writes that state to the transform; SteinCamera calls them in that order
 * every frame. Parameters arrive as a SteinTweenParamType plus a boxed value, and each pattern
 * handles only the types it uses and ignores the rest.
 */
using UnityEngine;
using System.Collections;

public class SteinTween
{
    public static ASteinCamPattenBase GetSteinTween(SteinTweenType type, GameObject target, Hashtable ht)
    {
        ASteinCamPattenBase tweener = null;

        switch (type)
        {
            case SteinTweenType.followTarget:
                tweener = new SteinTweenFollowTarget(target.transform);
                break;

            case SteinTweenType.fixPosition:
                tweener = new SteinTweenFixTransform(target.transform);
                break;

            default:
                tweener = new SteinTweenNone(target.transform);
                break;
        }

        // Parameters are applied instantly at creation, so a fixed-transform pattern jumps
        // straight to its position rather than easing toward it.
        tweener.ApplyParam(ht, true);

        return tweener;
    }
}

public abstract class ASteinCamPattenBase
{
    public Transform tweenTarget;

    public Vector3 targetPos;

    public Quaternion targetRotation;

    public Vector3 curPos
    {
        // The position is local, but curRotation works with the world rotation.
        get { return tweenTarget.transform.localPosition; }
        set { tweenTarget.transform.localPosition = value; }
    }

    public Quaternion curRotation
    {
        get { return tweenTarget.rotation; }
        set { tweenTarget.rotation = value; }
    }

    public abstract void CalcuTransform();

    public abstract void ApplyTransform();

    public abstract void ApplyParam(SteinTweenParamType type, object param, bool instant = true);

    public ASteinCamPattenBase(Transform target)
    {
        tweenTarget = target;
    }

    public void ApplyParam(Hashtable ht, bool instant = true)
    {
        foreach(DictionaryEntry k in ht)
        {
            // Each key is unboxed as int before becoming a SteinTweenParamType, so a key boxed as
            // another numeric type, such as long, fails the cast.
            ApplyParam((SteinTweenParamType)(int)k.Key, k.Value, instant);
        }
    }
}

public class SteinTweenFollowTarget : ASteinCamPattenBase
{
    public float distance;

    public Quaternion rotation;

    public Transform followTarget;

    public Vector3 offset;
    

    public SteinTweenFollowTarget(Transform target): base(target)
    {
    }

    /// <summary>
    /// Follow mode does all its work in ApplyTransform.
    /// </summary>
    public override void CalcuTransform()
    {
        
    }

    public override void ApplyTransform()
    {
        if (followTarget == null)
        {
            return;
        }
        // Places the transform at the followed target's world position plus the offset direction
        // scaled to distance. With offset (0,3,-4) and distance 10 this gives target + (0,6,-8),
        // which curPos writes as localPosition.
        curPos = followTarget.position + distance * offset.normalized;

        // LookAt sets the rotation every frame so the transform faces the target.
        tweenTarget.LookAt(followTarget);
    }

    public override void ApplyParam(SteinTweenParamType type, object param, bool instant = true)
    {
        switch (type)
        {
            case SteinTweenParamType.Target:
                // Accepts a Transform, a GameObject or any Component; other types leave the target
                // unchanged and log a warning.
                if (param is Transform)
                    followTarget = param as Transform;
                else if (param is GameObject)
                    followTarget = (param as GameObject).transform;
                else if (param is Component)
                    followTarget = (param as Component).transform;
                else
                    Debug.LogWarning("Apply param ["+type+"] ["+param.GetType()+"] IS NOT SUPPORTED");
                break;

            case SteinTweenParamType.Distance:
                // Values are unboxed directly, so Distance must be a boxed float; a boxed int or
                // double throws InvalidCastException.
                distance = (float)param;
                break;

            case SteinTweenParamType.Rotation:
                targetRotation = (Quaternion)param;
                break;

            case SteinTweenParamType.Offset:
                offset = (Vector3)param;
                break;

            default:
                break;
        }
    }
}

public class SteinTweenFixTransform : ASteinCamPattenBase
{
    public Vector3 position;

    public Quaternion rotation;

    public SteinTweenFixTransform(Transform target) : base(target)
    {
    }

    public override void CalcuTransform()
    {
        // Time.smoothDeltaTime is the interpolation factor, so each frame closes that fraction of
        // the remaining gap. At 0.02 the transform moves 2% closer per frame, approaching the
        // target without a fixed end time.
        position = Vector3.Lerp(position, targetPos, Time.smoothDeltaTime);
        rotation = Quaternion.Lerp(rotation, targetRotation, Time.smoothDeltaTime);
    }

    public override void ApplyTransform()
    {
        curPos = position;
        curRotation = rotation;
    }

    public override void ApplyParam(SteinTweenParamType type, object param, bool instant = true)
    {
        switch (type)
        {
            case SteinTweenParamType.Position:
                targetPos = (Vector3)param;
                // With instant false only the target changes and CalcuTransform eases toward it;
                // with instant true the current value snaps to it.
                if (instant)
                {
                    position = targetPos;
                }
                break;

            case SteinTweenParamType.Rotation:
                targetRotation = (Quaternion)param;
                if (instant)
                {
                    rotation = targetRotation;
                }
                break;

            default:
                break;
        }

        // Runs for any parameter type when instant is true, so position and rotation are written
        // even for a type this pattern ignores.
        if (instant)
        {
            ApplyTransform();
        }
    }
}

public class SteinTweenNone : ASteinCamPattenBase
{
    public SteinTweenNone(Transform target) : base(target)
    {
    }

    public override void CalcuTransform()
    {
    }

    public override void ApplyTransform()
    {
    }

    /// <summary>
    /// Ignores every parameter; GetSteinTween uses this as the fallback pattern.
    /// </summary>
    public override void ApplyParam(SteinTweenParamType type, object param, bool instant = true)
    {
    }
}
