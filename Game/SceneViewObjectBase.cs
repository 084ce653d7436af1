/*
 * Base class for the scene root component. TryLoadSceneRes requests the scene resource. Its
 * callback instantiates the resource under this transform and passes the SteinSceneResData found
 * on it to the subclass's SetupScene. Helpers set fog, ambient light and skybox, and they load
 * lightmaps: each loader's completion counts down, and the full list is installed into
 * LightmapSettings when the count reaches zero. Every stage event reports LoadingProgress through
 * InvokeSceneLoadEvent. The abstract TryLoadComplete decides when the whole load is done.
 */
using UnityEngine;
using System.Collections.Generic;

public delegate void SceneLoadEventDele(SceneEventType type, float progress);

public abstract class SceneViewObjectBase : MonoBehaviour, IProgressObject
{
    protected SceneResource _sceneResource;
    protected GameObject _sceneGO;
    protected SteinSceneResData _sceneData;

    #region cache loading temp data
    /// <summary>
    /// Every doodad loader created for the current scene, kept so that release can return each one
    /// to the pool.
    /// </summary>
    protected List<DoodadLoader> doodadLoaders = new List<DoodadLoader>();
    protected List<LightmapData> lmdList;
    #endregion
    protected List<LightmapLoader> lightmapLoaderList = new List<LightmapLoader>();
    /// <summary>
    /// Lightmap loaders still pending. It is set to the full count before any loader starts.
    /// </summary>
    protected int _lightMapRequestCount;
    /// <summary>
    /// True while loaders are being created. A loader may complete inside its own SetupLoader, and
    /// this flag stops an incomplete list from being applied in that case.
    /// </summary>
    protected bool _lightMapRequesting;

    #region Events defintion
    public event ProgressChangeDele OnProgressChange;
    public event SceneLoadEventDele OnSceneLoadEvent;
    /// <summary>
    /// Subclasses update the progress before calling this, so both events carry the new value.
    /// </summary>
    protected virtual void InvokeSceneLoadEvent(SceneEventType eventType)
    {
        if (OnSceneLoadEvent != null)
        {
            OnSceneLoadEvent(eventType, LoadingProgress);
        }

        if (OnProgressChange != null)
        {
            OnProgressChange(LoadingProgress);
        }
    }

    #endregion


    #region API
    protected virtual void TryLoadSceneRes(int sceneResId)
    {
        GuideSystem.GetInstance().OnLoadingEvt(true);
        Debug.Log("TryLoadSceneRes [" + sceneResId + "]");

        // Each stage is raised on both this object's event and SceneModule's event.
        InvokeSceneLoadEvent(SceneEventType.LoadBegin);
        SceneModule.GetInstance().InvokeSceneEvent(SceneEventType.LoadBegin);

        _sceneResource = SteinResourceManager.GetInstance().GetResource(SteinResType.Scene, sceneResId) as SceneResource;
        _sceneResource.ApplyResource(_sceneResData_dataReadyEvent);
    }

    /// <summary>
    /// Scene setup runs before MainLoadComplete is announced.
    /// </summary>
    private void _sceneResData_dataReadyEvent(SteinResType resType, int id)
    {
        ApplySceneRes();
        InvokeSceneLoadEvent(SceneEventType.MainLoadComplete);
        SceneModule.GetInstance().InvokeSceneEvent(SceneEventType.MainLoadComplete);
    }
    #endregion

    public Transform effectNode
    {
        get
        {
            // Looked up by name on every access. It returns null if the child is missing.
            return transform.FindChild("EffectNode");
        }
    }

    /// <summary>
    /// Places the instance at the local origin under this root. If SteinSceneResData is missing,
    /// SetupScene is skipped, so nothing else gets configured.
    /// </summary>
    protected virtual void ApplySceneRes()
    {
        Object tempobj = _sceneResource.MainRes as Object;
        Object o = Object.Instantiate(_sceneResource.MainRes as Object);

        _sceneGO = o as GameObject;
        _sceneGO.transform.parent = transform;
        _sceneGO.transform.localPosition = Vector3.zero;

        _sceneData = _sceneGO.GetComponent<SteinSceneResData>();

        if (_sceneData == null)
        {
            Debug.LogError("Get NULL SteinSceneResData from[" + _sceneGO.name + "]");
            return;
        }

        SetupScene(_sceneData);
    }

    protected void SetupSceneEnvirment(SteinSceneResData sceneData)
    {
        RenderSettings.fog = sceneData.fog;
        RenderSettings.fogColor = sceneData.fogColor;
        RenderSettings.fogDensity = sceneData.fogDensity;
        RenderSettings.fogMode = sceneData.fogMode;
        RenderSettings.fogStartDistance = sceneData.fogStartDistance;
        RenderSettings.fogEndDistance = sceneData.fogEndDistance;


        RenderSettings.ambientLight = sceneData.ambientLight;
        RenderSettings.skybox = sceneData.skybox;
    }

    /// <summary>
    /// Resets only the fog flag, ambient light and skybox. Fog colour, density, mode and distances
    /// keep their old values.
    /// </summary>
    protected void ClearEnvirmentSettings()
    {
        RenderSettings.fog = false;
        RenderSettings.ambientLight = Color.black;
        RenderSettings.skybox = null;
    }

    /// <summary>
    /// Example: three lightmap entries set the count to 3, and each loader's completion takes one
    /// off. While the loop runs, early completions cannot apply the list. The call after the loop
    /// applies it if the count is already zero. With no entries, an empty array is installed at
    /// once and TryLoadComplete runs.
    /// </summary>
    protected void SetupLightmap(SteinSceneResData sceneData)
    {
        _lightMapRequestCount = 0;
        _lightMapRequesting = true;
        LightmapSettings.lightmapsMode = LightmapsMode.Single;
        lmdList = new List<LightmapData>();
        _lightMapRequestCount = sceneData.lightmaps.Length;

        foreach (SteinLightmapData lm in sceneData.lightmaps)
        {
            LightmapData lmd = new LightmapData();

            LightmapLoader loader = new LightmapLoader();
            loader.OnLightmapLoadComplete += HandleLightMapReadyEvent;
            loader.SetupLoader(lmd, lm);

            lightmapLoaderList.Add(loader);
            lmdList.Add(lmd);
        }

        _lightMapRequesting = false;
        TryApplyLightMap();
    }

    protected void HandleLightMapReadyEvent()
    {
        _lightMapRequestCount--;
        TryApplyLightMap();
    }

    protected virtual void TryApplyLightMap()
    {
        if (_lightMapRequesting)
        {
            return;
        }

        if (_lightMapRequestCount <= 0)
        {
            // The list keeps the order of sceneData.lightmaps, so each lightmapIndex copied onto a
            // renderer points at the matching entry.
            LightmapSettings.lightmaps = lmdList.ToArray();
            TryLoadComplete();
        }
    }

    /// <summary>
    /// Unsets the global lightmaps and releases every loader. _lightMapRequestCount is not reset
    /// here.
    /// </summary>
    protected virtual void ClearLightmap()
    {
        LightmapSettings.lightmaps = null;

        foreach (LightmapLoader loader in lightmapLoaderList)
        {
            loader.Release();
        }
        lightmapLoaderList.Clear();

        if (lmdList != null)
        {
            lmdList.Clear();
            lmdList = null;
        }
    }

    #region IProgressObject
    /// <summary>
    /// Value reported with each load event.
    /// </summary>
    public abstract float LoadingProgress
    {
        get;
    }

    public abstract float Progress
    {
        get;
    }

    public abstract void ResetProgress();
    #endregion

    #region Internal methods
    /// <summary>
    /// Called with the scene data once the scene instance exists.
    /// </summary>
    protected abstract void SetupScene(SteinSceneResData sceneData);

    /// <summary>
    /// Called from the lightmap path. It must check every outstanding counter itself.
    /// </summary>
    protected abstract void TryLoadComplete();
    #endregion
}
