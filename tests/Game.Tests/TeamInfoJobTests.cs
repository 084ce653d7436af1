/*
 * Runs scripted sessions against a host whose stored role is edited by a callback before start, so
 * that one battle's exp crosses a level, then checks the UI dumps and the server log. The output
 * is split on "[UIRoot]", which each "show" dump carries; text before the first dump lands at
 * index 0, so shows[1] is the first "show".
 */
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

public class TeamInfoJobTests
{
    [Fact]
    public void RenamesChangesTheAvatarAndLevelsUpInABattleThatOpensAFunction()
    {
        // A role one exp short of level 8, which opens function 1002 (levelfunction.xml) that it lacks.
        using (GameHost host = new GameHost(role =>
        {
            role["level"] = 7;
            role["exp"] = 699;
            JsonArray functions = role["functions"].AsArray();
            functions.Remove(functions.Single(f => (int)f["id"] == 1002));
        }))
        {
            // Opens team info, tries an empty name, then the current name, then a new one; picks
            // the second icon; then takes three heroes into the chapter's battle and waits 70 s
            // for it to end.
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame, "click head_icon_bg", "wait 2", "show",
                "click btn_change_name", "wait 1", "type input_name", "click btn_confirm_name", "wait 1", "click btn_ok", "wait 1", "show",
                "type input_name Wanderer", "click btn_confirm_name", "wait 1", "click btn_ok", "wait 2", "show",
                "type input_name Rowan", "click btn_confirm_name", "wait 1", "click btn_ok", "wait 2", "show",
                "click btn_change_icon", "wait 2", "click icon_btn 2", "wait 2", "click btn_close", "wait 1",
                "click btn_chapter", "wait 3", "click bottom 1", "wait 2", "click btn_enterFight", "wait 3",
                "click hero_container/team_hero_item(Clone)/bg 1", "click hero_container/team_hero_item(Clone)/bg 2",
                "click hero_container/team_hero_item(Clone)/bg 3", "wait 1", "click fight_btn", "wait 70", "show"));

            string[] shows = shown.Split("[UIRoot]");
            Assert.Contains("label  Label: \"Wanderer\"  (Close/TeamInfo_UI(Clone))", shows[1]);
            Assert.Contains("label  TeamInfo_EXP_Num: \"699/700\"", shows[1]);
            // An empty name: the game's own check; the unchanged name: the server refuses it.
            Assert.Contains("label  alert_content: \"Enter a name.\"", shows[2]);
            Assert.Contains("label  alert_content: \"That is your name already.\"", shows[3]);
            Assert.Contains("label  Label: \"Rowan\"  (Close/TeamInfo_UI(Clone))", shows[4]);
            Assert.DoesNotContain("ChangeName_UI", shows[4]);
            // The level-up pop-up (7 to 8) and the notice of the function level 8 opens.
            Assert.Contains("label  roleinfo_before: \"7\"  (Close/TeamLevelUp_UI(Clone)", shows[5]);
            Assert.Contains("label  roleinfo_after: \"8\"  (Close/TeamLevelUp_UI(Clone)", shows[5]);
            Assert.Contains("label  text_alert: \"Harder plots, three attempts a day.\"  (Close/functionopennotify_ui(Clone))", shows[5]);
            string log = host.ServerLog();
            Assert.Contains("[tcp] icon 1000101 set", log);
            // The battle gives 7 exp: 699 + 7 = 706 passes the 700 needed, giving level 8 with 6
            // left over.
            Assert.Contains("role exp +7: level 8, exp 6, functions opened 1002", log);
        }
    }

    [Fact]
    public void LevelsUpInABattleThatOpensNoFunctionAndKeepsRunning()
    {
        // Level 7 opens no function (levelfunction.xml): the level-up's timer ends on its own 30 s after the pop-up.
        using (GameHost host = new GameHost(role =>
        {
            ChapterJobTests.StrongTeam(role);
            role["level"] = 6;
            // 595 + 7 = 602, so level 7 with 2 exp left over, as the log line below expects.
            role["exp"] = 595;
            JsonArray functions = role["functions"].AsArray();
            functions.Remove(functions.Single(f => (int)f["id"] == 1000));
            functions.Remove(functions.Single(f => (int)f["id"] == 1002));
        }))
        {
            // After the pop-up is quit, the 35 s wait outlasts the level-up's 30 s timer.
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame,
                "click btn_chapter", "wait 3", "click bottom 1", "wait 2", "click btn_enterFight", "wait 3",
                "click hero_container/team_hero_item(Clone)/bg 1", "click hero_container/team_hero_item(Clone)/bg 2",
                "click hero_container/team_hero_item(Clone)/bg 3", "wait 1", "click fight_btn", "wait 45", "show",
                "click btn_quit_levelup", "wait 1", "click btn_next", "wait 35", "show"));

            string[] shows = shown.Split("[UIRoot]");
            Assert.Contains("label  roleinfo_after: \"7\"  (Close/TeamLevelUp_UI(Clone)", shows[1]);
            // Exactly two dumps: the second, after the timer, shows the function menu at level 7,
            // so play goes on without a function notice.
            Assert.Equal(3, shows.Length);
            Assert.Contains("label  level: \"7\"  (Close/function_menu(Clone))", shows[2]);
            // The line must end right after "exp 2", with no "functions opened" part; carriage
            // returns are removed so the log's line endings do not matter.
            Assert.Contains("role exp +7: level 7, exp 2\n", host.ServerLog().Replace("\r", ""));
        }
    }
}
