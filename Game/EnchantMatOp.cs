/// <summary>
/// Event codes of EnchantManager.OnUpdateCellData.
/// </summary>
public class EnchantMatOp
{
    /// <summary>
    /// Each constant is equal to its EnchantManager code, so a handler can test an event code
    /// against either name.
    /// </summary>
    public const int MAT_FULL = EnchantManager.Mat_Full;
    public const int MAT_EMPTY = EnchantManager.Mat_NoneMat;
    /// <summary>
    /// Additions and removals of a material count get separate codes.
    /// </summary>
    public const int EXTRA_NEWMAT = EnchantManager.Mat_NumChange_Add;
    public const int EXTRA_OLDMAT = EnchantManager.Mat_NumChange_Remove;
    public const int MAT_ENCHANT_OK = EnchantManager.EnchantOK;
}
