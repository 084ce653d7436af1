using Xunit;

public class OtherShopsJobTests
{
    [Fact]
    public void UnlocksTheGoblinShopBuysAndRefreshesIsRefusedTheBlackMarketAndBuysWithArenaMoney()
    {
        using (GameHost host = new GameHost(role =>
        {
            role["diamonds"] = 800;
            role["arenaMoney"] = 100;
        }))
        {
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame,
                "click DiJingShangRen", "wait 2", "click sellable_mask", "wait 1", "click unlock", "wait 1", "show",
                "click btn_ok", "wait 2", "show",
                "click Shopgoods_Item(Clone) 1", "wait 2", "show", "click Buy_btn", "wait 2",
                "click refresh", "wait 1", "show", "click btn_ok", "wait 2", "show",
                "click back_to_last_ui", "wait 1", "click ShenMiShangDi", "wait 2", "click sellable_mask", "wait 1",
                "click unlock", "wait 1", "click btn_ok", "wait 2", "show",
                "click back_to_last_ui", "wait 1", "click JingJiChang", "wait 2", "click exchange_award_btn", "wait 2",
                "click sellable_mask", "wait 1", "show", "click Shopgoods_Item(Clone) 1", "wait 2", "click Buy_btn", "wait 2",
                "show"));

            // The goblin shop opens for good for 500 diamonds; its first good, 2000 coins; a refresh, 20 diamonds
            // (commonprice.xml goblinShopPrice).
            Assert.Contains("label  alert_content: \"Open the Goblin Shop for good for 500 diamonds?\"", shown);
            Assert.Contains("label  gold_value: \"300\"", shown);
            Assert.Contains("button refresh  (Close/Goblinshop_UI(Clone))", shown);
            Assert.Contains("label  item_name: \"Guardian Soul Stone\"  (Close/Shopgoods_detail_UI(Clone))", shown);
            Assert.Contains("label  item_price: \"2000\"", shown);
            Assert.Contains("label  alert_content: \"Refresh the goods for 20 diamonds? Refreshed 0 times.\"", shown);
            Assert.Contains("label  coin_value: \"10,000\"", shown);
            Assert.Contains("label  gold_value: \"280\"", shown);
            // The black market costs 1000 diamonds: the game's own refusal.
            Assert.Contains("button unlock  (Close/black_market_shop_UI(Clone))", shown);
            Assert.Contains("label  alert_content: \"Not enough diamonds.\"", shown);
            // The arena shop's first good for 50 of the 100 arena money.
            Assert.Contains("label  total_money_count: \"100\"  (Close/PVPshop_UI(Clone))", shown);
            Assert.Contains("label  total_money_count: \"50\"  (Close/PVPshop_UI(Clone))", shown);
        }
    }
}
