/*
 * Defines the chest UI module. It registers the chest selection and chest screens under their ids,
 * handles no network messages or custom commands, and asks for its UIs to be cached. The constants
 * hold scene item object names and numeric resource ids used by the chest views.
 */
using UnityEngine;

public class TreasureChestModule : ASteinUIModuleBase
{
    public const int UIID_CHEST_SELECT = 0;

    public const int UIID_CHEST = 1;

    public const string CHEST_ITEM_NAME_BRONZE = "chest_item_bronze";
    public const string CHEST_ITEM_NAME_GOLD = "chest_item_gold";
    public const string CHEST_ITEM_NAME_SOUL = "chest_item_soul";

    /// <summary>
    /// 宝箱特效
    /// </summary>
    public const int RES_CHEST_EFFECT = 20218; 

    /// <summary>
    /// 死魂宝晶
    /// </summary>
    public const int RES_SOUL_CRYSTAL_EFFECT = 20230; 

    /// <summary>
    /// 场景
    /// </summary>
    public const int RES_SCENE = 5013;

    /// <summary>
    /// 青铜宝箱（骨骼）
    /// </summary>
    public const int RES_BRONZE_CHEST_BIP = 51016;

    /// <summary>
    /// 青铜宝箱（皮肤）
    /// </summary>
    public const int RES_BRONZE_CHEST_MESH = 50016;

    /// <summary>
    /// 黄金宝箱（骨骼）
    /// </summary>
    public const int RES_GOLD_CHEST_BIP = 51015;

    /// <summary>
    /// 黄金宝箱（皮肤）
    /// </summary>
    public const int RES_GOLD_CHEST_MESH = 50015;

    /// <summary>
    /// 灵魂宝晶（骨骼）
    /// </summary>
    public const int RES_SOUL_CRYSTAL_BIP = 51017;

    /// <summary>
    /// 灵魂宝晶（皮肤）
    /// </summary>
    public const int RES_SOUL_CRYSTAL_MESH = 50017;

    protected override void ProcessCustomCommand( CustomModuleCommand command )
    {

    }

    /// <summary>
    /// Returns false for every message; chest network traffic is handled by
    /// TreasureChestDataManager.
    /// </summary>
    public override bool OnMessage( MessageBase message )
    {
        return false;
    }

    public override SteinModuleId ModuleID
    {
        get { return SteinModuleId.TreasureChest; }
    }

    protected override void RegistUIs()
    {
        // The selection screen is the one TreasureChestDataManager opens through UIID_CHEST_SELECT
        // during the guide.
        UIRegist.Add( UIID_CHEST_SELECT, new UIRegisttryData( "chest_select_ui", typeof( ChestSelectUI ) ) );
        UIRegist.Add( UIID_CHEST, new UIRegisttryData( "treasure_chest_ui", typeof( TreasureChestUI ) ) );
    }

    public override bool UseUICache
    {
        get
        {
            return true;
        }
    }
}
