using System;
using Xunit;

public class SigninTipJobTests
{
    [Fact]
    public void PressingASignedInDaysCellKeepsTheSigninScreen()
    {
        string today = DateTime.UtcNow.ToString("yyyy-MM-dd");
        using (GameHost host = new GameHost(role => { role["signInTimes"] = 1; role["signInState"] = 1; role["signInDate"] = today; }))
        {
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame, "click btn_check_in", "wait 2",
                "click dailysignin_goods_item000/goods_bg", "wait 2", "show"));

            // The press goes to the tip module (UIRes/5.unity3d); the client reports a failed load to the server.
            Assert.DoesNotContain("client exception", host.ServerLog());
            Assert.Contains("label  lb_isSignin: \"Signed in today\"", shown);
            Assert.Contains("label  goods_count: \"100\"  (Close/Dailysignin_UI(Clone)", shown);
        }
    }
}
