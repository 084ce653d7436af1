/*
 * Runs the daily features through GameHost from a fresh login: the sign-in calendar, a VIP-doubled
 * sign-in day, claiming a finished quest, and reading and claiming a mail. Each test pairs the
 * labels seen on screen with exactly one matching line in the server log, so a repeated or missing
 * server call fails it.
 */
using Xunit;

public class DailyJobTests
{
    [Fact]
    public void SignsInForTheFirstDayAndGetsItsCoins()
    {
        using (GameHost host = new GameHost())
        {
            // The calendar and coin bar are dumped before and after confirming. That is how both
            // sign-in labels, and 12,000 then 12,100 coins, appear in one string.
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame, "click btn_check_in", "wait 2", "show",
                "click dailysignin_goods_item000/goods_bg", "wait 1", "click btn_confirm", "wait 2", "show"));

            Assert.Contains("label  goods_count: \"100\"  (Close/Dailysignin_UI(Clone)/scroll_view/goods_grid/dailysignin_goods_item000", shown);
            Assert.Contains("label  lb_isSignin: \"Not signed in today\"", shown);
            Assert.Contains("label  lb_isSignin: \"Signed in today\"", shown);
            Assert.Contains("label  coin_value: \"12,000\"", shown);
            Assert.Contains("label  coin_value: \"12,100\"", shown);
            Assert.Single(GameHost.Lines(host.ServerLog(), "[tcp] sign-in day 1 state 1: 100 coins, coins 12100"));
        }
    }

    // Day 3 doubles its 300 coins from VIP 1 (its needVipLevel; its multipleRewards is 2).
    [Fact]
    public void AVipOneRoleClaimsTheThirdDayDoubled()
    {
        // Two earlier sign-ins make the third cell, item002, the day to claim.
        using (GameHost host = new GameHost(role => { role["vipLevel"] = 1; role["signInTimes"] = 2; }))
        {
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame, "click btn_check_in", "wait 2",
                "click dailysignin_goods_item002/goods_bg", "wait 1", "show", "click btn_confirm", "wait 2", "show"));

            Assert.Contains("label  lb_get_des_2: \"VIP 1: double\"  (Close/GetDailygoods_UI(Clone))", shown);
            // The 300 coins doubled to 600, on top of 12,000, give 12,600.
            Assert.Contains("label  coin_value: \"12,600\"", shown);
            Assert.Single(GameHost.Lines(host.ServerLog(), "[tcp] sign-in day 3 state 2: 600 coins, coins 12600"));
        }
    }

    [Fact]
    public void ClaimsAFinishedQuestAndGetsItsCoinsAndTheNextQuest()
    {
        using (GameHost host = new GameHost())
        {
            // The quest list and the goal-finished dialog both name the first quest. After
            // delivery the list shows the next quest at 0 of 1, and the coins rise by 300.
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame, "click 3_quest", "wait 2", "show",
                "click listitem_goals000/btn_bg", "wait 2", "show"));

            Assert.Contains("label  lab_goalsname: \"First Steps\"  (Close/quest_ui(Clone)/scroll_view/goalslist_uigrid/listitem_goals000", shown);
            Assert.Contains("label  lab_goalsName: \"First Steps\"  (Close/goals_finished_ui(Clone)/bg)", shown);
            Assert.Contains("label  reward_value_label: \"300\"  (Close/goals_finished_ui(Clone)", shown);
            Assert.Contains("label  lab_goalsname: \"The Orc Camp\"", shown);
            Assert.Contains("label  lab_pross: \"0/1\"", shown);
            Assert.Contains("label  coin_value: \"12,300\"", shown);
            Assert.Single(GameHost.Lines(host.ServerLog(), "[tcp] quest 1 delivered: 300 coins, coins 12300, next quest 2"));
        }
    }

    [Fact]
    public void OpensTheMailAndClaimsItsAttachment()
    {
        using (GameHost host = new GameHost())
        {
            // The mail is opened twice, before and after claiming, so its button goes from Claim
            // to Claimed. The attachment adds 1000 coins to the 12,000.
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame, "click YouXiang", "wait 2",
                "click mailItem000/mail_bg", "wait 1", "show", "click btn_confirm", "wait 2",
                "click mailItem000/mail_bg", "wait 1", "show"));

            Assert.Contains("label  mail_send_content: \"A gift for the road ahead.\"", shown);
            Assert.Contains("label  btn_des: \"Claim\"", shown);
            Assert.Contains("label  btn_des: \"Claimed\"", shown);
            Assert.Contains("label  coin_value: \"12,000\"", shown);
            Assert.Contains("label  coin_value: \"13,000\"", shown);
            string log = host.ServerLog();
            // The read and the claim must each reach the server exactly once.
            Assert.Single(GameHost.Lines(log, "[tcp] mail 1 read"));
            Assert.Single(GameHost.Lines(log, "[tcp] mail 1 claimed: 1000 coins, 2 x goods 1001, coins 13000"));
        }
    }
}
