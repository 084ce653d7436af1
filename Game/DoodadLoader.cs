/*
 * Loads one scene doodad from its prefab resource and places it under a given root. SetupLoader
 * stores the root and the doodad data. StartLoader requests the Doodad resource by prefabId and
 * hands it ApplyDoodad as the callback. ApplyDoodad instantiates the prefab, copies the stored
 * local transform, applies renderer settings through the virtual ApplyLightMap, and raises the
 * completion event. Subclasses change only the shadow flags. POReset and Release clear every
 * reference so the pool can reuse the loader.
 */
using UnityEngine;

public delegate void DoodadLoaderCompleteDele(DoodadLoader loader);

/**
 * Doodad loader
 **/
public class DoodadLoader:AbstractPoolObject
{
    /// <summary>
    /// Holds the placement data, the renderer data and the prefabId. It is null after Release, and
    /// StartLoader then only logs a warning and never raises the completion event.
    /// </summary>
    protected SteinSceneDoodadResData _doodadData;
    protected GameObject _doodadRoot;
    protected DoodadResource _resource;
    /// <summary>
    /// The live instance. It is destroyed before a new one is made and again on Release.
    /// </summary>
    protected GameObject _doodad;

    #region Events Definition
    /// <summary>
    /// Subscribers receive this loader. Release clears the event, so a pooled loader that is reused
    /// does not notify the listeners of an earlier scene.
    /// </summary>
    public event DoodadLoaderCompleteDele DoodadLoaderCompleteEvent;
    #endregion

    /// <summary>
    /// Only stores references, so it must run before StartLoader.
    /// </summary>
    public void SetupLoader(GameObject doodadRoot, SteinSceneDoodadResData doodadData)
    {
        _doodadRoot = doodadRoot;
        _doodadData = doodadData;
    }

    public void StartLoader()
    {
        if (_doodadData == null)
        {
            Debug.LogWarning("Starting a null doodad loader");

            return;
        }

        // ApplyDoodad is registered as the callback that ApplyResource invokes with the resource
        // type and id.
        _resource = SteinResourceManager.GetInstance().GetResource(SteinResType.Doodad, _doodadData.prefabId) as DoodadResource;
        _resource.ApplyResource(ApplyDoodad);
    }

    private void ApplyDoodad(SteinResType resType, int id)
    {
        try
        {
            // If the callback runs again, the previous instance is destroyed first so that only
            // one copy stays under the root.
            if (_doodad != null)
            {
                GameObject.Destroy(_doodad);
            }

            // A resource with no main object still raises completion, so a counter waiting on this
            // loader still goes down.
            if (_resource.MainRes == null)
            {
                InvokeCompleteEvent();

                return;
            }

            _doodad = Object.Instantiate(_resource.MainRes as Object) as GameObject;
            _doodad.isStatic = _doodadData.gameObjectData.isStatic;
            // The parent is set before the local values so that the stored position, rotation and
            // scale are read relative to doodadRoot.
            _doodad.transform.parent = _doodadRoot.transform;
            _doodad.transform.localPosition = _doodadData.gameObjectData.transform.localPosition;
            _doodad.transform.localRotation = _doodadData.gameObjectData.transform.localRotation;
            _doodad.transform.localScale = _doodadData.gameObjectData.transform.localScale;

            // The prefab root may have no Renderer. ApplyLightMap skips a null renderer.
            ApplyLightMap(_doodad.renderer);

            InvokeCompleteEvent();
        }
        catch (System.Exception err)
        {
            // A failure is logged with the prefab id and the resource id and passed to
            // ExceptionCollector. Completion is still raised so that the scene load does not wait
            // on this doodad.
            Debug.LogError("[" + _doodadData.prefabId + "]_resource[" + _resource.ResId + "]" + err.ToString());
            ExceptionCollector.CollectException(new System.Exception("[" + _doodadData.prefabId + "]_resource[" + _resource.ResId + "]\n" + err.ToString()));
            InvokeCompleteEvent();
        }
    }

    protected void InvokeCompleteEvent()
    {
        if (DoodadLoaderCompleteEvent != null)
        {
            DoodadLoaderCompleteEvent(this);
        }
    }

    /// <summary>
    /// The base version copies both shadow flags, the lightmap index and the tiling offset from the
    /// doodad data. The index selects an entry in LightmapSettings.lightmaps.
    /// </summary>
    protected virtual void ApplyLightMap(Renderer doodadRenderer)
    {
        if (doodadRenderer != null)
        {
            doodadRenderer.castShadows = _doodadData.gameObjectData.renderer.castShadows;
            doodadRenderer.receiveShadows = _doodadData.gameObjectData.renderer.receiveShadows;
            doodadRenderer.lightmapIndex = _doodadData.gameObjectData.renderer.lightmapIndex;
            doodadRenderer.lightmapTilingOffset = _doodadData.gameObjectData.renderer.lightmapTilingOffset;
        }
    }

    #region AbstractPoolObject
    /// <summary>
    /// A pool reset runs the full Release, so a recycled loader holds no resource, no instance and
    /// no subscribers.
    /// </summary>
    public override void POReset()
    {
        base.POReset();
        Release();
    }
    #endregion

    #region IReleasable
    /// <summary>
    /// Each resource field is null-checked before use. On a loader that was never started, this
    /// only drops references.
    /// </summary>
    public void Release()
    {
        _doodadRoot = null;
        _doodadData = null;

        if (_resource != null)
        {
            _resource.Release();
            _resource = null;
        }

        DoodadLoaderCompleteEvent = null;

        if (_doodad != null)
        {
            GameObject.Destroy(_doodad);
            _doodad = null;
        }
    }
    #endregion

    #region Object

    public override string ToString()
    {
        return string.Format("[DoodadLoader]_doodadData.prefabId[" + _doodadData.prefabId + "]ResId[" + _resource.ResId + "]");
    }

    #endregion
}
