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
            Assert.Contains("label  coin_value: \"12,000\"", shown);
            Assert.Contains("label  gold_value: \"300\"", shown);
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
            Assert.Contains("label  gold_value: \"300\"", shown);
        }
    }

    [Fact]
    public void BuysAShopGoodForCoinsFromTheShopBuilding()
    {
        using (GameHost host = new GameHost())
        {
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame, "click ShangRen", "wait 3", "show",
                "click Shopgoods_Item(Clone)", "wait 2", "click Buy_btn", "wait 3", "show"));

            // The role's shop slot 2: Wooden Shield (item.xml 2002) for 2500 coins.
            Assert.Contains("label  goods_name: \"Wooden Shield\"", shown);
            Assert.Contains("label  goods_price: \"2500\"", shown);
            Assert.Contains("label  coin_value: \"12,000\"", shown);
            Assert.Contains("label  coin_value: \"9,500\"", shown);
        }
    }
}
