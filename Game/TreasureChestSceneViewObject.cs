/*
 * Loads and drives the 3D scene shown behind the chest screens. LoadSceneUI hides the UI camera
 * and starts the scene load; SetupScene then configures the camera, starts one pooled loader per
 * doodad and builds the chest and creature views under the platform root. When the last doodad
 * finishes, or when there are none, the lightmaps are set up and merged into the global list, and
 * TryLoadComplete shows the UI camera and raises LoadComplete. Progress is 10% for the main
 * resource plus 90% scaled by the share of finished doodads. Release undoes the lightmap merge and
 * frees the loaders, views and scene objects.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;


/// <summary>
/// 抽宝箱场景实体
/// </summary>
public class TreasureChestSceneViewObject : SceneViewObjectBase 
{
    /// <summary>
    /// The global lightmap array as merged in TryApplyLightMap; ClearLightmap removes this scene's
    /// entries from it so the rest can be restored.
    /// </summary>
    List<LightmapData> lmList;
    /// <summary>
    /// ui摄像机
    /// </summary>
    public Camera UICamera;

    /// <summary>
    /// 低帧相机
    /// </summary>
    public SteinCamera desktopViewCam;

    /// <summary>
    /// 场景doodads的总数
    /// </summary>
    private int SceneDoodadsNum;

    /// <summary>
    /// DOODAD读取计数
    /// </summary>
    private int DoodadLoadingCount;

    /// <summary>
    /// A single value returned by both LoadingProgress and Progress. Only InvokeSceneLoadEvent and
    /// ResetProgress change it.
    /// </summary>
    private float _loadingProgress;

    /// <summary>
    /// 平台装饰物根节点
    /// </summary>
    public Transform platformRoot;

    /// <summary>
    /// 宝箱的模型
    /// </summary>
    public CreatureView chestView;

    /// <summary>
    /// 宝箱开启的模型
    /// </summary>
    public CreatureView creatureView;

    /// <summary>
    /// 宝箱开出效果
    /// </summary>
    public GameEffectBase chestEffect;

    /// <summary>
    /// 主资源读取的权重
    /// </summary>
    private readonly float mainResLoadingWeight = 0.1f;

    /// <summary>
    /// doodads读取的权重
    /// </summary>
    private readonly float doodadsLoadingWeight = 0.9f;

    public void LoadSceneUI(int id)
    {
        // The UI camera stays hidden until TryLoadComplete enables it again.
        UICamera.gameObject.SetActive(false);

        TryLoadSceneRes(id);
    }

    protected override void SetupScene( SteinSceneResData sceneData )
    {
        // _sceneData is stored first because the doodad and lightmap steps read it back through
        // this._sceneData, possibly during this call.
        _sceneData = sceneData;
        SetupCamera( sceneData );
        SetupDoodads( sceneData.DoodadRoot, sceneData.Doodads );
        AssembleWidget();
    }

    /// <summary>
    /// Lightmaps are restored before the scene object is destroyed. Loaders go back to the pool
    /// rather than being destroyed, and both views are released and set to null so a later Release
    /// skips them.
    /// </summary>
    public void Release()
    {
        ClearLightmap();

        foreach ( DoodadLoader loader in doodadLoaders )
        {
            SteinObjectPoolManager.PutToPool( loader );
        }
        doodadLoaders.Clear();

        if ( this.creatureView != null )
        {
            this.creatureView.Release();
            this.creatureView = null;
        }

        if (this.chestView != null)
        {
            this.chestView.Release();
            this.chestView = null;
        }

        Object.Destroy( _sceneGO );
        _sceneData = null;

        if ( _sceneResource != null )
        {
            _sceneResource.Release();
        }
        _sceneResource = null;
    }

    /// <summary>
    /// 重写父类的实现
    /// </summary>
    protected override void TryApplyLightMap()
    {
        // Nothing is merged while a lightmap request is in flight; the merge waits until the
        // request count has reached zero.
        if ( _lightMapRequesting )
        {
            return;
        }

        if ( _lightMapRequestCount <= 0 )
        {
            // The scene lightmaps are placed ahead of those already in LightmapSettings, and the
            // merged list is kept in lmList for ClearLightmap.
            lmList = new List<LightmapData>();
            lmList.AddRange(lmdList);
            lmList.AddRange(LightmapSettings.lightmaps);
            LightmapSettings.lightmaps = lmList.ToArray();

          
            TryLoadComplete();
        }
    }

    /// <summary>
    /// 重写父类的实现
    /// </summary>
    protected override void ClearLightmap()
    {
        // lmList is assigned only in TryApplyLightMap, so the global lightmaps are restored only
        // when lightmaps have been applied.
        if (lmList != null && lmdList != null)
        {
            foreach (LightmapData lightmapDataItem in lmdList)
            {
                lmList.Remove(lightmapDataItem);
            }

            LightmapSettings.lightmaps = lmList.ToArray();
        }

       

        // Loaders are released whether or not a merge happened.
        foreach ( LightmapLoader lightmapLoader in lightmapLoaderList )
        {
            lightmapLoader.Release();
        }

        if ( lmdList != null )
        {
            lmdList.Clear();
            lmdList = null;
        }
    }

    #region Doodads
    private void SetupDoodads( GameObject doodadRoot, SteinSceneDoodadResData[] doodads )
    {
        // The counters are raised before any loader starts, so a loader that completes at once
        // cannot bring the count to zero early.
        this.SetLoadingCount(doodads.Length);
        foreach ( SteinSceneDoodadResData doodadData in doodads )
        {
            DoodadLoader loader = SteinObjectPoolManager.GetFromPool( typeof( DoodadLoader ) ) as DoodadLoader;
            loader.DoodadLoaderCompleteEvent += HandleDoodadLoaderCompleteEvent;
            loader.SetupLoader( doodadRoot, doodadData );
            loader.StartLoader();
            doodadLoaders.Add( loader );
        }

        // With no doodads no completion event will arrive, so lightmap setup starts directly.
        if ( doodads.Length == 0 )
        {
            SetupLightmap( this._sceneData );
        }
    }

    protected void HandleDoodadLoaderCompleteEvent( DoodadLoader loader )
    {
        // The last completion moves on to lightmap setup; earlier ones only refresh the progress.
        DoodadLoadingCount--;

        if (DoodadLoadingCount == 0)
        {
            SetupLightmap( this._sceneData );
        }
        else
        {
            //未加载完毕时，更新进度
            this.InvokeSceneLoadEvent(SceneEventType.LoadingUpdate);
        }
    }
    #endregion

    /// <summary>
    /// 重写父类方法
    /// </summary>
    protected override void TryLoadComplete()
    {
        // The UI camera is enabled on every call, but LoadComplete fires only when the doodad and
        // lightmap counters are both zero.
        UICamera.gameObject.SetActive(true);
        // 所有场景初始化数据请求完成
        if ( DoodadLoadingCount == 0 && _lightMapRequestCount == 0 )
        {
            InvokeSceneLoadEvent( SceneEventType.LoadComplete );
        }
     
    }

    #region camera
    /// <summary>
    /// 配置摄像机
    /// </summary>
    /// <param name="sceneData"></param>
    private void SetupCamera( SteinSceneResData sceneData )
    {
        SceneCameraData cameraData = sceneData.GetComponent<SceneCameraData>();
        // Without SceneCameraData the camera keeps its previous settings and loading carries on.
        if ( cameraData == null )
        {
            Debug.LogError( "Scene root DOES NOT have a SceneCameraData!!" );
            return;
        }

        desktopViewCam.ApplyCameraSetting(cameraData);
        desktopViewCam.SetupCameraTween( cameraData.camType, cameraData.GetCamParams(), true );
        // 设置摄像机在不同的屏幕比下的视窗大小
        desktopViewCam._camera.rect = ResolutionHelper.SceneCamViewPort;
    }

    #endregion

    /// <summary>
    /// 设置总的资源数量
    /// </summary>
    /// <param name="count"></param>
    private void SetLoadingCount( int count )
    {
        // Both counters add to their current values rather than replacing them.
        SceneDoodadsNum += count;
        DoodadLoadingCount += count;
    }

    /// <summary>
    /// 重写父类的方法
    /// 本类拥有doodad读取，需要设置进度
    /// </summary>
    /// <param name="eventType"></param>
    protected override void InvokeSceneLoadEvent(SceneEventType eventType)
    {
        switch (eventType)
        {
            case SceneEventType.LoadBegin:
                this._loadingProgress = 0f;
                break;
            case SceneEventType.MainLoadComplete:
                this._loadingProgress = this.mainResLoadingWeight;
                break;
            case SceneEventType.LoadingUpdate:
                // For example, with 10 doodads of which 4 are still loading, progress is 0.1 + 0.9
                // × 6/10 = 0.64. Other event types leave the stored value unchanged before the
                // base call.
                this._loadingProgress = this.mainResLoadingWeight + this.doodadsLoadingWeight * this.DoodadsProgress;
                break;
        }

        base.InvokeSceneLoadEvent(eventType);
    }

    #region 进度计算

    /// <summary>
    /// 主资源的读取进度
    /// </summary>
    public override float LoadingProgress
    {
        get { return _loadingProgress; }
    }

    public float DoodadsProgress
    {
        get
        {
            // The fraction of doodads finished, e.g. (10 - 4) / 10 = 0.6.
            return ( SceneDoodadsNum - DoodadLoadingCount ) / (float)SceneDoodadsNum;
        }
    }

    /// <summary>
    /// 总进度
    /// </summary>
    public override float Progress
    {
        get { return _loadingProgress; }
    }
    #endregion

    public override void ResetProgress()
    {
        _loadingProgress = 0f;
    }

    /// <summary>
    /// 组装这个场景的ui控件界面(但不全是控件)
    /// </summary>
    protected void AssembleWidget()
    {
        // Only Root widgets are used. A Root widget's transform becomes platformRoot, and both
        // views are created under it.
        SteinSceneControlResData controlResData = this._sceneGO.GetComponent<SteinSceneControlResData>();
        if ( controlResData != null )
        {
            foreach ( var controlData in controlResData.Controls )
            {
                var data = controlData.controlData;

                if ( data.widget == null )
                {
                    continue;
                }

                switch ( data.type )
                {
                    case DynamicUIControlData.WidgetType.Root:
                        //装饰物的跟节点(取出节点后挂载在角色节点下)
                        this.platformRoot = data.widget.transform;
                        this.creatureView = CreateView(platformRoot);
                        this.chestView = CreateView(platformRoot);

                        break;
                    default:
                        {
                            continue;
                        }
                }
            }

           
        }
    }

    /// <summary>
    /// 在指定节点下创建模型
    /// </summary>
    /// <param name="root"></param>
    protected CreatureView CreateView(Transform root)
    {
        // The new view is placed at the parent's origin with unit scale and no rotation, so its
        // placement comes from the root node alone.
        CreatureView creatureView = CreatureView.CreateCreatureView();
        creatureView.transform.parent = root;        
        creatureView.transform.localPosition = Vector3.zero;
        creatureView.transform.localScale = Vector3.one;
        creatureView.transform.localRotation = Quaternion.Euler(0, 0, 0);
        //TreasureChest
        creatureView.gameObject.layer = 11;
        creatureView.useShadow = false;
        creatureView.Init();
        return creatureView;
    }

    /// <summary>
    /// Releasing and re-initialising the view clears any previous model before the new skeleton and
    /// body part are applied, then the card_show animation is cross-faded in. When view is null, a
    /// new view is created under platformRoot for this call only.
    /// </summary>
    protected void SetCharacter(CreatureView view, int bipId, int bodyId)
    {
        if (view == null)
        {
            view = CreateView(this.platformRoot);
        }
        view.Release();
        view.Init();
        view.HandleCreatureBipChangeEvent(bipId);
        view.HandleCreatureBodypartChangeEvent(new CreatureCorporalityElementData(0, bodyId));
        view.lagecyAnimator.CrossFade((int) AnimName.card_show);
    }
    #region 设置角色
    public void SetCharacter(int bipId, int bodyId)
    {
        // Hides the chest skeleton and stops its automatic animation, so only the character in
        // creatureView is visible.
        if (this.chestView.avatar.creatureBip != null)
        {
            this.chestView.avatar.creatureBip.SetActive(false);
            this.chestView.avatar.creatureBip.animation.playAutomatically = false;
        }
        SetCharacter(this.creatureView, bipId, bodyId);
    }

    /// <summary>
    /// Reverses SetCharacter: clears the character view and shows the chest skeleton again.
    /// </summary>
    public void RevertToChest()
    {
        this.creatureView.Release();
        this.chestView.avatar.creatureBip.SetActive(true);
    }

    public void SetChest(int bipId, int bodyId)
    {
        SetCharacter(this.chestView, bipId, bodyId);
    }
    #endregion

    /// <summary>
    /// 播放开启效果
    /// </summary>
    public void PlayEffect(int effectId)
    {
        // The effect is started on chestView and kept in chestEffect so StopEffect can remove it.
        chestEffect =  GameEffectManager.GetInstance().StartEffect(
            GameEffectType.Common, effectId, true,
            chestView, null,
            null, null);
    }

    /// <summary>
    /// 移除效果
    /// </summary>
    public void StopEffect()
    {
        if(chestEffect != null)
            GameEffectManager.GetInstance().RemoveEffect(chestEffect);
    }
}
