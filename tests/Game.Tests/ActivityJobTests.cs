using System.Collections.Generic;
using System.Text.Json.Nodes;
using Xunit;

public class ActivityJobTests
{
    [Fact]
    public void FightsACaveAndATrialPlotFromTheirBuildingsThroughTheDifficultyScreen()
    {
        using (GameHost host = new GameHost(role =>
        {
            role["level"] = 20;
            foreach (JsonNode hero in role["heroes"].AsArray())
            {
                hero["level"] = 20;
            }
            role["functions"].AsArray().Add(new JsonObject { ["id"] = 1004, ["state"] = 2 });
            role["functions"].AsArray().Add(new JsonObject { ["id"] = 1007, ["state"] = 2 });
        }))
        {
            string[] fight =
            {
                "click up_sprite_bg 1", "wait 2", "click btn_enterFight", "wait 3",
                "click hero_container/team_hero_item(Clone)/bg 1", "click hero_container/team_hero_item(Clone)/bg 2",
                "click hero_container/team_hero_item(Clone)/bg 3", "wait 1", "click fight_btn", "wait 50", "show",
                "click btn_next", "wait 6"
            };
            List<string> commands = new List<string>(GameHost.EnterGame);
            commands.AddRange(new[] { "click ShiGuangZhiXu", "wait 3", "click listitem_cave(Clone)/bg 2", "wait 2", "show" });
            commands.AddRange(fight);
            commands.AddRange(new[] { "click listitem_cave(Clone)/bg 2", "wait 2", "show", "click btn_close", "wait 1",
                "click YingXiongShiLian", "wait 3", "click listitem_trial(Clone)/bg 1", "wait 2", "show" });
            commands.AddRange(fight);
            commands.AddRange(new[] { "click listitem_trial(Clone)/bg 1", "wait 2", "show" });
            string shown = host.Play(commands.ToArray());

            Assert.Contains("label  lab_titlename: \"Time Cave\"", shown);
            Assert.Contains("label  lab_name_left: \"Coin Cave\"", shown);
            Assert.Contains("label  lab_titlename: \"Hero Trial\"", shown);
            Assert.Contains("label  lab_name_left: \"Trial of Spells\"", shown);
            // Each won fight leaves one try of two for today on the difficulty screen.
            Assert.Equal(2, GameHost.Lines(shown, "label  lab_lasttimes_value: \"Tries left today: 2\"").Length);
            Assert.Equal(2, GameHost.Lines(shown, "button btn_next  (Close/BattleResultUI(Clone))").Length);
            Assert.Equal(2, GameHost.Lines(shown, "label  lab_lasttimes_value: \"Tries left today: 1\"").Length);
        }
    }

    [Fact]
    public void ClaimsAnActivityGoalFromThePresentList()
    {
        using (GameHost host = new GameHost())
        {
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame, "click 4_present", "wait 2", "show",
                "click listitem_goals000/btn_bg", "wait 2", "show"));

            Assert.Contains("label  lab_goalsname: \"Hearty Meal\"  (Close/dailygoals_ui(Clone)/scroll_view/goalslist_uigrid/listitem_goals000", shown);
            Assert.Contains("label  lab_goalsName: \"Hearty Meal\"  (Close/goals_finished_ui(Clone)/bg)", shown);
            Assert.Contains("label  reward_value_label: \"500\"  (Close/goals_finished_ui(Clone)", shown);
            Assert.Contains("label  coin_value: \"12,500\"", shown);
        }
    }
}
