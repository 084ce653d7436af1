/// <summary>
/// ConsumableData.subType values (RoleBagCommon.ExpMedicine is 1).
/// </summary>
public enum ConsumableSubType : byte
{
    GainExp = 1,
}
