using System.Text.Json.Nodes;
using Xunit;

public class ArenaJobTests
{
    [Fact]
    public void ChallengesFightsToTheResultBuysChallengesAndIsRefusedWithNoneLeft()
    {
        // A VIP 1 role (vip.xml: buying challenges, function 504) with one challenge left; Odrin ranks above it, his
        // hero at quality 0 (no heal in its skill queue), so the fight is surely won in time.
        using (GameHost host = new GameHost(role =>
        {
            role["vipLevel"] = 1;
            role["arenaChallengesUsed"] = 4;
            role["arenaBestRank"] = 120;
            role["arenaOpponents"][2]["rank"] = 100;
            role["arenaOpponents"][2]["heroes"] = "191,0,1,10";
        }))
        {
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame,
                "click JingJiChang", "wait 2", "click rules_btn", "wait 2", "show", "click mask", "wait 1", "click player_detail_btn 3", "wait 1", "show",
                "click mask", "wait 1", "click rank_btn", "wait 2", "show", "click back_to_last_ui", "wait 1",
                "click adjust_team_btn", "wait 2", "click hero_container/team_hero_item(Clone)/bg 1", "wait 1",
                "click confirm_btn", "wait 2", "show",
                "click challenge_btn 3", "wait 2", "click hero_container/team_hero_item(Clone)/bg 1", "wait 1",
                "click hero_container/team_hero_item(Clone)/bg 2", "wait 1", "click hero_container/team_hero_item(Clone)/bg 3",
                "wait 1", "click fight_btn", "wait 70", "show",
                "click best_rank_ui(Clone)/mask", "wait 1", "click btn_next", "wait 5", "show",
                "click challenge_btn 1", "wait 1", "show",
                "click buy_challenge_times_btn", "wait 1", "click btn_ok", "wait 2", "show",
                "click fight_history_btn", "wait 2", "click record_detail_btn", "wait 2", "show"));

            // The rules, for a rank (120) past the reward brackets.
            Assert.Contains("label  rules_desc_label: \"Challenge players ranked above you;", shown);
            // An opponent's detail and the ranking.
            Assert.Contains("label  player_name_label: \"Odrin\"  (Close/arena_player_detail_ui(Clone))", shown);
            Assert.Contains("label  other_player_rank_label: \"Rank 100\"", shown);
            Assert.Contains("label  player_name_label: \"Wanderer\"  (Close/rank_info_ui(Clone)", shown);
            // The defence team of three (skills 5, 3, 1 each: 4 per level) loses one hero.
            Assert.Contains("label  fight_power_value_label: \"108\"  (Close/arena_ui(Clone))", shown);
            Assert.Contains("label  fight_power_value_label: \"72\"  (Close/arena_ui(Clone))", shown);
            // The won fight takes Odrin's rank 100: a new best, and the last challenge used, with its countdown.
            Assert.Contains("label  left_times_today_value: \"1/5\"", shown);
            Assert.Contains("label  current_rank_value_label: \"100\"  (Close/best_rank_ui(Clone))", shown);
            Assert.Contains("label  my_rank_value: \"100\"", shown);
            Assert.Contains("label  left_times_today_value: \"0/5(00:00:0", shown);
            Assert.Contains("label  alert_content: \"No challenges left today.\"", shown);
            // Five more for 50 diamonds (commonprice.xml pvpBuyNumPrice).
            Assert.Contains("label  left_times_today_value: \"5/5(", shown);
            Assert.Contains("label  gold_value: \"250\"", shown);
            // The fight in the history and its record: both sides.
            Assert.Contains("label  increase_or_decrease_label: \"20\"", shown);
            Assert.Contains("label  player_name_label: \"Wanderer\"  (Close/fight_record_detail_ui(Clone)", shown);
            Assert.Contains("label  player_name_label: \"Odrin\"  (Close/fight_record_detail_ui(Clone)", shown);
        }
    }
}
