/*
 * Moves a bullet straight at its target in 3D at speed units per second; speed and endRadius come
 * from SetParams in that order. Once the squared distance falls below endRadius (1 means within 1
 * unit, 9 within 3), the bullet snaps onto the target.
 */
using UnityEngine;

public class LineBulletEffectView : BulletTypeBase
{
    private float speed;
    private float endRadius;

    public LineBulletEffectView()
    {

    }

    public override void SetParams(params float[] bulletParams)
    {
        speed = bulletParams[0];
        endRadius = bulletParams[1];
    }

    public override void UpdatePosition(Transform source,Transform target)
    {
        if (source != null && target != null)
        {
            Vector3 dir = target.position - source.position;
            if (dir.sqrMagnitude < endRadius)
            {
                source.position = target.position;
            }
            else
            {
                dir.Normalize();

                Vector3 pos = source.position + dir * speed * Time.deltaTime;
                source.position = pos;
            }
        }
    }
}
