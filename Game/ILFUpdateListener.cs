/// <summary>
/// An update listener that SDevidedUpdater calls on its low-frequency frames.
/// </summary>
public interface ILFUpdateListener : IUpdateListener
{
}
