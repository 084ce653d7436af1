using System.Collections.Generic;
using System.Text.Json.Nodes;
using Xunit;

public class CombatJobTests
{
    // Plot 1 with the three heroes; through the fight a full-energy hero is tapped (the head icon's button is enabled
    // only then): 191's ultra skill (1912) silences its target, and the AI casts 191's heal (1913) from its skill queue.
    [Fact]
    public void TapsAFullEnergyHeroAndItsSkillSilencesTheTarget()
    {
        using (GameHost host = new GameHost())
        {
            List<string> commands = new List<string>(GameHost.Concat(GameHost.EnterGame,
                "click btn_chapter", "wait 3", "click bottom 1", "wait 2", "click btn_enterFight", "wait 3",
                "click hero_container/team_hero_item(Clone)/bg 1", "click hero_container/team_hero_item(Clone)/bg 2",
                "click hero_container/team_hero_item(Clone)/bg 3", "wait 1", "click fight_btn", "wait 5"));
            for (int i = 0; i < 60; i++)
            {
                commands.AddRange(new[] { "click headicon 3", "wait 0.4", "show" });
            }
            string shown = host.Play(commands.ToArray());

            Assert.Contains("label  text: \"Silenced\"  (HUD/popup_text_root(Clone)/popup_text_item(Clone))", shown);
            Assert.Contains("label  text: \"+47\"  (HUD/popup_text_root(Clone)/popup_text_item(Clone))", shown);
        }
    }

    // Two heroes at level 1 with their skills at level 1; only one of them is sent to plot 4 (three level-4 goblins).
    [Fact]
    public void LosesABattleAndSeesTheTips()
    {
        using (GameHost host = new GameHost(role =>
        {
            JsonArray heroes = role["heroes"].AsArray();
            heroes.RemoveAt(0);
            foreach (JsonNode hero in heroes)
            {
                hero["level"] = 1;
                hero["quality"] = 0;
                foreach (JsonNode skill in hero["skills"].AsArray())
                {
                    skill["level"] = 1;
                }
            }
            role["commonPlotId"] = 4;
            role["plots"].AsArray().Add(new JsonObject { ["chapterId"] = 1, ["plotId"] = 3, ["stars"] = 1 });
        }))
        {
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame,
                "click btn_chapter", "wait 3", "click bottom 4", "wait 2", "click btn_enterFight", "wait 3",
                "click hero_container/team_hero_item(Clone)/bg 1", "wait 1", "click fight_btn", "wait 1", "click btn_ok",
                "wait 40", "show"));

            Assert.Contains("label  title: \"Raise your skills\"", shown);
            Assert.Contains("label  desc: \"Stronger skills win battles. Raise them in the hero screen.\"", shown);
            Assert.Contains("label  title: \"Strengthen your heroes\"", shown);
            Assert.Contains("label  desc: \"Level up your heroes and give them better gear.\"", shown);
        }
    }
}
