/// <summary>
/// ItemData.type, the goods type of an item (the same numbers as RoleBagCommon).
/// </summary>
public enum SteinItemType : byte
{
    Consumable = RoleBagCommon.Consumabel,
    Outfit = RoleBagCommon.Outfit,
    Scroll = RoleBagCommon.Scroll,
    SoulStone = RoleBagCommon.SoulStone,
    Fragment = RoleBagCommon.Fragement,
    Property = 5,
}
