/// <summary>
/// Role properties, named by a byte in the role property update and role buy messages.
/// </summary>
public enum RolePropertyType : byte
{
    Level = 0,
    CurExp = 1,
    Coins = 2,
    Gold = 3,
    RoleEnergy = 4,
    SkillPoint = 5,
    VipLevel = 6,
    VipExp = 7,
    BuyEnergyCount = 8,
    ArenaCoin = 9,
    DragonScaleCoin = 10,
    SignInTimes = 11,
    SignInState = 12,
}
