/*
 * Plays activity flows end to end through GameHost and checks the text the host prints on each
 * "show". Two tests open an activity from its building, fight its first plot and reopen its
 * difficulty screen. FightFromBuilding raises the role and its heroes to level 20, adds functions
 * 1004 and 1007 with state 2, and returns the whole output, which AssertOneTryUsed then reads in
 * order. A third test claims the first goal from the present list.
 */
using System.Text.Json.Nodes;
using Xunit;

public class ActivityJobTests
{
    [Fact]
    public void FightsACavePlotFromItsBuildingThroughTheDifficultyScreen()
    {
        string shown = FightFromBuilding("ShiGuangZhiXu", "listitem_cave(Clone)/bg 2");

        Assert.Contains("label  lab_titlename: \"Time Cave\"", shown);
        Assert.Contains("label  lab_name_left: \"Coin Cave\"", shown);
        AssertOneTryUsed(shown);
    }

    [Fact]
    public void FightsATrialPlotFromItsBuildingThroughTheDifficultyScreen()
    {
        string shown = FightFromBuilding("YingXiongShiLian", "listitem_trial(Clone)/bg 1");

        Assert.Contains("label  lab_titlename: \"Hero Trial\"", shown);
        Assert.Contains("label  lab_name_left: \"Trial of Spells\"", shown);
        AssertOneTryUsed(shown);
    }

    // Opens the building's list, the activity's difficulty screen, fights its first plot and opens the screen again.
    private static string FightFromBuilding(string building, string activity)
    {
        // The edit runs before the server saves the role it gives each new account, so every hero
        // in role.json is raised too.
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
            // The three "show" commands print the difficulty screen, the battle result after the
            // 50-second wait, and the reopened difficulty screen.
            return host.Play(GameHost.Concat(GameHost.EnterGame,
                "click " + building, "wait 3", "click " + activity, "wait 2", "show",
                "click up_sprite_bg 1", "wait 2", "click btn_enterFight", "wait 3",
                "click hero_container/team_hero_item(Clone)/bg 1", "click hero_container/team_hero_item(Clone)/bg 2",
                "click hero_container/team_hero_item(Clone)/bg 3", "wait 1", "click fight_btn", "wait 50", "show",
                "click btn_next", "wait 6", "click " + activity, "wait 2", "show"));
        }
    }

    // A won fight leaves one try of the two a day on the difficulty screen.
    private static void AssertOneTryUsed(string shown)
    {
        Assert.Contains("label  lab_lasttimes_value: \"Tries left today: 2\"", shown);
        Assert.Contains("button btn_next  (Close/BattleResultUI(Clone))", shown);
        // The search starts at the last "[UIRoot]", inside the final show's output, so the earlier
        // "2" can't satisfy this check.
        Assert.Contains("label  lab_lasttimes_value: \"Tries left today: 1\"", shown.Substring(shown.LastIndexOf("[UIRoot]")));
    }

    [Fact]
    public void ClaimsAnActivityGoalFromThePresentList()
    {
        using (GameHost host = new GameHost())
        {
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame, "click 4_present", "wait 2", "show",
                "click listitem_goals000/btn_bg", "wait 2", "show"));

            // The goal's name must appear both in the list row and on the finished screen opened
            // by the click.
            Assert.Contains("label  lab_goalsname: \"Hearty Meal\"  (Close/dailygoals_ui(Clone)/scroll_view/goalslist_uigrid/listitem_goals000", shown);
            Assert.Contains("label  lab_goalsName: \"Hearty Meal\"  (Close/goals_finished_ui(Clone)/bg)", shown);
            Assert.Contains("label  reward_value_label: \"500\"  (Close/goals_finished_ui(Clone)", shown);
            Assert.Contains("label  coin_value: \"12,500\"", shown);
        }
    }
}
