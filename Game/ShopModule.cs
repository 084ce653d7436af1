/*
 * Defines the shop identifiers and the shop UI module. ShopType holds byte codes for five shop
 * kinds. ShopModule.ShopType and ShopCmd re-expose some of those codes as enums whose values equal
 * the global constants. ShopModule registers seven screens under the ShopMenu ids with their
 * prefab names and classes, and callers open them by sending a UIControlCommand for
 * SteinModuleId.Shop. It uses the UI cache, handles no custom commands and returns false for every
 * message.
 */
using UnityEngine;

public class ShopType
{
    ///<summary>
    ///普通商店
    ///</summary>
    public const byte NormalShop = 1;
    ///<summary>
    ///PVP商店
    ///</summary>
    public const byte PVPShop = 2;
    ///<summary>
    ///远征商店
    ///</summary>
    public const byte ExpeditionShop = 3;
    ///<summary>
    ///地精商店
    ///</summary>
    public const byte GoblinShop = 4;
    ///<summary>
    ///黑市商店
    ///</summary>
    public const byte BlackMraket = 5;
}

public class ShopModule : ASteinUIModuleBase
{
    /// <summary>
    /// Screen ids, used as UIRegist keys in RegistUIs and as the menu argument of open commands,
    /// such as BoughtItem_UI in ShopItem.
    /// </summary>
    public class ShopMenu
    {
        public const int NormalShop_UI =0;
        public const int BoughtItem_UI =1;
        public const int PVPShop_UI=2;
        public const int BlackMarket_UI = 3;
        public const int GoblinShop_UI = 4;
        public const int Expedition_UI = 5;
        public const int Sellabel_UI = 6;
    }

    /// <summary>
    /// Shop types handed to the refresh and unlock requests.
    /// </summary>
    public enum ShopType : byte
    {
        /// <summary>
        /// Values come straight from the global constants, so PVP is 2, expedition 3 and goblin 4,
        /// the same as the byte codes.
        /// </summary>
        ShopType_PVPShop = global::ShopType.PVPShop,
        ShopType_ExpeditionShop = global::ShopType.ExpeditionShop,
        ShopType_GoblinShop = global::ShopType.GoblinShop,
    }

    /// <summary>
    /// The black market screen hands Bought to the unlock and refresh requests as its shop type.
    /// </summary>
    public enum ShopCmd : byte
    {
        Bought = global::ShopType.BlackMraket,
    }
    
    public override SteinModuleId ModuleID
    {
        get
        {
            return SteinModuleId.Shop;
        }
    }

    public override bool UseUICache
    {
        get
        {
            return true;
        }
    }

    protected override void ProcessCustomCommand(CustomModuleCommand command)
    {

    }
    protected override void RegistUIs()
    {
        UIRegist.Add(ShopMenu.NormalShop_UI, new UIRegisttryData("NormalShop_UI", typeof(NormalShopUI)));
        // BoughtItem_UI opens the goods detail screen, not a separate bought-items list.
        UIRegist.Add(ShopMenu.BoughtItem_UI, new UIRegisttryData("Shopgoods_detail_UI", typeof(ShopgoodsDetailUI)));
        UIRegist.Add(ShopMenu.PVPShop_UI, new UIRegisttryData("PVPshop_UI", typeof(PVPShopUI)));
        UIRegist.Add(ShopMenu.GoblinShop_UI, new UIRegisttryData("Goblinshop_UI", typeof(GoblinShopUI)));
        UIRegist.Add(ShopMenu.BlackMarket_UI, new UIRegisttryData("black_market_shop_UI", typeof(BlackMarketUI)));
        UIRegist.Add(ShopMenu.Expedition_UI, new UIRegisttryData("expedition_shop_UI", typeof(ExpeditionShopUI)));
        UIRegist.Add(ShopMenu.Sellabel_UI, new UIRegisttryData("sellable_ui", typeof(SellableUI)));
    }

    public override bool OnMessage(MessageBase message)
    {
        return false;
    }

}
