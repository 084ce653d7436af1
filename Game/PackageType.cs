/// <summary>
/// Goods types of dropped items (ItemData.type).
/// </summary>
public enum PackageType : sbyte
{
    SoulStone = RoleBagCommon.SoulStone,
}
