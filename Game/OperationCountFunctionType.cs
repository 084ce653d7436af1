/// <summary>
/// VIP function ids whose count limit is read with GameUserVipData.GetMaxCount.
/// </summary>
public class OperationCountFunctionType
{
    /// <summary>
    /// Skill point cap (SteinPlayer reads the same function 505).
    /// </summary>
    public const int SkillPointBuyCount = 505;
}
