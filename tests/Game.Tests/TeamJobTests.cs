using Xunit;

public class TeamJobTests
{
    // The team screen of plot 1: three heroes picked, one taken out and put back, sent to win the fight (the team of the
    // chapter job test), the screen opened again; the team is kept (PlayerPrefs), so the next start's team screen opens
    // with the three and their power too.
    [Fact]
    public void PicksATeamTakesAHeroOutAndBackAndReopensItWithItsPower()
    {
        using (GameHost host = new GameHost(ChapterJobTests.StrongTeam))
        {
            string first = host.Play(GameHost.Concat(GameHost.EnterGame,
                "click btn_chapter", "wait 3", "click bottom 1", "wait 2", "click btn_enterFight", "wait 3",
                "click hero_container/team_hero_item(Clone)/bg 1", "click hero_container/team_hero_item(Clone)/bg 2",
                "click hero_container/team_hero_item(Clone)/bg 3", "wait 2", "show",
                "click hero_container/team_hero_item(Clone)/bg 2", "wait 2", "show",
                "click hero_container/team_hero_item(Clone)/bg 2", "wait 2", "show", "click fight_btn", "wait 45",
                "click btn_next", "wait 6", "click bottom 1", "wait 2", "click btn_enterFight", "wait 3", "show"));
            string second = host.Play("wait 4", "click btn_enter_game", "wait 10", "click btn_chapter", "wait 3",
                "click bottom 1", "wait 2", "click btn_enterFight", "wait 3", "show");

            // Three slots picked, two, three again, and three on the screen opened after the fight.
            Assert.Equal(11, GameHost.Lines(first, "label  hero_level: \"10\"  (Close/team_ui(Clone)/hero_display_pos_").Length);
            Assert.Equal(3, GameHost.Lines(first, "label  score_text: \"1128\"").Length);
            Assert.Single(GameHost.Lines(first, "label  score_text: \"752\""));
            Assert.Contains("label  score_text: \"1128\"", second);
            Assert.Equal(3, GameHost.Lines(second, "label  hero_level: \"10\"  (Close/team_ui(Clone)/hero_display_pos_").Length);
        }
    }
}
