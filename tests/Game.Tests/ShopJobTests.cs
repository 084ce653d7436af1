/*
 * Drives purchases from the function menu and the shop building through GameHost and checks the
 * labels before and after. The role starts with 12,000 coins and 300 diamonds (gold_value), and
 * every expected number below is derived from those two values.
 */
using Xunit;

public class ShopJobTests
{
    [Fact]
    public void BuysCoinsWithDiamondsFromTheFunctionMenu()
    {
        using (GameHost host = new GameHost())
        {
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame, "click btn_add_coin", "wait 1", "show",
                "click btn_use", "wait 1", "show"));

            // Price of the first purchase: commonprice.xml row 1; coins: 20000 + level 12 * 100.
            Assert.Contains("label  bought_need_money: \"10\"", shown);
            // Before buying: 12,000 coins and 300 diamonds.
            Assert.Contains("label  coin_value: \"12,000\"", shown);
            Assert.Contains("label  gold_value: \"300\"", shown);
            // After buying: 12,000 + 21,200 = 33,200 coins and 300 − 10 = 290 diamonds.
            Assert.Contains("label  coin_value: \"33,200\"", shown);
            Assert.Contains("label  gold_value: \"290\"", shown);
            Assert.Contains("label  bought_get_coin: \"21200\"", shown);
        }
    }

    [Fact]
    public void BuysEnergyWithDiamondsFromTheFunctionMenu()
    {
        using (GameHost host = new GameHost())
        {
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame, "click energy_icon_btn", "wait 1", "show",
                "click btn_bought", "wait 1", "show"));

            // Price: commonprice.xml row 1 powerPrice; each purchase gives 120.
            Assert.Contains("label  bought_need_money: \"50\"", shown);
            // 60 energy before; 60 + 120 = 180 after, with 300 − 50 = 250 diamonds.
            Assert.Contains("label  energy_value_cur: \"60\"", shown);
            Assert.Contains("label  energy_value_cur: \"[1EFF00]180[-]\"", shown);
            Assert.Contains("label  gold_value: \"250\"", shown);
        }
    }

    [Fact]
    public void BuyingDiamondsForRealMoneyGoesToTheSdkAndGrantsNothing()
    {
        using (GameHost host = new GameHost())
        {
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame, "click btn_add_gold", "wait 1",
                "click activity_item(Clone)", "wait 2", "show"));

            Assert.Contains("label  activity_name_label: \"60 Diamonds\"", shown);
            Assert.Contains("label  activity_need_money: \"$0.99\"", shown);
            // DevSdkConnecter.CallSDKBuyProduct only logs: product, amount, server id, role id.
            Assert.Contains("[diamonds_60][1][1][10001][extend]", shown);
            // The balance stays at 300 diamonds because the purchase only reaches the log.
            Assert.Contains("label  gold_value: \"300\"", shown);
        }
    }

    [Fact]
    public void BuysAShopGoodForCoinsFromTheShopBuildingAndRefreshesItsGoodsForDiamonds()
    {
        using (GameHost host = new GameHost())
        {
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame, "click ShangRen", "wait 3", "show",
                "click Shopgoods_Item(Clone) 1", "wait 2", "click Buy_btn", "wait 3", "show",
                "click btn_refresh_shop", "wait 1", "show", "click btn_ok", "wait 2", "show"));

            // The first of the goods drawn from item.xml: Enchant Stone (1004) for 400 coins.
            string bought = shown.Substring(0, shown.IndexOf("label  alert_content"));
            Assert.Contains("label  goods_name: \"Enchant Stone\"", bought);
            Assert.Contains("label  goods_price: \"400\"", bought);
            Assert.Contains("label  coin_value: \"12,000\"", bought);
            // 12,000 − 400 = 11,600 after buying the stone.
            Assert.Contains("label  coin_value: \"11,600\"", bought);
            // A paid refresh (20 diamonds, commonprice.xml shopPrice) draws the next goods of item.xml.
            string refreshed = shown.Substring(shown.IndexOf("label  alert_content"));
            Assert.Contains("label  alert_content: \"Refresh the goods for 20 diamonds? Refreshed 0 times.\"", refreshed);
            // 300 − 20 = 280 diamonds after the paid refresh.
            Assert.Contains("label  gold_value: \"280\"", refreshed);
            // Recipe Page is missing before the refresh and present after it, so the refresh drew
            // new goods.
            Assert.DoesNotContain("label  goods_name: \"Recipe Page\"", bought);
            Assert.Contains("label  goods_name: \"Recipe Page\"", refreshed);
        }
    }
}
