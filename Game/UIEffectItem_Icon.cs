/// <summary>
/// Declares a class with no fields, properties or methods, so it holds no state.
/// </summary>
public class UIEffectItem_Icon
{
}
