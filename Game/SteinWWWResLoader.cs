/*
 * Loader that fetches its url with Unity's WWW and is polled each frame. Update raises Error if
 * the request reports one, Complete with the WWW object when done, and Progress with the current
 * fraction otherwise. Error and Complete both end polling, so each is raised at most once per
 * load.
 */
using System;
using UnityEngine;

/// <summary>
/// Stein WWW file loader.
/// </summary>

public class SteinWWWResLoader : ASteinResLoaderBase
{
    #region Fields

    protected WWW _wwwObj;

    #endregion

    #region Ctor

    public SteinWWWResLoader()
    {
    }

    #endregion

    public override string Error
    {
        get { return this._wwwObj.error; }
    }

    internal override bool StartLoadImpl()
    {

        _wwwObj = new WWW(url);
        _loading = true;
        return true;
    }

    internal override void Update()
    {
        if (!_loading)
        {
            return;
        }
        if (_wwwObj == null)
        {
            return;
        }
        // Error is checked before isDone, so a failed request raises only Error.
        if (!string.IsNullOrEmpty(_wwwObj.error))
        {
            Debug.LogError("_wwwObj.error [" + _wwwObj.error + "][" + url + "]");
            InvokeOnLoaderEvent(AlbenorLoaderEventType.Error, _wwwObj.error);
            _loading = false;
            return;
        }
        if (_wwwObj.isDone == true)
        {
            InvokeOnLoaderEvent(AlbenorLoaderEventType.Complete, _wwwObj);
            _loading = false;
        }
        else
        {
            InvokeOnLoaderEvent(AlbenorLoaderEventType.Progress, _wwwObj.progress);
        }
    }

    public override void Release()
    {
        base.Release();
        if (_wwwObj != null)
        {
            // The WWW object is disposed and cleared along with the base state.
            _wwwObj.Dispose();
            _wwwObj = null;
        }
    }
}
