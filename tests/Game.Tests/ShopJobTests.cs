using System.IO;
using System.Text.RegularExpressions;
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
            string log = host.ServerLog();
            Assert.Contains("[tcp] buy coin x1: -10 diamonds, +21200 coins; diamonds 290, coins 33200, bought 1 times", log);
            string role = RoleFile(log);
            Assert.Contains("\"diamonds\": 290,", role);
            Assert.Contains("\"coins\": 33200,", role);
            Assert.Contains("\"payCoinTimes\": 1,", role);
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
            string log = host.ServerLog();
            Assert.Contains("[tcp] buy energy: -50 diamonds, +120 energy; diamonds 250, energy 180, bought 1 times", log);
            string role = RoleFile(log);
            Assert.Contains("\"diamonds\": 250,", role);
            Assert.Contains("\"energy\": 180,", role);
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
            Assert.Contains("[diamonds_60][1][1][1][extend]", shown);
            Assert.Contains("label  gold_value: \"300\"", shown);
            Assert.Contains("\"diamonds\": 300,", RoleFile(host.ServerLog()));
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
            string log = host.ServerLog();
            Assert.Contains("[tcp] shop 1 buy slot 2: 2002 x1 for 2500 coins; coins 9500, diamonds 300, held 1", log);
            string role = RoleFile(log);
            Assert.Contains("\"coins\": 9500,", role);
            Assert.Matches("\"items\": \\[[^\\]]*\"id\": 2002,\\s+\"count\": 1\\b", role);
            Assert.Matches("\"id\": 2002,\\s+\"count\": 1,\\s+\"moneyType\": 2,\\s+\"price\": 2500,\\s+\"bought\": true", role);
        }
    }

    private static string RoleFile(string serverLog)
    {
        return File.ReadAllText(Regex.Match(serverLog, @"data  (\S+role\.json)").Groups[1].Value);
    }
}
