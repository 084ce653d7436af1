/// <summary>
/// Function ids of openable shops.
/// </summary>
public enum FunctionOpenId
{
    FUNCTION_OPEN_GOBLIN_SHOP = FunctionID.GOBLIN_SHOP,
}
