/*
 * Turns on the debug overlay through a player setting and presses its OnGUI buttons. It checks
 * their order, the quality level going down to 4 and back up to 5, and the popup stack printed
 * while the chapter screen is open.
 */
using Xunit;

public class DebugOverlayJobTests
{
    [Fact]
    public void TheOverlaysButtonsChangeTheQualityAndPrintTheOpenScreens()
    {
        using (GameHost host = new GameHost())
        {
            // The setting is placed before Play so it is in force from the start.
            host.PlayerSettings["CLIENT_DEBUGER"] = "Resource";
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame,
                "show", "click DecreaseQual", "wait 0.5", "click IncreaseQual", "wait 0.5",
                "click btn_chapter", "wait 3", "click Print UI Stack", "wait 0.5"));

            Assert.Contains("[OnGUI]\n  button IncreaseQual\n  button DecreaseQual\n  button Print UI Stack\n", shown);
            int decreased = shown.IndexOf("QualitySettings Level[4][Beautiful]");
            // Comparing positions makes sure the decrease is logged before the increase.
            Assert.True(decreased >= 0 && shown.IndexOf("QualitySettings Level[5][Fantastic]") > decreased);
            Assert.Contains("Print PopupUIStack Begin +++++++++++++++++\nPopupUIStack UI[ChapterUI]\nPrint PopupUIStack End", shown);
        }
    }
}
