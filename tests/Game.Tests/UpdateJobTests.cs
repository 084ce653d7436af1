/*
 * Points the host at an update folder holding a newer resource version, so the first start
 * downloads it and the second finds nothing new.
 */
using System.IO;
using Xunit;

public class UpdateJobTests
{
    [Fact]
    public void FirstStartDownloadsTheNewerResourceVersionAndTheNextStartNothing()
    {
        // stubs/GameServer/updates holds 1.0.0.0.1: ClientData/26.xml with the mail building's title "Post Office".
        using (GameHost host = new GameHost(null, "stubs/GameServer/updates"))
        {
            // In the first run the game is entered twice, with a confirm between, before the
            // downloaded title is dumped.
            string first = host.Play("wait 4", "type inputfield_username bob", "type inputfield_password pw", "click btn_confirm",
                "wait 3", "click btn_enter_game", "wait 6", "click btn_confirm", "wait 3", "click btn_enter_game", "wait 10", "show");
            string second = host.Play("wait 4", "click btn_enter_game", "wait 10", "show");

            Assert.Contains("label  title: \"Post Office\"", first);
            // The saved version file starts with the new version, then an entry of type 10 and id
            // 26, the same form that VersionTests reads as ClientData 27.
            Assert.StartsWith("1.0.0.0.1;10,26,", File.ReadAllText(host.PlayerFile("IOS/version.txt")));
            Assert.Contains("label  title: \"Post Office\"", second);
            // A single GET of the package over both runs: the second start downloads nothing.
            Assert.Single(GameHost.Lines(host.ServerLog(), "GET /IOS/1.0.0.0.1.file"));
        }
    }
}
