/*
 * Moves a bullet toward its target along the world z axis only, ignoring any x and y difference,
 * at speed units per second. endRadius is compared with the squared z distance, so a value of 4
 * snaps within 2 units. The snap copies the target's full position, including x and y.
 */
using UnityEngine;

public class IngoreDirectionBulletEffectView : BulletTypeBase
{
    private float speed;
    private float endRadius;

    public IngoreDirectionBulletEffectView()
    {

    }

    public override void SetParams(params float[] bulletParams)
    {
        speed = bulletParams[0];
        endRadius = bulletParams[1];
    }

    public override void UpdatePosition(Transform source, Transform target)
    {
        if (source != null && target != null)
        {
            Vector3 dir = target.position - source.position;
            dir.x = 0;
            dir.y = 0;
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
