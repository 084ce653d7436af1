/// <summary>
/// What a reward gives; read as a byte from messages and reward strings. The item kinds come first,
/// then the hero and the values. The lower-case names are older names of the same values that the
/// arena reward tables are keyed by, and Diamond is Gold.
/// </summary>
public enum RewardID : sbyte
{
    None = 0,
    Consumable = 1,
    Outfit = 2,
    Scroll = 3,
    SoulStone = 4,
    Fragment = 5,
    Hero = 6,
    Coin = 7,
    Gold = 8,
    Qd_Gold = 9,
    Charge_Gold = 10,
    Main_Gold = 11,
    LongLin_Bi = 12,
    DouJiao_Bi = 13,
    Body_Power = 14,
    Skill_Point = 15,
    Exp = 16,

    Diamond = Gold,

    soul = Coin,
    diamond = Gold,
    mysticalCrystal = Qd_Gold,
    mysticalStone = Charge_Gold,
    prestige = Main_Gold,
    copperCoin = Consumable,
    addExp = Outfit,
    roleExp = Scroll,
    valour = SoulStone,
    unDefine = Fragment,
    guildContribute = DouJiao_Bi,
}
