/*
 * Sends a chapter battle with no hero in the team and checks that the client shows its own alert
 * and that the server never starts the battle.
 */
using Xunit;

public class TextJobTests
{
    [Fact]
    public void AnEmptyTeamSentToBattleShowsTheGamesRefusal()
    {
        using (GameHost host = new GameHost())
        {
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame,
                "click btn_chapter", "wait 3", "click bottom 1", "wait 2",
                "click btn_enterFight", "wait 3", "click fight_btn", "wait 0.5", "show"));

            Assert.Contains("label  alert_content: \"Put at least one hero in your team.\"", shown);
            Assert.DoesNotContain("chapter battle 1 started", host.ServerLog());
        }
    }
}
