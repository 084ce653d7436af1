/// <summary>
/// Function ids used by name.
/// </summary>
public class FunctionConstants
{
    public const int FUNCTION_ID_ENHANCE_ONEKEY = FunctionID.Enchant_AKey;
}
