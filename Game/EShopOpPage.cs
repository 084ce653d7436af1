/// <summary>
/// Shop module screens a shop opens over itself (ShopModule.ShopMenu).
/// </summary>
public enum EShopOpPage : byte
{
    Goods = ShopModule.ShopMenu.BoughtItem_UI,
    SellPage = ShopModule.ShopMenu.Sellabel_UI,
}
