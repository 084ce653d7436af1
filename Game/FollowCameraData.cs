/*
 * Camera setting for following a target, handing its distance, rotation and offset to callers as a
 * hashtable keyed by tween parameter type.
 */
using UnityEngine;
using System.Collections;

public class FollowCameraData : SceneCameraData {

    public float distance;
    public Quaternion rotation;
    public Vector3 offset;

    public override Hashtable GetCamParams() {
        Hashtable tweenParam = new Hashtable();
        tweenParam.Add(SteinTweenParamType.Distance, distance);
        tweenParam.Add(SteinTweenParamType.Rotation, rotation);
        tweenParam.Add(SteinTweenParamType.Offset, offset);

        return tweenParam;
    }
}
