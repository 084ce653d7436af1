/*
 * Trajectory strategy: parameters are set once, then UpdatePosition moves the bullet each frame.
 */
using UnityEngine;

public abstract class BulletTypeBase
{
    public abstract void SetParams(params float[] bulletParams);
    public abstract void UpdatePosition(Transform source, Transform target);
}
