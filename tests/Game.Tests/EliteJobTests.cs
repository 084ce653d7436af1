/*
 * Plays the elite chapter through GameHost on roles edited before login. The first test wins an
 * elite plot, then sweeps a common plot once and ten times, paying one ticket per run. The second
 * buys extra attempts at a used-up plot for diamonds and is refused at a plot whose purchases for
 * the VIP level are spent. The last screen is cut from the output at its final '[UIRoot]' dump
 * header, so its asserts cannot match earlier screens.
 */
using System.Text.Json.Nodes;
using Xunit;

public class EliteJobTests
{
    [Fact]
    public void FightsAnElitePlotThenSweepsAWonPlotOnceAndTenTimesWithTickets()
    {
        using (GameHost host = new GameHost(role =>
        {
            // The role and its heroes are set to level 20, with 120 energy and VIP 4, and the
            // elite progress is set to chapter 1001, plot 101.
            role["level"] = 20;
            foreach (JsonNode hero in role["heroes"].AsArray())
            {
                hero["level"] = 20;
            }
            role["energy"] = 120;
            role["vipLevel"] = 4;
            role["eliteChapterId"] = 1001;
            role["elitePlotId"] = 101;
            // These 11 of item 8 are what the ticket label counts down: 10 after one sweep, 0
            // after ten.
            role["items"].AsArray().Add(new JsonObject { ["id"] = 8, ["count"] = 11 });
        }))
        {
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame,
                "click btn_chapter", "wait 3", "click btn_chapterList_elite", "wait 2", "show", "click bottom 1", "wait 2", "show",
                "click btn_enterFight", "wait 3",
                "click hero_container/team_hero_item(Clone)/bg 1", "click hero_container/team_hero_item(Clone)/bg 2",
                "click hero_container/team_hero_item(Clone)/bg 3", "wait 1", "click fight_btn", "wait 50", "show",
                "click btn_next", "wait 6", "click btn_chapterList_common", "wait 2", "click bottom 1", "wait 2",
                "click btn_sweep", "wait 6", "show", "click mask", "wait 1", "click btn_sweep10", "wait 30", "show"));

            Assert.Contains("label  lab_chapterName: \"Elite 1 -The Forest\"", shown);
            Assert.Contains("label  label_remaining_value: \"3/3\"", shown);
            Assert.Contains("button btn_next  (Close/BattleResultUI(Clone))", shown);
            // One sweep of plot 1 with a ticket, then ten: each run's drops (plot 1 drops goods 1001).
            Assert.Contains("label  sweep_battle_label: \"1\"", shown);
            Assert.Contains("label  label_ticket_value: \":10\"", shown);
            // Only the text after the last dump header belongs to the ten-sweep screen, which
            // keeps the one-sweep labels out.
            string ten = shown.Substring(shown.LastIndexOf("[UIRoot]"));
            Assert.Contains("label  sweep_battle_label: \"10\"", ten);
            Assert.Contains("label  label_ticket_value: \":0\"", ten);
            // Ten runs of plot 1, each dropping goods 1001, give ten goods buttons in the drop
            // container.
            Assert.Equal(10, GameHost.Lines(ten, "button goods_item(Clone)  (Close/sweep_ui(Clone)/scroll_view/sweep_item_container/sweep_drop_item(Clone)/battle_rewards/sweep_background_big/sweep_dropdown_container)").Length);
        }
    }

    [Fact]
    public void BuysAttemptsAtAnElitePlotForDiamondsAndIsRefusedWithNoneLeftToBuy()
    {
        using (GameHost host = new GameHost(role =>
        {
            role["vipLevel"] = 3;
            role["eliteChapterId"] = 1001;
            role["elitePlotId"] = 103;
            // Today's three attempts used at both plots; plot 101 has had the eight purchases VIP 3 allows.
            role["plots"].AsArray().Add(new JsonObject { ["chapterId"] = 1001, ["plotId"] = 101, ["plotType"] = 1, ["stars"] = 3, ["joinTimes"] = 3, ["boughtJoinTimes"] = 8 });
            // Plot 102 has no purchases yet, so buying is offered there; plot 101 is the one that
            // refuses.
            role["plots"].AsArray().Add(new JsonObject { ["chapterId"] = 1001, ["plotId"] = 102, ["plotType"] = 1, ["stars"] = 3, ["joinTimes"] = 3, ["boughtJoinTimes"] = 0 });
        }))
        {
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame,
                "click btn_chapter", "wait 3", "click btn_chapterList_elite", "wait 2", "click bottom 2", "wait 2", "show",
                "click btn_buy", "wait 1", "show", "click btn_ok", "wait 2", "show",
                "click back_to_last_ui", "wait 2", "click bottom 1", "wait 2", "click btn_buy", "wait 1", "show"));

            // Plot 102 shows 0 of 3 attempts, colour-marked. Buying for 20 diamonds restores 3/3
            // and leaves 280 diamonds.
            Assert.Contains("label  label_remaining_value: \"[FF0000]0[-]/3\"", shown);
            Assert.Contains("label  alert_content: \"Buy more attempts for 20 diamonds? Bought 0 times today.\"", shown);
            Assert.Contains("label  label_remaining_value: \"3/3\"", shown);
            Assert.Contains("label  gold_value: \"280\"", shown);
            // The refusal is read from the last dump only.
            string refused = shown.Substring(shown.LastIndexOf("[UIRoot]"));
            Assert.Contains("label  alert_content: \"No attempts left here today. Raise your VIP level to buy more.\"", refused);
        }
    }
}
