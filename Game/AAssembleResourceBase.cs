/*
 * Turns a loaded dependence description into a ready GameObject. When the loader hands over its
 * result, the holder's main resource is read as a SteinResDependence. Every listed prefab, mesh
 * and texture is then requested from SteinResourceManager, and each completion lowers a shared
 * counter. When the counter reaches zero, the main prefab is loaded from the holder and the
 * dependencies are released, along with the holder by default. Listeners are then told the
 * resource is ready, whether the load succeeded or fell back to an empty GameObject. Release
 * undoes all of this once the reference count drops to zero.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// AAssembleResourceBase 扩展ASteinResourceBase
/// </summary>
public abstract class AAssembleResourceBase : ASteinResourceBase
{
    #region Fields

    protected SteinResDependence _dependenceData;

    /// <summary>
    /// Counts the dependency loads still outstanding. LoadDependence sets it to the total,
    /// DepResReady lowers it, and readiness is tried whenever it is zero or below.
    /// </summary>
    protected int depResLoadingCount;

    protected GameObject _mainGo;

    /// <summary>
    /// Dependencies are kept per type so they can be released after the main prefab is loaded, or
    /// when this resource is released.
    /// </summary>
    protected List<ASteinResourceBase> _preResList = new List<ASteinResourceBase>();
    protected List<ASteinResourceBase> _meshResList = new List<ASteinResourceBase>();
    protected List<ASteinResourceBase> _texResList = new List<ASteinResourceBase>();
    #endregion

    #region Ctor

    protected AAssembleResourceBase()
    {
    }

    #endregion

    #region Properties
    /// <summary>
    /// Subclasses return false to keep the holder after the main prefab is loaded; Release then
    /// frees it instead.
    /// </summary>
    protected virtual bool ReleaseHolderAfterLoad
    {
        get { return true; }
    }
    #endregion

    protected override void OnResLoaderComplete(object param)
    {
        ResHolder.SetResource(param);
        LoadDependence();

    }

    protected virtual void LoadDependence()
    {
        // If the holder's main resource is not a SteinResDependence, the error is logged and this
        // method returns without setting ready or raising the ready event.
        _dependenceData = _resHolder.MainRes as SteinResDependence;
        if (_dependenceData == null)
        {
            Debug.LogError("AAssembleResourceBase [" + _resId + "] has no _dependenceData");
            return;
        }

        // Example: 2 prefabs, 1 mesh and 3 textures give a count of 6, and the sixth DepResReady
        // call drives it to 0. With no dependencies at all, readiness is tried at once.
        depResLoadingCount = _dependenceData.prefabIds.Length + _dependenceData.meshIds.Length + _dependenceData.textureIds.Length;
        if (depResLoadingCount == 0)
        {
            TrySetResReady();

        }
        else
        {
            LoadDepRes(SteinResType.Prefab, _dependenceData.prefabIds, _preResList);

            LoadDepRes(SteinResType.Mesh, _dependenceData.meshIds, _meshResList);

            LoadDepRes(SteinResType.Texture, _dependenceData.textureIds, _texResList);

        }
    }

    protected void LoadDepRes(SteinResType resType, int[] resIds, List<ASteinResourceBase> depResList)
    {
        foreach (var meshId in resIds)
        {
            ASteinResourceBase tmpRes = SteinResourceManager.GetInstance().GetResource(resType, meshId);
            // DepResReady is the completion callback, and the resource is also kept in depResList
            // so it can be released later.
            tmpRes.ApplyResource(DepResReady);

            depResList.Add(tmpRes);
        }
    }

    public void DepResReady(SteinResType resType, int id)
    {
        // The type and id are not used; each callback counts one dependency as done.
        depResLoadingCount--;
        TrySetResReady();
    }

    protected void UnloadDepRes(List<ASteinResourceBase> depResList)
    {
        foreach (var res in depResList)
        {
            res.Release();
        }
        depResList.Clear();
    }

    /// <summary>
    /// 所有依赖资源全部加载完成后就Ready了
    /// </summary>
    protected void TrySetResReady()
    {
        // A second arrival at zero after readiness is only reported through ExceptionCollector, so
        // the main prefab is loaded and the ready event raised at most once per load.
        if (depResLoadingCount <= 0)
        {
            if (_ready)
            {
                ExceptionCollector.CollectException(new Exception("TrySetResReady [" + _resId + "] error depLoadingCount[" + depResLoadingCount + "]"));
                return;
            }
            _ready = true;


            try
            {
                // The main prefab is loaded before the dependency resources are released, so they
                // are still held during this load.
                _mainGo = _resHolder.Load(_dependenceData.mainPrefabName, typeof(GameObject)) as GameObject;

                UnloadDepRes(_meshResList);
                UnloadDepRes(_texResList);
                UnloadDepRes(_preResList);

                if (ReleaseHolderAfterLoad && _resHolder != null)
                {
                    _resHolder.Release();
                    _resHolder = null;
                }

                ReleaseLoader();
            }
            catch (Exception ex)
            {
                string tIntroducingInfo = "Res[" + this._resId + "] resHolder[" + (_resHolder != null) + "]_dependenceData[" + (_dependenceData != null) + "]";

                // On failure an empty GameObject is created, so MainRes still returns a non-null
                // object after the ready event.
                _mainGo = new GameObject();
                ExceptionCollector.CollectException(new Exception(tIntroducingInfo + ex.ToString()));
            }
            finally
            {
                // Runs on both success and failure, so listeners are always notified once
                // readiness is reached.
                InvokeResReadyEvent();
            }
        }
    }

    #region IResource Members

    public override object MainRes
    {
        get
        {
            if (_ready)
            {
                // Null until TrySetResReady has set _ready.
                return _mainGo;
            }
            return null;
        }
    }

    public override void Release()
    {
        // Only the last release, with the count at or below zero, tears everything down. The count
        // is clamped back to 0, listeners are dropped and the resource is removed from
        // SteinResourceManager.
        _resRefCount--;
        if (_resRefCount <= 0)
        {
            _ready = false;
            _resRefCount = 0;
            _mainGo = null;
            _dependenceData = null;
            UnloadDepRes(_meshResList);
            UnloadDepRes(_texResList);
            UnloadDepRes(_preResList);
            if (_resHolder != null)
            {
                _resHolder.Release();
                _resHolder = null;
            }
            ReleaseLoader();
            ResReadyEvent = null;
            SteinResourceManager.GetInstance().Release(this);
        }
    }

    #endregion
}
