/*
 * Holds a speed and an acceleration parsed from string parameters through the AShiftData setup
 * override.
 */
using System.Globalization;
using UnityEngine;
/// <summary>
/// 垂直位移对应的数据
/// </summary>
public class VerticalShiftData : AShiftData
{
    public float speed;
    public float accelerateSpeed;

    public VerticalShiftData()
	{
	}

    public override void SetupShfitParam(params string[] shfitParams)
    {
        // Parameters are speed then acceleration.
        speed = float.Parse(shfitParams[0], CultureInfo.InvariantCulture);
        // Invariant culture makes "1.5" parse with a dot under any system locale.
        accelerateSpeed = float.Parse(shfitParams[1], CultureInfo.InvariantCulture);
    }

}
