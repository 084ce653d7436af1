/*
 * Pooled, reference-counted base for resources identified by a type and an integer id. Init sets
 * up a loader chosen by the subclass's ResLoaderType and queues it with
 * SteinResourceLoaderManager. The loader's Complete or Error event reaches OnResLoaderEvent, which
 * gives the payload to a holder built from ResHolderType, sets readiness and fires the waiting
 * callbacks once. Callers wait through ApplyResource and read content through the IResourceHolder
 * members, which all forward to the holder. OnGet and Release keep a count; at zero the holder and
 * loader are released and the object goes back to SteinResourceManager.
 */
using System;
using System.IO;

using UnityEngine;

public abstract class ASteinResourceBase : AbstractPoolObject, IResourceHolder {

    /// <summary>
    /// Callback signature for readiness notifications; it receives the type and id of the resource
    /// whose load finished or failed.
    /// </summary>
    public delegate void SteinResReadyDelegate(SteinResType resType, int id);
    /// <summary>
    /// 引用计数
    /// </summary>
    protected int _resRefCount;
    protected int _resId;
    protected SteinResType _resType;
    /// <summary>
    /// Set true only when a load completes; it is cleared on a load error and when the reference
    /// count reaches zero.
    /// </summary>
    protected bool _ready;

    /// <summary>
    /// Pending callbacks; InvokeResReadyEvent calls them once and then clears them, and the final
    /// Release also clears them.
    /// </summary>
    public SteinResReadyDelegate ResReadyEvent;

    /// <summary>
    /// Built lazily by ResHolder and set to null on the final Release, so a reused object gets a
    /// new holder.
    /// </summary>
    protected IResourceHolder _resHolder;
    /// <summary>
    /// Built lazily by ResLoader and set back to null by ReleaseLoader once a load ends.
    /// </summary>
    protected ASteinResLoaderBase _resLoader;

    protected abstract SteinResFileType ResHolderType
    {
        get;
    }

    protected abstract SteinResLoaderType ResLoaderType
    {
        get;
    }

    protected ASteinResourceBase()
    {

    }


    #region 资源配置获取

    public int ResId
    {
        get { return _resId; }
    }

    public SteinResType ResType
    {
        get { return _resType; }
    }


    #endregion

    /// <summary>
    /// The id and type are stored first because Setup receives them. Reading ResLoader then builds
    /// and subscribes the loader, and the manager queues it for loading.
    /// </summary>
    public void Init(SteinResType resType,int resId, SteinResLoadPriority loadPriority, SteinResReleaseType releaseType)
    {
        _resId = resId;
        _resType = resType;

        ResLoader.Setup(resId,_resType, loadPriority);
        SteinResourceLoaderManager.GetInstance().PushLoader(ResLoader);
    }

    /// <summary>
    /// Each OnGet needs a matching Release, since the object returns to the manager only when the
    /// count drops to zero.
    /// </summary>
    public void OnGet()
    {
        _resRefCount++;
    }

    public bool Ready
    {
        get { return _ready; }
    }

    /// <summary>
    /// Clearing after the call means each registered callback runs at most once per load.
    /// </summary>
    protected void InvokeResReadyEvent()
    {
        if(ResReadyEvent!=null)
        {
            ResReadyEvent(_resType, _resId);
            ResReadyEvent = null;
        }

    }

    public void PrintResContent()
    {
        object[] objs = LoadAll();

        UnityEngine.Debug.Log("PrintResContent [" + _resId + "][" + _resType + "]contents count[" + (objs == null ? 0 : objs.Length) + "]");
        if (objs == null)
            return;
        foreach (var obj in objs)
        {
            UnityEngine.Debug.Log("Content[" + (obj as UnityEngine.Object).name + "][" + (obj as UnityEngine.Object).GetType() + "]");
        }

    }


    #region IResourceHolder 实现

    public virtual object MainRes
    {
        get
        {
            return ResHolder.MainRes;
        }
    }

    public object Load(string resName)
    {
        return ResHolder.Load(resName);
    }

    public object Load(string resName, Type resType)
    {
        return ResHolder.Load(resName, resType);
    }

    public object[] LoadAll()
    {
        return ResHolder.LoadAll();
    }

    public object[] LoadAll(Type resType)
    {
        return ResHolder.LoadAll(resType);
    }

    public virtual void Unload()
    {
        ResHolder.Unload();
    }

    #endregion

    #region IPoolable 实现

    /// <summary>
    /// Decrements the count; at zero or below it resets to 0, releases the holder and the loader,
    /// drops pending callbacks and hands the object to SteinResourceManager.
    /// </summary>
    public virtual void Release()
    {
        _resRefCount--;

        if (_resRefCount <= 0)
        {
            _resRefCount = 0;
            _ready = false;

            if (_resHolder != null)
            {
                _resHolder.Release();
                _resHolder = null;
            }
            if (_resLoader != null)
            {
              _resLoader.RemoveOnLoaderEvent(OnResLoaderEvent);
              _resLoader.Release();
              _resLoader = null;
            }

            ResReadyEvent = null;
            SteinResourceManager.GetInstance().Release(this);
        }

    }

    /// <summary>
    /// Same loader teardown as in Release, used when a load ends while the resource is still
    /// referenced.
    /// </summary>
    protected void ReleaseLoader()
    {
        if (_resLoader != null)
        {
            _resLoader.RemoveOnLoaderEvent(OnResLoaderEvent);
            _resLoader.Release();
            _resLoader = null;
        }
    }

    /// <summary>
    /// Content is set only from the loader callback into the holder, so a direct call throws
    /// NotSupportedException.
    /// </summary>
    public void SetResource(object resource)
    {
        throw new NotSupportedException();
    }

    #endregion

    #region 资源引用



    /// <summary>
    /// When the resource is already ready, the callback runs at once and is not stored. Otherwise
    /// it waits for the next InvokeResReadyEvent, which also fires on a load error, so callbacks
    /// should check Ready.
    /// </summary>
    public void ApplyResource(SteinResReadyDelegate resUseMethod)
    {
        if (Ready)
        {
            resUseMethod(_resType, _resId);
            return;
        }
        ResReadyEvent += resUseMethod;
    }

    public void RemoveResouceReadyDele(SteinResReadyDelegate resUseMethod)
    {
        if(ResReadyEvent!=null)
            ResReadyEvent -= resUseMethod;
    }

    #endregion

    #region ResHolder


    /// <summary>
    /// Built lazily from the subclass's ResHolderType; it stays null if GetResHolder has no case
    /// for that type.
    /// </summary>
    public IResourceHolder ResHolder
    {
        get
        {
            if (_resHolder == null)
            {
  
                _resHolder = GetResHolder(this.ResHolderType);
            }
            return _resHolder;
        }
    }

    protected IResourceHolder GetResHolder(SteinResFileType resHolderType)
    {
        switch (resHolderType)
        {
            case SteinResFileType.AssetBundle:
                return new AssetBundleResHolder();
            case SteinResFileType.SpriteAssetBundle:
                return new SpriteResHolder();
            case SteinResFileType.FileStream:
                return new RawFileStreamResHolder();
            case SteinResFileType.MemStream:
                return new WWWStreamResHolder();
            case SteinResFileType.SimpleAsset:
                return new SimpleAssetBundleResHolder();
            default:
                return null;
        }
    }

    #endregion


    /// <summary>
    /// Builds the format-specific loader, then wraps it in a platform proxy. The editor check comes
    /// first, so the editor always gets EditorLoaderProxy. On a player, Android and iPhone get
    /// their own proxies and any other platform gets null.
    /// </summary>
    protected ASteinResLoaderBase GetResLoader(SteinResLoaderType resLoaderType)
    { 
         ASteinResLoaderBase resLoader = null;
         switch (resLoaderType)
         {
            case SteinResLoaderType.WWW:
                resLoader = new SteinWWWResLoader();
                break;
            case SteinResLoaderType.FileStream:
                resLoader = new LocalRawFileLoader();
                break;
            default:
                resLoader = null;
                break;
         }

       if(Application.isEditor)
           return new EditorLoaderProxy(resLoader);

       switch (Application.platform)
       { 
            case RuntimePlatform.Android:
                return new AndroidLoaderProxy(resLoader);
            case RuntimePlatform.IPhonePlayer:
                return new IOSLoaderProxy(resLoader);
            default:
                return null;
       }
    }

    /// <summary>
    /// OnResLoaderEvent is subscribed only when a loader was built.
    /// </summary>
    public ASteinResLoaderBase ResLoader
    {
        get
        {
            if (_resLoader == null)
            {
                _resLoader = GetResLoader(ResLoaderType);
                if (_resLoader != null)
                {
                    _resLoader.AddOnLoaderEvent(OnResLoaderEvent);
                }
            }
            return _resLoader;
        }
    }

    protected void OnResLoaderEvent(AlbenorLoaderEventType eventType, object param)
    {
        switch (eventType)
        {
            case AlbenorLoaderEventType.Complete:
                OnResLoaderComplete(param);
                break;
            case AlbenorLoaderEventType.Error:
                OnResLoaderError(param);
                break;

        }
    }

    /// <summary>
    /// Order matters here. RemoveLoader reads ResLoader while _resLoader is still set; after
    /// ReleaseLoader nulls it, reading ResLoader would build and subscribe a fresh loader. _ready
    /// is set before the callbacks run, so they see the resource as ready.
    /// </summary>
    protected virtual void OnResLoaderComplete(object param)
    {
        ResHolder.SetResource(param);

        SteinResourceLoaderManager.GetInstance().RemoveLoader(ResLoader);
        ReleaseLoader();
        _ready = true;

        InvokeResReadyEvent();
    }

    /// <summary>
    /// Records the loader's url and error, tears down as the success path does but leaves _ready
    /// false, and still fires the callbacks so that waiters hear the outcome.
    /// </summary>
    protected virtual void OnResLoaderError(object param)
    {
        ExceptionCollector.CollectException(new Exception(ResLoader.url+ "  "+ResLoader.Error));
       
        SteinResourceLoaderManager.GetInstance().RemoveLoader(ResLoader);
        ReleaseLoader();
        _ready = false;

        InvokeResReadyEvent();
    }

    public virtual void PrintResReadyEvent()
    {

    }
}
