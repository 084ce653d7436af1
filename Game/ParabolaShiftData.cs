/*
 * Derives the speeds for an arc that ends at its start height. The first string is the
 * acceleration a, and a vertical speed of a*T/2 brings the height back to zero at time T. Example:
 * a 20 and T 1 give v 10 and a peak of 2.5 at 0.5 s.
 */
using System.Globalization;
using UnityEngine;


public class ParabolaShiftData : AShiftData
{
    //水平方向的速度
    public float horizontalSpeed;
    //移动距离
    public float offset;
    //加速度
    public float accelerateSpeed;
    //总共时间
    public float totalTime;

    //上抛的初速度
    public float verticalSpeed;

    public ParabolaShiftData()
    {
    }

    public override void SetupShfitParam(params string[] shiftParams)
    {
        offset = float.Parse(shiftParams[1], CultureInfo.InvariantCulture);
        totalTime = float.Parse(shiftParams[2], CultureInfo.InvariantCulture);
        horizontalSpeed = offset/totalTime;

        accelerateSpeed = float.Parse(shiftParams[0], CultureInfo.InvariantCulture);
        verticalSpeed = accelerateSpeed * totalTime * 0.5f;
    }


}
