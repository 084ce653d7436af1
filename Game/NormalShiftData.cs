/*
 * Holds a speed and an offset parsed from string parameters through the AShiftData setup override.
 */
using System.Globalization;
using UnityEngine;

public class NormalShiftData : AShiftData
{
    public float speed;
    public float offset;

    public NormalShiftData()
    {
    }

    /// <summary>
    /// Fewer than two strings throw an index exception.
    /// </summary>
    public override void SetupShfitParam(params string[] shfitParams)
    {
        // Parameters are speed then offset.
        speed = float.Parse(shfitParams[0], CultureInfo.InvariantCulture);
        offset = float.Parse(shfitParams[1], CultureInfo.InvariantCulture);
    }
}
