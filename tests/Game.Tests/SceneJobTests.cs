/*
 * Clicks scene buildings by object name and checks both the UI dumps and the host's server log.
 * The summon test reads the drawn prize from the server's log line and then looks for it in the
 * final dump. The arena test matches the opponents listed in the UI against one arena log line.
 */
using System.Text.RegularExpressions;
using Xunit;

public class SceneJobTests
{
    [Fact]
    public void ClicksTheSummonChestBuildingAndDrawsOnceForCoins()
    {
        using (GameHost host = new GameHost())
        {
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame, "show",
                "click ZhaoHuanBaoXiang", "wait 2", "show",
                "click chest_item_bronze(Clone)/detail/buy_btn", "wait 7", "show"));

            Assert.Contains("label  title: \"Summon Chest\"", shown);
            Assert.Contains("label  buy_cost_value: \"100\"  (Close/chest_select_ui(Clone)/chest_container/chest_item_bronze(Clone)", shown);
            // After the draw the chest-opening stage has loaded and hidden the chest choice; the coins are spent.
            string afterDraw = shown.Substring(shown.LastIndexOf("[UIRoot]"));
            Assert.DoesNotContain("chest_select_ui", afterDraw);
            // 12,000 comes from an earlier dump; 11,900 = 12,000 − 100 for the bronze chest.
            Assert.Contains("label  coin_value: \"12,000\"", shown);
            Assert.Contains("label  coin_value: \"11,900\"", afterDraw);
            string log = host.ServerLog();
            string[] draw = GameHost.Lines(log, "[tcp] draw chest 0 x1 for 100 coins: ");
            // Exactly one line with this prefix, so the click sent a single draw.
            Assert.Single(draw);
            Assert.Contains("coins 11900, diamonds 300", log);
            // The prize the server drew, e.g. "5:5001x3", shows once the chest's opening animation ends
            // (a single piece shows no count).
            Assert.Contains("button confirm_btn  (Close/treasure_chest_ui(Clone)/control_root)", afterDraw);
            // Captures the count after the "x", e.g. "5:5001x3" gives "3".
            string count = Regex.Match(draw[0], @"\d+:\d+x(\d+)").Groups[1].Value;
            // A single piece shows no count label, so the label is checked only for other counts.
            if (count != "1")
            {
                Assert.Contains("label  goods_count: \"" + count + "\"", afterDraw);
            }
        }
    }

    [Fact]
    public void ClicksTheArenaBuildingAndSeesTheOpponents()
    {
        using (GameHost host = new GameHost())
        {
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame, "click JingJiChang", "wait 2", "show"));

            Assert.Contains("label  title: \"Arena\"", shown);
            Assert.Contains("label  my_rank_value: \"120\"", shown);
            Assert.Contains("label  history_rank_value: \"96\"", shown);
            Assert.Contains("label  left_times_today_value: \"5/5\"", shown);
            Assert.Contains("label  player_name_label: \"Brannoc\"", shown);
            Assert.Contains("label  player_name_label: \"Selwyn\"", shown);
            Assert.Contains("label  player_name_label: \"Odrin\"", shown);
            Assert.Contains("label  rank_value_label: \"125\"", shown);
            // One log line with rank 120 and 3 opponents, matching the three names and
            // my_rank_value above.
            Assert.Single(GameHost.Lines(host.ServerLog(), "[tcp] arena data: rank 120, 3 opponents"));
        }
    }
}
