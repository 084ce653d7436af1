/*
 * Plays chapter plot 1 end to end through GameHost with a boosted team. It reads the chapter map,
 * the plot's energy cost, the battle result and the server log. StrongTeam edits the role JSON
 * before login so that the fight's outcome does not hang on chance.
 */
using System.Text.Json.Nodes;
using Xunit;

public class ChapterJobTests
{
    // A team whose normal attacks (the first skill of each hero) are raised to level 10 wins plot 1 surely.
    internal static void StrongTeam(JsonObject role)
    {
        // Every hero in the role's list is raised, so whichever three are picked for the team are
        // covered. Each hero needs at least one entry in its skills array.
        foreach (JsonNode hero in role["heroes"].AsArray())
        {
            hero["skills"][0]["level"] = 10;
        }
    }

    [Fact]
    public void FightsPlotOneFromTheChapterMapSeesTheResultAndSpendsTheEnergy()
    {
        using (GameHost host = new GameHost(StrongTeam))
        {
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame,
                "click btn_chapter", "wait 3", "show",
                "click bottom 1", "wait 2", "show",
                "click btn_enterFight", "wait 3",
                "click hero_container/team_hero_item(Clone)/bg 1", "click hero_container/team_hero_item(Clone)/bg 2",
                "click hero_container/team_hero_item(Clone)/bg 3", "wait 1", "click fight_btn", "wait 45", "show",
                "click btn_next", "wait 6", "show"));

            Assert.Contains("label  lab_chapterName: \"Chapter 1 -The Forest\"", shown);
            Assert.Contains("label  label_plotName: \"The Forest -Forest Road\"", shown);
            Assert.Contains("label  label_cost_value: \"7\"", shown);
            Assert.Contains("label  PlayerExp: \"+7\"", shown);
            // Each of the three team members gains 6 hero experience, so exactly three result
            // lines carry it.
            Assert.Equal(3, GameHost.Lines(shown, "label  exp: \"EXP +6\"").Length);
            // Energy reads 60 before the fight and 53 after. The log shows 1 taken when the battle
            // starts (59), and the rest of the 7 cost is settled on the win.
            Assert.Contains("label  energy_value_cur: \"60\"", shown);
            Assert.Contains("label  energy_value_cur: \"53\"", shown);
            string log = host.ServerLog();
            Assert.Contains("chapter battle 1 started: energy -1 = 59, drops [1001]", log);
            Assert.Contains("chapter battle 1 won: 3 stars, join 1, coins +0 = 12000, energy 53, drops [1001], hero exp +6 each to ", log);
        }
    }
}
