/*
 * Access point for the scene camera. GetInstance first looks for an existing manager in the scene,
 * then for a GameObject named SceneCamera, creating that object and adding the component if
 * needed. Calls are forwarded to the SteinCamera found among its children, and camera settings are
 * also passed to SteinManualSkillEffect.
 */
using UnityEngine;
using System.Collections;

public class SteinSceneCamManager : MonoBehaviour
{
    public SteinCamera mainCamera;

    static private SteinSceneCamManager _instance = null;
    
    static public SteinSceneCamManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<SteinSceneCamManager>();
        }
        if (_instance == null)
        {
            GameObject go = GameObject.Find("SceneCamera");
            if (go == null)
            {
                go = new GameObject("SceneCamera");
            }
            _instance = SteinGeneralUtils.EnsureComponent<SteinSceneCamManager>(go);
        }
        return _instance;
    }

    public SteinCamera MainCamera
    {
        get { 
            if (mainCamera == null)
            {
                // Looked up on first access and then kept in the field.
                mainCamera = this.transform.GetComponentInChildren<SteinCamera>();
            }
            return mainCamera;
        }
    }
    
    public void ApplyMainCamSetting(SceneCameraData scd)
    {
        if (scd == null) Debug.LogWarning("Try use a null SceneCameraData");
        MainCamera.ApplyCameraSetting(scd);
        SteinManualSkillEffect.GetInstance().ApplyCameraSetting(scd);
    }

    public void SetupMainCam(SteinCameraType camType, Hashtable ht, bool instant = true)
    {
        MainCamera.SetupCameraTween(camType, ht, instant);
    }

    public void SetMainCamParam(SteinTweenParamType type, object param, bool instant = true)
    {
        MainCamera.SetTweenParam(type, param, instant);
    }

    public void ResetMainCam()
    {
        // This method and ShakeSceneCam read the field, not the MainCamera property, so the camera
        // must already be assigned or looked up through MainCamera.
        this.mainCamera.Reset();
    }

    public void ShakeSceneCam(float time)
    {
        this.mainCamera.ShakeCam(time);

    }
}
