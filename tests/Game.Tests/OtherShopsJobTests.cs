/*
 * Plays scripted shop visits through GameHost with a role whose JSON a callback edits before the
 * game starts. Every show is appended to one string, so most checks only prove that a label
 * appeared at some point. Where order matters, the code takes the first or the last regex match.
 * The arithmetic starts from the role's 12,000 coins and the diamond and arena or expedition
 * amounts set in the callback.
 */
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

public class OtherShopsJobTests
{
    [Fact]
    public void UnlocksTheGoblinShopBuysAndRefreshesIsRefusedTheBlackMarketAndBuysWithArenaMoney()
    {
        // 800 diamonds cover the 500 unlock and the 20 refresh but not a 1000 unlock.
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
                "click sellable_mask", "wait 1", "show", "click Shopgoods_Item(Clone) 1", "wait 2", "show", "click Buy_btn",
                "wait 2", "show"));

            // The goblin shop opens for good for 500 diamonds; its first good is paid in coins; a refresh costs
            // 20 diamonds (commonprice.xml goblinShopPrice).
            Assert.Contains("label  alert_content: \"Open the Goblin Shop for good for 500 diamonds?\"", shown);
            // 800 − 500 = 300 diamonds left after the goblin shop opens.
            Assert.Contains("label  gold_value: \"300\"", shown);
            Assert.Contains("button refresh  (Close/Goblinshop_UI(Clone))", shown);
            Assert.Matches("label  item_name: \"[^\"]+\"  \\(Close/Shopgoods_detail_UI\\(Clone\\)\\)", shown);
            // The first item_price in the dump belongs to the goblin good, so coins should fall
            // from 12,000 by exactly that price.
            int price = int.Parse(Regex.Match(shown, "label  item_price: \"(\\d+)\"").Groups[1].Value);
            Assert.Contains("label  alert_content: \"Refresh the goods for 20 diamonds? Refreshed 0 times.\"", shown);
            // N0 with the invariant culture writes the comma group separator, as in "12,000".
            Assert.Contains("label  coin_value: \"" + (12000 - price).ToString("N0", System.Globalization.CultureInfo.InvariantCulture) + "\"", shown);
            // 300 − 20 = 280 after the paid refresh.
            Assert.Contains("label  gold_value: \"280\"", shown);
            // The black market costs 1000 diamonds: the game's own refusal.
            Assert.Contains("button unlock  (Close/black_market_shop_UI(Clone))", shown);
            // With 280 diamonds left, the 1000-diamond black market unlock is refused.
            Assert.Contains("label  alert_content: \"Not enough diamonds.\"", shown);
            // The arena shop's first good bought with arena money.
            MatchCollection prices = Regex.Matches(shown, "label  item_price: \"(\\d+)\"");
            // The last item_price in the dump is the arena good shown just before it was bought.
            int arenaPrice = int.Parse(prices[prices.Count - 1].Groups[1].Value);
            Assert.Contains("label  total_money_count: \"100\"  (Close/PVPshop_UI(Clone))", shown);
            // After the purchase, the arena balance of 100 has dropped by that price.
            Assert.Contains("label  total_money_count: \"" + (100 - arenaPrice) + "\"  (Close/PVPshop_UI(Clone))", shown);
        }
    }

    [Fact]
    public void BuysInTheExpeditionShopWithExpeditionMoneyAndIsRefusedWithTooLittle()
    {
        using (GameHost host = new GameHost(role =>
        {
            role["level"] = 20;
            // Adds an entry with id 1008 and state 2 to the role's functions array.
            role["functions"].AsArray().Add(new JsonObject { ["id"] = 1008, ["state"] = 2 });
            role["expeditionMoney"] = 100;
        }))
        {
            // Script: buy the first good, open it again to see it sold out, close with mask, then
            // try to buy the third good.
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame,
                "click RanShaoYuanZhen", "wait 3", "click btn_shop", "wait 2", "click sellable_mask", "wait 1", "show",
                "click Shopgoods_Item(Clone) 1", "wait 2", "click Buy_btn", "wait 2",
                "click Shopgoods_Item(Clone) 1", "wait 2", "show", "click mask", "wait 1",
                "click Shopgoods_Item(Clone) 3", "wait 2", "click Buy_btn", "wait 1", "show"));

            // The expedition screen's shop: its first good (Magic Ring, 50 expedition money) bought, then sold out.
            Assert.Contains("label  total_money_count: \"100\"  (Close/expedition_shop_UI(Clone))", shown);
            Assert.Contains("label  item_name: \"Magic Ring\"", shown);
            // 100 − 50 = 50 expedition money after buying the ring.
            Assert.Contains("label  total_money_count: \"50\"  (Close/expedition_shop_UI(Clone))", shown);
            Assert.Contains("label  item_count: \"1\"", shown);
            Assert.Contains("label  sold_out: \"Sold out\"", shown);
            // The third (a soul stone for 100) is refused by the game's own text 2904.
            Assert.Contains("label  alert_content: \"Not enough expedition coins.\"", shown);
        }
    }
}
