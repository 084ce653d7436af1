/*
 * Moves a bullet along an arc toward its target. It travels in the xz plane at a constant speed,
 * takes its height from elapsed time and tilts its pitch to follow the curve. SetParams must run
 * first, and SetInitPos before the first update, so the slope has a starting point.
 */
using UnityEngine;

public class ParabolaBulletEffectView : BulletTypeBase
{
    private float runTime;
    private float horizontalSpeed;
    private float endRadius;
    private float accelerate;
    private float verticalSpeed;
    private float startHeight;
    private float startAngle;
    private float totalRunTime;

    private float px;
    private float py;

    public ParabolaBulletEffectView()
    {

    }

    public override void SetParams(params float[] bulletParams)
    {
        float halfHeight = bulletParams[0];
        totalRunTime = bulletParams[2];
        // With h = bulletParams[0] and T = bulletParams[2], v = 4h/T and a = 8h/T² put the peak h
        // above startHeight at T/2 and bring the bullet back to startHeight at T. For example, h 2
        // and T 1 give v 8 and a 16, and a height of 2 at 0.5 s.
        verticalSpeed = 4 * halfHeight / totalRunTime;

        endRadius = bulletParams[1];

        accelerate = 8*halfHeight / (totalRunTime * totalRunTime);

        float horizontalDis = Mathf.Abs(bulletParams[3]);

        startHeight = bulletParams[4];
        horizontalSpeed = horizontalDis / totalRunTime;

        startAngle = Mathf.Atan(verticalSpeed);

        startAngle = startAngle / Mathf.PI*180;
    }

    public void SetInitPos(Transform view) 
    {
        px = view.position.z;
        py = this.startHeight;
    }

    public override void UpdatePosition(Transform source, Transform target)
    {
        runTime += Time.deltaTime;
        if (source != null && target != null)
        {
            Vector3 dir = target.position - source.position;
            if (dir.sqrMagnitude < endRadius)
            {
                source.position = target.position;
            }
            else
            {
                dir.y = 0;
                dir.Normalize();

                Vector3 pos = source.position + dir * horizontalSpeed * Time.deltaTime;
                // Height is set from runTime each frame, not added to the previous y.
                pos.y = verticalSpeed * runTime - 0.5f*accelerate * runTime * runTime;
                pos.y += startHeight;
                source.position = pos;

                
                float angle = Mathf.Atan((pos.y - py) / (pos.z - px));
                float angleAng = angle / Mathf.PI * 180;
                               
                // The pitch comes from the slope between the last and the current (z, y) points.
                // Its sign is forced negative while rising and positive after the midpoint.
                if (runTime < totalRunTime * 0.5f)
                {
                    angleAng = -Mathf.Abs(angleAng);
                }
                else
                {
                    angleAng = Mathf.Abs(angleAng);
                }

                Vector3 euler = source.localRotation.eulerAngles;
                euler.x = angleAng;
                Quaternion rot = Quaternion.Euler(euler);
                source.localRotation = rot;

                px = pos.z;
                py = pos.y;
			
            }
        }
    }
}
