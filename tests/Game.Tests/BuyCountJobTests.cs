/*
 * Drives the coin-purchase dialog through GameHost on a role edited before login. One test checks
 * that a stored purchase count is reset when its buy date is past. The other checks that a VIP 2
 * role already at five buys sees the sixth price and is paid that buy's coins.
 */
using System;
using Xunit;

public class BuyCountJobTests
{
    [Fact]
    public void ANewDayGivesTheDaysCoinPurchasesAgain()
    {
        // The past buy date makes the two stored purchases stale, so the dialog shows all 2 of 2
        // buys left and the first price.
        using (GameHost host = new GameHost(role => { role["payCoinTimes"] = 2; role["buyDate"] = "2000-01-01"; }))
        {
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame, "click btn_add_coin", "wait 1", "show"));

            // VIP 0 buys coins twice a day (vip.xml 502); the first purchase costs commonprice.xml row 1.
            Assert.Contains("label  bought_coin_times: \"Buys left today: 2/2\"", shown);
            Assert.Contains("label  bought_need_money: \"10\"", shown);
        }
    }

    [Fact]
    public void VipTwoBuysCoinsASixthTimeAtTheSixthPrice()
    {
        string today = DateTime.UtcNow.ToString("yyyy-MM-dd");
        // Today's date keeps the five buys counted, so 1 of VIP 2's 6 is left.
        using (GameHost host = new GameHost(role => { role["vipLevel"] = 2; role["payCoinTimes"] = 5; role["buyDate"] = today; }))
        {
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame, "click btn_add_coin", "wait 1", "show",
                "click btn_use", "wait 1", "show"));

            Assert.Contains("label  bought_coin_times: \"Buys left today: 1/6\"", shown);
            Assert.Contains("label  bought_need_money: \"60\"", shown);
            // 20000 + level 12 * 100 + (800 + 4 * 12) * 5 coins for 60 diamonds.
            Assert.Contains("label  coin_value: \"37,440\"", shown);
            // The coin label shows the running total: the 12,000 starting coins plus 25,440 make
            // 37,440. The 60 diamonds paid out of 300 leave 240.
            Assert.Contains("label  gold_value: \"240\"", shown);
        }
    }
}
