/*
 * Concrete scene root, found or created as a single instance. A model change optionally opens the
 * loading UI and state, then loads the scene resource. Its callback also reads SteinSceneLogicData
 * and runs SetupScene: environment, camera, lightmaps, doodads, navmesh. Doodads are split into
 * two passes. First-pass loaders start at once and count toward progress. Second-pass loaders are
 * queued and started a few per frame in FrameUpdate, but only after TryLoadComplete finds both the
 * doodad and lightmap counters at zero. Progress gives 10% to the main resource and 90% to
 * first-pass doodads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public sealed class SteinSceneViewObject : SceneViewObjectBase, IUpdateListener, ILFUpdateListener
{
    /// <summary>
    /// Example: ten queued loaders start 4, 4 and 2 in successive frames. The third frame finds the
    /// queue empty and clears the flag.
    /// </summary>
    private const int doodadLoadStep = 4;
    /// <summary>
    /// Static, so registration with SDevidedUpdater happens once per process even if the instance
    /// is looked up again.
    /// </summary>
    private static bool _inited;

    #region cache loading temp data
    private List<DoodadLoader> _firstPassDoodads = new List<DoodadLoader>();
    private Queue<DoodadLoader> _secondPassDoodads = new Queue<DoodadLoader>();
    /// <summary>
    /// Doodads with this tag join the first pass. It is cleared on Release, so each scene needs it
    /// set again.
    /// </summary>
    protected string _firstpassDoodadsTag;
    protected bool _loadSecondpassDoodad;
    #endregion

    private SteinSceneLogicData _logicData;

    /// <summary>
    /// Total first-pass doodads. DoodadLoadingCount counts down from it as loaders complete.
    /// </summary>
    private int SceneDoodadsNum;
    private int DoodadLoadingCount;

    private float _loadingProgress;
    /// <summary>
    /// The two weights sum to 1, so full first-pass completion reports 1.0.
    /// </summary>
    private readonly float mainResLoadingWeight = 0.1f;
    private readonly float doodadsLoadingWeight = 0.9f;
    private static Dictionary<string, int> jz;

    #region API
    private static SteinSceneViewObject _instance = null;
    /// <summary>
    /// Uses an existing component if one exists, or else adds one to a "SceneRoot" object, creating
    /// that object if needed. Init runs after _instance is resolved because it registers that
    /// instance for updates.
    /// </summary>
    public static SteinSceneViewObject GetInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType(typeof(SteinSceneViewObject)) as SteinSceneViewObject;
        }

        if (_instance == null)
        {
            GameObject go = GameObject.Find("SceneRoot");

            if (go == null)
            {
                go = new GameObject("SceneRoot");
            }

            _instance = SteinGeneralUtils.EnsureComponent<SteinSceneViewObject>(go);
        }

        Init();
        AssemblePathfinding();

        return _instance;
    }

    protected override void TryLoadSceneRes(int sceneResId)
    {
        _loadingProgress = 0;

        base.TryLoadSceneRes(sceneResId);
    }

    /// <summary>
    /// Public entry that does the same progress reset and base load as the override, without going
    /// through a model change.
    /// </summary>
    public void LoadFirstBattle(int sceneResId)
    {
        _loadingProgress = 0;

        base.TryLoadSceneRes(sceneResId);
    }
    #endregion

    #region Internal methods

    protected static void Init()
    {
        if (!_inited)
        {
            _inited = true;

            SDevidedUpdater.AddUpdateListener(_instance);
        }
    }
    #endregion

    #region IUpdateListener
    public void FrameUpdate(float deltaTime)
    {
        // Set by TryLoadComplete and cleared once the queue is empty or on Release.
        if (_loadSecondpassDoodad)
        {
            for (int i = 0; i < doodadLoadStep; i++)
            {
                if (_secondPassDoodads.Count > 0)
                {
                    DoodadLoader loader = _secondPassDoodads.Dequeue();
                    loader.StartLoader();
                }
                else
                {
                    _loadSecondpassDoodad = false;
                    break;
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// The base already ran SetupScene before the logic data is read. GetCombatZone depends on this
    /// lookup.
    /// </summary>
    protected override void ApplySceneRes()
    {
        base.ApplySceneRes();
        _logicData = _sceneGO.GetComponent<SteinSceneLogicData>();

        if (_logicData == null)
        {
            Debug.LogError("Get NULL SteinSceneLogicData from[" + _sceneGO.name + "]");
            return;
        }
    }

    public void SetFirstPassDoodadsTag(string tag)
    {
        _firstpassDoodadsTag = tag;
    }

    /// <summary>
    /// Exceptions are only logged. Steps after a failing one do not run, for example no doodads
    /// load if the lightmap setup throws.
    /// </summary>
    protected override void SetupScene(SteinSceneResData sceneData)
    {
        try
        {
            SetupSceneEnvirment(sceneData);
            SetupCamera(sceneData);
            SetupLightmap(sceneData);

            SetupDoodads(sceneData.DoodadRoot, sceneData.Doodads);

            SetupNavMesh(sceneData.GetComponent<MeshCollider>().sharedMesh);
        }
        catch (System.Exception err)
        {
            Debug.LogError(err.ToString());
        }

    }

    /// <summary>
    /// Without SceneCameraData the camera keeps its current setup. Only an error is logged.
    /// </summary>
    protected void SetupCamera(SteinSceneResData sceneData)
    {
        SceneCameraData camData = sceneData.GetComponent<SceneCameraData>();

        if (camData == null)
        {
            Debug.LogError("Scene root DOES NOT have a SceneCameraData!!");
            return;
        }
        SteinSceneCamManager.GetInstance().ApplyMainCamSetting(camData);
        SteinSceneCamManager.GetInstance().SetupMainCam(camData.camType, camData.GetCamParams(), true);
    }

    /// <summary>
    /// Reapplies the camera from the data of the scene that is currently loaded.
    /// </summary>
    public void ResetSceneCamera()
    {
        SetupCamera(_sceneGO.GetComponent<SteinSceneResData>());
    }

    /// <summary>
    /// Terrain-tagged doodads get a loader that receives shadows. Every other tag gets one with no
    /// shadows. All loaders are recorded for release, but only first-pass loaders get the
    /// completion handler, so second-pass loads never touch the counters. The count is set before
    /// any loader starts, so a completion inside StartLoader takes off from the right total.
    /// </summary>
    protected void SetupDoodads(GameObject doodadRoot, SteinSceneDoodadResData[] doodads)
    {
        foreach (SteinSceneDoodadResData doodad in doodads)
        {
            DoodadLoader loader = null;

            switch (doodad.gameObjectData.tag)
            {
                case "Terrain":
                    loader = SteinObjectPoolManager.GetFromPool(typeof(DoodadLoaderTerrain)) as DoodadLoaderTerrain;
                    break;
                default:
                    loader = SteinObjectPoolManager.GetFromPool(typeof(DoodadLoaderNoShadow)) as DoodadLoaderNoShadow;
                    break;
            }

            loader.SetupLoader(doodadRoot, doodad);

            doodadLoaders.Add(loader);

            if (IsFirstPassDoodad(doodad))
            {
                _firstPassDoodads.Add(loader);
            }
            else
            {
                _secondPassDoodads.Enqueue(loader);
            }
        }

        SetLoadingCount(_firstPassDoodads.Count);

        foreach (DoodadLoader loader in _firstPassDoodads)
        {
            loader.DoodadLoaderCompleteEvent += HandleDoodadLoaderCompleteEvent;
            loader.StartLoader();
        }
        // Safe to empty because doodadLoaders still tracks these loaders.
        _firstPassDoodads.Clear();
    }

    /// <summary>
    /// A doodad is first pass when its tag is empty, "Untagged", "Terrain" or the configured tag.
    /// </summary>
    protected bool IsFirstPassDoodad(SteinSceneDoodadResData doodad)
    {
        if (string.IsNullOrEmpty(doodad.gameObjectData.tag) ||
            doodad.gameObjectData.tag == "Untagged" ||
            doodad.gameObjectData.tag == "Terrain" ||
            doodad.gameObjectData.tag == _firstpassDoodadsTag
            )
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Example with three first-pass doodads: the completions report 0.1 + 0.9 × 1/3 = 0.4, then
    /// 0.7, then 1.0. The last one also calls TryLoadComplete.
    /// </summary>
    private void HandleDoodadLoaderCompleteEvent(DoodadLoader loader)
    {
        DoodadLoadingCount--;
        if (DoodadLoadingCount <= 0)
        {
            InvokeSceneLoadEvent(SceneEventType.LoadingUpdate);
            SceneModule.GetInstance().InvokeSceneEvent(SceneEventType.LoadingUpdate);
            TryLoadComplete();
        }
        else
        {
            InvokeSceneLoadEvent(SceneEventType.LoadingUpdate);
            SceneModule.GetInstance().InvokeSceneEvent(SceneEventType.LoadingUpdate);
        }
    }

    /// <summary>
    /// Called from both the lightmap path and the doodad path. The events fire only when this call
    /// finds both counters exactly at zero. After that, the next FrameUpdate starts the second
    /// pass.
    /// </summary>
    protected override void TryLoadComplete()
    {
        if (DoodadLoadingCount == 0 && _lightMapRequestCount == 0)
        {
            InvokeSceneLoadEvent(SceneEventType.LoadComplete);
            SceneModule.GetInstance().InvokeSceneEvent(SceneEventType.LoadComplete);

            _loadSecondpassDoodad = true;
        }
    }

    #region IReleasable implementation
    /// <summary>
    /// Restores the global render state and the camera first. It then stops and empties the
    /// second-pass queue so nothing new starts, returns every loader to the pool, and destroys the
    /// scene instance and releases its resource.
    /// </summary>
    public void Release()
    {
        ClearEnvirmentSettings();
        ClearLightmap();
        ClearSceneCam();

        _secondPassDoodads.Clear();
        _loadSecondpassDoodad = false;

        foreach (DoodadLoader loader in doodadLoaders)
        {
            SteinObjectPoolManager.PutToPool(loader);
        }
        doodadLoaders.Clear();

        Object.Destroy(_sceneGO);
        _logicData = null;
        _sceneData = null;

        if (_sceneResource != null)
        {
            _sceneResource.Release();
            _sceneResource = null;
        }

        _firstpassDoodadsTag = null;
    }

    private void ClearSceneCam()
    {
        SteinSceneCamManager.GetInstance().ResetMainCam();
    }
    #endregion


    /// <summary>
    /// Each call adds another subscription, so binding the same model twice makes one ChangeScene
    /// start two loads.
    /// </summary>
    public void BindSceneModel(SceneModel model)
    {
        SceneModel sm = model;

        if (sm != null)
        {
            sm.SceneDataChangeEvent += _sceneModel_SceneDataChangeEvent;
        }
    }

    /// <summary>
    /// Outside the first-loading state, the loading UI and the loading state are entered before the
    /// load starts. During first loading, only the load runs. Ids of zero or less are only logged.
    /// </summary>
    private void _sceneModel_SceneDataChangeEvent(int sceneResId)
    {
        if (sceneResId > 0)
        {
            bool isFirstLoading = SteinGameCore.GetInstance().GameMainStateMachine.currentState is SClientStateFirstLoading;

            if (!isFirstLoading)
            {
                SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.SceneLoading, 0, this));
                SteinGameCore.GetInstance().GameMainStateMachine.ChangeState(typeof(SClientStateSceneLoading), null);
            }
            TryLoadSceneRes(sceneResId);
        }
        else
        {
            Debug.LogWarning("Invalid SceneResId[" + sceneResId + "]");
        }
    }

    private static void AssemblePathfinding()
    {
    }

    private void SetupNavMesh(Mesh mesh)
    {
    }

    /// <summary>
    /// Valid ids run from 0 to Count − 1. Any other id throws ArgumentOutOfRangeException.
    /// </summary>
    public SteinCombatZoneData GetCombatZone(int id)
    {
        if (_logicData == null)
        {
            Debug.LogError("SteinSceneLogicData is NULL");
        }

        if (id >= 0 && id < _logicData.combatZoneList.Count)
        {
            return _logicData.combatZoneList[id];
        }
        else
        {
            throw new System.ArgumentOutOfRangeException();
        }
    }

    private void SetLoadingCount(int count)
    {
        SceneDoodadsNum = count;
        DoodadLoadingCount = count;
    }

    /// <summary>
    /// LoadBegin maps to 0, MainLoadComplete to 0.1, and LoadingUpdate to 0.1 + 0.9 ×
    /// DoodadsProgress. Other event types, such as LoadComplete, keep the last value.
    /// </summary>
    protected override void InvokeSceneLoadEvent(SceneEventType eventType)
    {
        switch (eventType)
        {
            case SceneEventType.LoadBegin:
                _loadingProgress = 0;
                break;
            case SceneEventType.MainLoadComplete:
                _loadingProgress = mainResLoadingWeight;
                break;
            case SceneEventType.LoadingUpdate:
                _loadingProgress = mainResLoadingWeight + doodadsLoadingWeight * DoodadsProgress;
                break;
        }

        base.InvokeSceneLoadEvent(eventType);
    }

    #region IProgressObject
    public override float LoadingProgress
    {
        get { return _loadingProgress; }
    }

    /// <summary>
    /// Fraction of first-pass doodads already done. Example: 4 total with 1 still loading gives
    /// 0.75.
    /// </summary>
    public float DoodadsProgress
    {
        get { return ((float)SceneDoodadsNum - (float)DoodadLoadingCount) / (float)SceneDoodadsNum; }
    }

    public override float Progress
    {
        get
        {
            return _loadingProgress;
        }
    }

    public override void ResetProgress()
    {
        _loadingProgress = 0;
    }
    #endregion

}
