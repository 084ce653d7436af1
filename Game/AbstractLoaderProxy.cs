/// <summary>
/// Wraps another loader and forwards the url, Error, Update and all event subscription and raising
/// to it, so listeners attach to the inner loader's event; subclasses supply StartLoadImpl. Only
/// the three-argument Setup is forwarded whole; the other overloads keep the id and priority on the
/// proxy and pass just the url through.
/// </summary>
public abstract class AbstractLoaderProxy : ASteinResLoaderBase
{
    protected ASteinResLoaderBase _internalResLoader;

    public AbstractLoaderProxy(ASteinResLoaderBase loader)
    {
        _internalResLoader = loader;
    }

    // url 的属性 给proxy的最初机会可能会很有用

    public override string url
    {
        set
        {
            _internalResLoader.url = value;
        }
        get
        {
            return _internalResLoader.url;
        }
    }

    public override string Error
    {
        get { return _internalResLoader.Error; }
    }

    public override void Setup(int resId, SteinResType resType, SteinResLoadPriority priority)
    {
        _internalResLoader.Setup(resId, resType, priority);
    }

    internal override void Update()
    {
        _internalResLoader.Update();
    }

    public override void AddOnLoaderEvent(SteinResLoaderEventDelegate eventListener)
    {
        _internalResLoader.AddOnLoaderEvent(eventListener);
    }

    public override void RemoveOnLoaderEvent(SteinResLoaderEventDelegate eventListener)
    {
        _internalResLoader.RemoveOnLoaderEvent(eventListener);
    }

    internal override void InvokeOnLoaderEvent(AlbenorLoaderEventType eventType, object param)
    {
        _internalResLoader.InvokeOnLoaderEvent(eventType, param);
    }

    public override void Release()
    {
        // The base call clears the proxy's own listeners, sets its id to -1 and, through the
        // overridden url setter, sets the inner url to null before the inner loader is released.
        base.Release();
        _internalResLoader.Release();
    }
}
