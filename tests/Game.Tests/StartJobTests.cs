using Xunit;

public class StartJobTests
{
    [Fact]
    public void LogsInUnderANewNameEntersTheGameAndLogsInAgainWithTheSavedAccount()
    {
        using (GameHost host = new GameHost())
        {
            string first = host.Play("wait 4", "show", "click btn_confirm", "wait 1",
                "type inputfield_username bob", "type inputfield_password pw", "click btn_confirm", "wait 3", "show",
                "click btn_enter_game", "wait 10", "show");

            Assert.Contains("input  inputfield_username", first);
            Assert.Contains("lable_server: \"Local\"", first);
            string log = host.ServerLog();
            Assert.Single(GameHost.Lines(log, "[http] login ["));
            Assert.Contains("[http] new account [bob]", log);
            Assert.Contains("[http] server list for [bob]", log);
            Assert.Contains("label  name: \"Wanderer\"", first);
            Assert.Contains("label  level: \"12\"", first);
            Assert.Contains("label  coin_value: \"12,000\"", first);
            Assert.Contains("label  gold_value: \"300\"", first);

            string second = host.Play("wait 4", "show");
            Assert.Contains("lable_server: \"Local\"", second);
            Assert.Equal(2, GameHost.Lines(host.ServerLog(), "[http] login [bob]").Length);
        }
    }
}
