/// <summary>
/// Screen ids of the role bag module (RoleBagModule.RoleBagAll) by the screen they show.
/// </summary>
public class AssetFileDepository
{
    public enum UIDynamicAssetID
    {
        /// <summary>
        /// Recover consumables open the hero feeding screen, which takes the bag item.
        /// </summary>
        ConsumabelsItemInfo = RoleBagModule.RoleBagAll.hero_eat_medicine_ui,
        SellGoodsUI = RoleBagModule.RoleBagAll.sell_goods_item,
        RoleBagItemInfo = RoleBagModule.RoleBagAll.item_detail_ui,
        /// <summary>
        /// Scrolls use the detail screen, which has its own scroll layout.
        /// </summary>
        StudySpellUI = RoleBagModule.RoleBagAll.item_detail_ui,
    }
}
