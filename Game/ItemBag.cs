/// <summary>
/// Item numbers used by the bag.
/// </summary>
public class ItemBag
{
    /// <summary>
    /// ItemData.type values.
    /// </summary>
    public enum ItemType
    {
        MaterialItem = 4,
    }

    /// <summary>
    /// ItemData.quality bands, the keys of HeroQualityGeneral.QUALITY_ROLEBAG_FRAME_MAP.
    /// </summary>
    public enum ItemQualityType
    {
        White = 0,
        Green = 1,
        Blue = 2,
        Purple = 3,
    }
}
