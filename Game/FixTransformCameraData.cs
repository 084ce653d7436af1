/*
 * Camera setting that places the camera at a fixed position and rotation, packed into a hashtable
 * keyed by tween parameter type.
 */
using UnityEngine;
using System.Collections;

public class FixTransformCameraData : SceneCameraData
{
    public Quaternion rotation;
    public Vector3 position;

    public override Hashtable GetCamParams()
    {
        Hashtable tweenParam = new Hashtable();
        tweenParam.Add(SteinTweenParamType.Position, position);
        tweenParam.Add(SteinTweenParamType.Rotation, rotation);

        return tweenParam;
    }
}
