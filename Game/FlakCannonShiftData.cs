/*
 * Holds the forward speed, distance and return time for FlakCannon, parsed with the invariant
 * culture from the three strings GetData passes in that order.
 */
using System.Globalization;
using UnityEngine;

public class FlakCannonShiftData : AShiftData
{
    //向前移动速度
    public float forwardSpeed;
    //移动offset
    public float offset;
    //移动多久返回
    public float backTime;

    public FlakCannonShiftData()
    {
    }

    public override void SetupShfitParam(params string[] shfitParams)
    {
        forwardSpeed = float.Parse(shfitParams[0], CultureInfo.InvariantCulture);
        offset = float.Parse(shfitParams[1], CultureInfo.InvariantCulture);
        backTime = float.Parse(shfitParams[2], CultureInfo.InvariantCulture);

    }
}
