/// <summary>
/// ConsumableData.subType values (RoleBagCommon): Recover items are fed to heroes.
/// </summary>
public enum SteinItemSubType : byte
{
    Recover = RoleBagCommon.ExpMedicine,
}
