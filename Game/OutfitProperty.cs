/// <summary>
/// Outfit property ids shown by the enchant screen; each is the hero property slot it raises
/// (OutfitData.GetPeroPertyAddValue), and its name is text 20000 + id.
/// </summary>
public enum OutfitProperty
{
    OF_BOOST = 0,
    OF_AGILE = 1,
    OF_INTELLIGENCE = 2,
    OF_STAMINA = 3,
    OF_ATK = 4,
    OF_ATTACKSPEED = 5,
    OF_MAGIC_ATTACK = 6,
    OF_PHYSICS_DEFENSE = 7,
    OF_MAGIC_DEFENSE = 8,
    OF_MAX_HP = 9,
    OF_MAGIC_SUCK = 10,
    OF_SUCK_BLOOD = 11,
    OF_DODGE = 12,
    OF_HIT = 13,
    OF_CRIT = 14,
    OF_CRIT_INJURY = 15,
    OF_MP = 16,
    OF_COOLDOWN = 17,
    OF_XS_QIANGHUA = 18,
    OF_XS_MOFA = 19,
    OF_XS_XUNZHANG = 20,
    OF_XS_BAOZANG = 21,
    OF_SHIZHONGJI = 22,
    OF_CHABAOJIANSU = 23,
    OF_PAOPAOTANG = 24,
}
