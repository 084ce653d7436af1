/// <summary>
/// ItemData.type values compared as numbers.
/// </summary>
public class GoodsType
{
    public const int CONSUMABLE = 0;
}
