/// <summary>
/// Marks item data.
/// </summary>
public interface IItem
{
}
