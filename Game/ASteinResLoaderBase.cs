/*
 * Base for loaders that fetch one resource by url. Setup fills in the id, priority and url, and
 * StartLoad asks the subclass to begin, raising a Start event only if it reports success. Update
 * is polled to advance the load and raise Progress, Error or Complete through a single event.
 * Release drops listeners and clears the id and url, so the object holds no request.
 */
using System;

public enum SteinLoaderEventType
{
    Start,
    Progress,
    Error,
    Complete
}

public abstract class ASteinResLoaderBase
{
    #region Fields

    protected int _resId;
    protected string _url;
    protected bool _loading;
    protected SteinResLoadPriority _priority;

    #endregion

    #region Events

    protected event SteinResLoaderEventDelegate OnLoaderEvent;

    #endregion

    #region Abstracts

    public abstract string Error
    {
        get;
    }

    internal abstract bool StartLoadImpl();

    internal abstract void Update();

    #endregion

    #region Ctor

    protected ASteinResLoaderBase()
    {
    }

    #endregion

    #region Methods

    public virtual void AddOnLoaderEvent(SteinResLoaderEventDelegate eventListener)
    {
        OnLoaderEvent += eventListener;
    }

    public virtual void RemoveOnLoaderEvent(SteinResLoaderEventDelegate eventListener)
    {
        OnLoaderEvent -= eventListener;
    }
    /// <summary>
    /// Raises the event only when at least one listener is attached.
    /// </summary>
    internal virtual void InvokeOnLoaderEvent(AlbenorLoaderEventType eventType, object param)
    {
        if (OnLoaderEvent != null)
        {
            OnLoaderEvent(eventType, param);
        }
    }


    #endregion


    #region Properties
    public virtual string url
    {
        set { _url = value; }
        get { return _url; }
    }


    public void StartLoad()
    {
        // Start is raised after StartLoadImpl returns, so a subclass that raises Complete inside
        // StartLoadImpl delivers it before Start.
        if (StartLoadImpl())
        {
            InvokeOnLoaderEvent(AlbenorLoaderEventType.Start, this);
        }
    }

    public virtual void Setup(int resId, SteinResType resType, SteinResLoadPriority priority)
    {
        _resId = resId;
        _priority = priority;
        // Assigned through the virtual property, so a subclass setter can rewrite the url built
        // from type and id.
        url = SteinResUrlUtils.GetResUrl(resType, this._resId);
    }

    /// <summary>
    /// 这里是专门为API资源准备的
    /// </summary>
    public virtual void Setup(int resId, SteinResType resType, SteinResLoadPriority priority, string url)
    {
        // Unlike the first overload, the url is given directly instead of built from type and id,
        // and a warning is logged on every call.
        UnityEngine.Debug.LogWarning("Setup[" + url + "]");
        _resId = resId;
        _priority = priority;
        this.url = url;
    }

    public virtual void Setup(string url, SteinResLoadPriority priority)
    {
        // This overload leaves _resId unchanged.
        _priority = priority;
        this.url = url;
    }

    public virtual void Release()
    {
        OnLoaderEvent = null;
        // -1 marks the loader as holding no resource id.
        _resId = -1;
        url = null;
    }


    #endregion

}
