/// <summary>
/// Marks objects placed in the 2D UI layers.
/// </summary>
public interface IStein2DObject
{
}
