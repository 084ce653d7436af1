/// <summary>
/// Consumable sub type of the enchant materials (RoleBagCommon.OfStone).
/// </summary>
public class WorldMapGeneral
{
    public const int GOODID_ENHANCE = RoleBagCommon.OfStone;
}
