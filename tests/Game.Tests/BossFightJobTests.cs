/*
 * Plays a boss plot fight in the client and reads its screens, including the pause screen. The
 * Clock helper turns the fight's time label into seconds so that dumps taken at different moments
 * can be compared.
 */
using System.Text.RegularExpressions;
using Xunit;

public class BossFightJobTests
{
    // Plot 5 of chapter 1 is a boss plot (plot.xml isBossPlot): its fight shows the boss fight screen, which pauses
    // the fight (the clock stands) and resumes it.
    [Fact]
    public void ABossPlotShowsItsFightScreenWhichPausesAndResumes()
    {
        using (GameHost host = new GameHost(role =>
        {
            // The role is set on plot 5, and records for plots 3 and 4 are added with three stars
            // and zero join counts.
            role["commonPlotId"] = 5;
            foreach (int plotId in new[] { 3, 4 })
            {
                role["plots"].AsArray().Add(new System.Text.Json.Nodes.JsonObject
                {
                    ["chapterId"] = 1, ["plotId"] = plotId, ["plotType"] = 0, ["stars"] = 3, ["joinTimes"] = 0, ["boughtJoinTimes"] = 0
                });
            }
        }))
        {
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame,
                "click btn_chapter", "wait 3", "click bottom 5", "wait 2", "show", "click btn_enterFight", "wait 3",
                "click hero_container/team_hero_item(Clone)/bg 1", "click hero_container/team_hero_item(Clone)/bg 2",
                "click hero_container/team_hero_item(Clone)/bg 3", "wait 1", "click fight_btn", "wait 6", "show",
                "click btn_pause", "wait 1", "show", "wait 3", "show", "click btn_resume", "wait 3", "show"));

            // screens[0] is the text before the first show; screens 1 to 5 are the plot detail,
            // the fight, the paused fight, the fight 3 s later and the resumed fight.
            string[] screens = shown.Split("[UIRoot]");
            Assert.Contains("label  label_plotName: \"The Forest -Orc Camp\"", screens[1]);
            string fight = screens[2];
            Assert.Contains("label  Label_baoxiang: \"0\"  (Close/boss_fight_ui(Clone)/lab_baoxiang)", fight);
            // Only the form is checked, because the boss's remaining percent depends on the fight
            // so far.
            Assert.Matches("label  boss_hp_label: \"\\d+%\"", fight);
            Assert.Contains("button btn_pause  (Close/boss_fight_ui(Clone))", fight);
            Assert.Contains("button btn_auto  (Close/boss_fight_ui(Clone))", fight);
            // Three heroes were picked, so head icons 0 to 2 must exist and a fourth must not.
            for (int i = 0; i < 3; i++)
            {
                Assert.Contains("button headicon  (Close/boss_fight_ui(Clone)/player_item_" + i + ")", fight);
            }
            Assert.DoesNotContain("player_item_3", fight);
            // Paused: the pause screen, and the clock stands; resumed: the pause screen closes and the clock runs on.
            Assert.Contains("button btn_resume  (Close/fight_pause_ui(Clone))", screens[3]);
            Assert.Contains("button btn_exit  (Close/fight_pause_ui(Clone))", screens[3]);
            // Three seconds pass between these dumps, so an equal reading shows that the clock is
            // stopped.
            Assert.Equal(Clock(screens[3]), Clock(screens[4]));
            Assert.DoesNotContain("fight_pause_ui", screens[5]);
            // The clock counts down, so after resuming it must read fewer seconds.
            Assert.True(Clock(screens[5]) < Clock(screens[4]));
        }
    }

    // The seconds left on the fight screen's clock ("01:16" is 76).
    private static int Clock(string screen)
    {
        // Group 1 holds the minutes and group 2 the seconds; a screen without the label fails the
        // test here rather than throwing in int.Parse.
        Match time = Regex.Match(screen, "label  Label_time: \"(\\d+):(\\d+)\"");
        Assert.True(time.Success);
        // For "02:05" this gives 2 × 60 + 5 = 125.
        return int.Parse(time.Groups[1].Value) * 60 + int.Parse(time.Groups[2].Value);
    }
}
