/*
 * Static lookup tables for drawing arena rewards by RewardID: one gives a sprite size as a Vector3
 * whose z is always 0, the other gives the sprite name. The name table covers only six reward
 * types. copperCoin, addExp, roleExp, valour and unDefine have a size but no name, so a name
 * lookup for them has to handle the missing key.
 */
using System.Collections.Generic;
using UnityEngine;


public class ArenaProtocol
{

    public static Dictionary<RewardID, Vector3> rewardSpriteSizeMap = new Dictionary<RewardID, Vector3>
    {
        { RewardID.soul, new Vector3(44,35,0) },
        { RewardID.diamond, new Vector3(43,35,0) },
        { RewardID.mysticalCrystal, new Vector3(43,35,0) },
        { RewardID.mysticalStone, new Vector3(43,35,0) },
        { RewardID.prestige, new Vector3(43,35,0) },
        { RewardID.copperCoin, new Vector3(60,60,0) },
        { RewardID.addExp, new Vector3(60,60,0) },
        { RewardID.roleExp, new Vector3(60,60,0) },
        { RewardID.valour, new Vector3(60,60,0) },
        { RewardID.unDefine, new Vector3(60,60,0) },
        { RewardID.guildContribute, new Vector3(40,40,0) },
    };

    public static Dictionary<RewardID, string> rewardSpriteNameMap = new Dictionary<RewardID, string>
    {
        { RewardID.soul, "icon_coin" },
        { RewardID.diamond, "icon_diamond" },
        { RewardID.mysticalCrystal, "icon_diamond" },
        { RewardID.mysticalStone, "icon_diamond" },
        { RewardID.prestige, "icon_diamond" },
        { RewardID.guildContribute, "icon_coin_arena" },
    };

}
