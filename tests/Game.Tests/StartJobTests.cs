/*
 * Drives the client through GameHost scripts of waits, clicks, typed text and "show" dumps of the
 * UI, then checks the dumped labels and the stub server's log. Each Play starts the client anew
 * against the same host, so what one Play saves (the account, the server's role data) carries into
 * the next. Setting PlayerFolder makes the next Play use another saved client, which is how two
 * accounts share one server.
 */
using Xunit;

public class StartJobTests
{
    [Fact]
    public void LogsInUnderANewNameEntersTheGameAndLogsInAgainWithTheSavedAccount()
    {
        using (GameHost host = new GameHost())
        {
            // The first "show" comes at wait 4, before any login, so the login form's username
            // input and the "Local" server label are in this output; the last "show" comes after
            // entering the game and dumps the role's labels.
            string first = host.Play("wait 4", "show", "click btn_confirm", "wait 1",
                "type inputfield_username bob", "type inputfield_password pw", "click btn_confirm", "wait 3", "show",
                "click btn_enter_game", "wait 10", "show");

            Assert.Contains("input  inputfield_username", first);
            Assert.Contains("lable_server: \"Local\"", first);
            string log = host.ServerLog();
            // Exactly one login line in the whole first run: registering bob as a new account logs
            // in once.
            Assert.Single(GameHost.Lines(log, "[http] login ["));
            Assert.Contains("[http] new account [bob]", log);
            Assert.Contains("[http] server list for [bob]", log);
            Assert.Contains("label  name: \"Wanderer\"", first);
            Assert.Contains("label  level: \"12\"", first);
            Assert.Contains("label  coin_value: \"12,000\"", first);
            Assert.Contains("label  gold_value: \"300\"", first);

            // Nothing is typed here, so the client logs in with the account saved by the first
            // run; that is the second "login [bob]" line checked below.
            string second = host.Play("wait 4", "show");
            Assert.Contains("lable_server: \"Local\"", second);
            Assert.Equal(2, GameHost.Lines(host.ServerLog(), "[http] login [bob]").Length);
        }
    }

    // The client's 1.0.0 against a server version in fewer parts (the missing part reads 0) and in more (only the
    // client's parts are compared): both are the same version, and the game is entered.
    [Theory]
    [InlineData("1.0")]
    [InlineData("1.0.0.1")]
    public void EntersTheGameWhenTheServerVersionHasAnotherNumberOfParts(string version)
    {
        using (GameHost host = new GameHost(version: version))
        {
            string output = host.Play(GameHost.Concat(GameHost.EnterGame, "show"));

            Assert.Contains("label  name: \"Wanderer\"", output);
        }
    }

    [Fact]
    public void TwoAccountsEachPlayTheirOwnRole()
    {
        using (GameHost host = new GameHost())
        {
            // Bob's session adds coin and uses an item, which leaves 33,200 coin and 290 gold,
            // checked after bob plays again.
            string bob = host.Play(GameHost.Concat(GameHost.EnterGame, "click btn_add_coin", "wait 1", "click btn_use", "wait 1",
                "click btn_close", "wait 1", "show"));
            // The "ann" folder holds no saved account, so the login form is filled again; her
            // 12,000 coin and 300 gold show a fresh role, untouched by bob's changes.
            host.PlayerFolder = "ann";
            string ann = host.Play("wait 4", "type inputfield_username ann", "type inputfield_password pw", "click btn_confirm",
                "wait 3", "click btn_enter_game", "wait 10", "show");
            // Back in bob's folder the saved login is reused, and the server still holds bob's
            // changed coin and gold.
            host.PlayerFolder = "player";
            string bobAgain = host.Play("wait 4", "click btn_enter_game", "wait 10", "show");

            Assert.Contains("label  coin_value: \"33,200\"", bob);
            Assert.Contains("label  coin_value: \"12,000\"", ann);
            Assert.Contains("label  gold_value: \"300\"", ann);
            Assert.Contains("label  coin_value: \"33,200\"", bobAgain);
            Assert.Contains("label  gold_value: \"290\"", bobAgain);
        }
    }
}
