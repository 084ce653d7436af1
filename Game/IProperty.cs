/// <summary>
/// Marks data that carries hero properties.
/// </summary>
public interface IProperty
{
}
