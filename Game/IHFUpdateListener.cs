/// <summary>
/// An update listener that SDevidedUpdater calls every frame.
/// </summary>
public interface IHFUpdateListener : IUpdateListener
{
}
