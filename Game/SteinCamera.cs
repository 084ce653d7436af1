/*
 * Unity component that wraps a child Camera and a movement pattern driving this object's
 * transform. Each LateUpdate, the current pattern first computes and then applies its transform.
 * If no pattern was set, a do-nothing one is created on first access. SetupCameraTween picks the
 * pattern from the camera type, ApplyCameraSetting copies scene camera data onto the Camera, and a
 * shake moves the child camera and then puts it back at local zero.
 */
using UnityEngine;
using System.Collections;

public class SteinCamera : MonoBehaviour
{
    public Camera _camera;

    public ASteinCamPattenBase camTween;

    public SteinCameraType cameraType;

    protected void Awake()
    {
        _camera = this.GetComponentInChildren<Camera>();
    }

    protected void LateUpdate()
    {
        this.CamTween.CalcuTransform();
        this.CamTween.ApplyTransform();
    }

    protected ASteinCamPattenBase CamTween
    {
        get
        {
            if (camTween == null)
            {
                camTween = new SteinTweenNone(transform);
            }
            return camTween;
        }
    }

    public void ApplyCameraSetting(SceneCameraData setting)
    {
        _camera.clearFlags = setting.clearFlags;
        _camera.backgroundColor = setting.backgroundColor;
        _camera.cullingMask = setting.cullingMask;
        // Bits 12 and 15 are always cleared from the culling mask, whatever the scene data says; a
        // mask of all layers therefore ends with those two layers off.
        _camera.cullingMask &= ~(1 << 12);
        _camera.cullingMask &= ~(1 << 15);
        _camera.orthographic = setting.orthographic;
        _camera.orthographicSize = setting.orthographicSize;
        _camera.fieldOfView = setting.fieldOfView;
        _camera.farClipPlane = setting.farClipPlane;
        _camera.nearClipPlane = setting.nearClipPlane;
        // The viewport rect comes from ResolutionHelper, not from the scene data.
        _camera.rect = ResolutionHelper.SceneCamViewPort;
    }

    /// <summary>
    /// setup camera position
    /// </summary>
    public void SetupCameraTween(SteinCameraType camType, Hashtable ht, bool instant)
    {
        // A new pattern is built only when none exists or the type changes. It then receives ht
        // with instant true inside GetSteinTween, so the instant argument matters only when an
        // existing pattern is reused.
        if (camTween == null || cameraType != camType)
        {
            cameraType = camType;
            switch (camType)
            {
                case SteinCameraType.FollowRole:
                    camTween = SteinTween.GetSteinTween(SteinTweenType.followTarget, this.gameObject, ht);
                    break;

                case SteinCameraType.FixTransform:
                    camTween = SteinTween.GetSteinTween(SteinTweenType.fixPosition, this.gameObject, ht);
                    break;

                default:
                    camTween = SteinTween.GetSteinTween(SteinTweenType.None, this.gameObject, ht);
                    Debug.LogWarning("Unsupport CamType[" + camType + "]");
                    break;
            }
        }
        else
        {
            camTween.ApplyParam(ht, instant);
        }
    }

    /// <summary>
    /// set camera tween param
    /// </summary>
    public void SetTweenParam(SteinTweenParamType paramType, object paramValue, bool instant = true)
    {
        CamTween.ApplyParam(paramType, paramValue, instant);
    }

    public void Reset()
    {
        this._camera.backgroundColor = Color.black;
    }

    public void ShakeCam(float time)
    {
        // time is in milliseconds and converted to seconds, so 500 gives 0.5; when the shake ends,
        // iTween calls OnShakeComplete on this object.
        iTween.ShakePosition(this._camera.gameObject, iTween.Hash(
            "amount", Vector3.one,
            "time", (float)(time / 1000),
            "oncompletetarget", gameObject,
            "oncomplete", "OnShakeComplete"));
    }

    protected void OnShakeComplete()
    {
        // Puts the child camera back at this object's local origin after the shake offset.
        _camera.transform.localPosition = Vector3.zero;
    }
}
