/// <summary>
/// Ids of the basic resource bundles loaded before anything else: UIRes/999 and System/1.
/// </summary>
public static class SteinResId
{
    public const int EmptyUI = 999;
    public const int SystemRes = 1;
}
