/// <summary>
/// Proxy that passes StartLoadImpl and Update straight to the wrapped loader, adding no behaviour
/// of its own.
/// </summary>
public class AndroidLoaderProxy : AbstractLoaderProxy
{
    public AndroidLoaderProxy(ASteinResLoaderBase loader)
        : base(loader)
    {
    }

    internal override bool StartLoadImpl()
    {
        return _internalResLoader.StartLoadImpl();
    }

    internal override void Update()
    {
        _internalResLoader.Update();
    }
}
