/*
 * Plays the expedition through GameHost: it wins plot 1, opens its chest, checks that plot 2
 * opens, spends the one reset and is refused a second. Before login the role gets level 20 heroes,
 * function 1008 unlocked and one reset. The plot defenders come from the role's arena opponents.
 */
using System.Text.Json.Nodes;
using Xunit;

public class ExpeditionJobTests
{
    [Fact]
    public void FightsTheFirstPlotTakesItsChestSeesTheNextOpenResetsOnceAndIsRefusedASecondReset()
    {
        using (GameHost host = new GameHost(role =>
        {
            role["level"] = 20;
            foreach (JsonNode hero in role["heroes"].AsArray())
            {
                hero["level"] = 20;
            }
            role["functions"].AsArray().Add(new JsonObject { ["id"] = 1008, ["state"] = 2 });
            // With one reset allowed, the first reset succeeds and the second hits the limit.
            role["expeditionResetTimes"] = 1;
            // Odrin, the first plot's defender, with his hero at quality 0 (no heal in its skill queue): a sure win.
            role["arenaOpponents"][2]["heroes"] = "191,0,1,10";
        }))
        {
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame,
                "click RanShaoYuanZhen", "wait 3", "click plot_icon 1", "wait 2", "show",
                "click fight_btn", "wait 2",
                "click hero_container/team_hero_item(Clone)/bg 1", "click hero_container/team_hero_item(Clone)/bg 2",
                "click hero_container/team_hero_item(Clone)/bg 3", "wait 1", "click fight_btn", "wait 45", "show",
                "click btn_next", "wait 3", "click reward_btn 1", "wait 3", "show",
                "click btn_submit", "wait 1", "click plot_icon 2", "wait 2", "show",
                "click close_btn", "wait 1", "click btn_reset", "wait 1", "click btn_ok", "wait 2", "show",
                "click btn_reset", "wait 1", "click btn_ok", "wait 0.5", "show"));

            // Plot 1 is held by the weakest arena opponent; its chest holds goods, his heroes' coins and expedition money.
            Assert.Contains("label  player_name_text: \"Odrin\"", shown);
            Assert.Contains("label  plot_index_text: \"1/15\"", shown);
            Assert.Contains("button btn_next  (Close/BattleResultUI(Clone))", shown);
            Assert.Contains("label  lab_goalsName: \"Expedition Reward\"", shown);
            Assert.Contains("label  reward_value_label: \"1000\"", shown);
            // The chest's 1000 coins take 12,000 to 13,000.
            Assert.Contains("label  coin_value: \"13,000\"", shown);
            // The next plot opens for a fight.
            string next = shown.Substring(shown.IndexOf("label  plot_index_text: \"2/15\""));
            Assert.Contains("label  player_name_text: \"Selwyn\"", shown);
            Assert.Contains("button fight_btn  (Close/plot_info_ui(Clone))", next);
            Assert.Contains("label  left_times: \"Tries left today: 1\"", shown);
            Assert.Contains("label  left_times: \"Tries left today: 0\"", next);
            // The last alert line is the refused second reset; TrimEnd drops trailing whitespace
            // before the end match.
            Assert.EndsWith("label  alert_content: \"No resets left today.\"  (Close/alert_text_ui(Clone))",
                GameHost.Lines(shown, "alert_content")[^1].TrimEnd());
            // Only the one successful reset reaches the server log.
            Assert.Single(GameHost.Lines(host.ServerLog(), "expedition reset: 0 resets left"));
        }
    }
}
