using System.Text.Json.Nodes;
using Xunit;

public class QuestChestJobTests
{
    [Fact]
    public void WinsABattleAndTheDailyQuestCountMoves()
    {
        using (GameHost host = new GameHost())
        {
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame, "click 3_quest", "wait 2", "show",
                "click btn_chapter", "wait 3", "click bottom 1", "wait 2", "click btn_enterFight", "wait 3",
                "click hero_container/team_hero_item(Clone)/bg 1", "click hero_container/team_hero_item(Clone)/bg 2",
                "click hero_container/team_hero_item(Clone)/bg 3", "wait 1", "click fight_btn", "wait 70",
                "click btn_next", "wait 6", "click 4_present", "wait 2", "show"));

            // Three heroes held: "A Full Team" (3 heroes) is finished, so it shows no count.
            Assert.Contains("label  lab_goalsname: \"A Full Team\"  (Close/quest_ui(Clone)", shown);
            Assert.DoesNotContain("label  lab_pross: \"1/3\"  (Close/quest_ui(Clone)", shown);
            // "Win 3 battles" of the daily goals: 1/3 in the role, 2/3 after the win.
            Assert.Contains("label  lab_goalsdes: \"Win 3 battles.\"  (Close/dailygoals_ui(Clone)", shown);
            Assert.Contains("label  lab_pross: \"2/3\"  (Close/dailygoals_ui(Clone)", shown);
            Assert.Contains("daily quest 1 progress 2/3 state 1", host.ServerLog());
        }
    }

    [Fact]
    public void DrawsTheGoldChestOnceAndTenTimesAndTheSoulChest()
    {
        // VIP 1 opens the soul chest (vip.xml function 8); each chest gives one kind of prize so the result is known.
        // The gold chest's one free draw a day comes back at once (no countdown).
        using (GameHost host = new GameHost(role =>
        {
            role["chests"][1]["freeCooldown"] = 0;
            role["vipLevel"] = 1;
            role["vipExp"] = 100;
            role["diamonds"] = 5000;
            role["chests"][1]["prizes"] = new JsonArray(Prize(1, 1001, 2, 1));
            role["chests"][2]["prizes"] = new JsonArray(Prize(6, 110, 0, 0), Prize(4, 4101, 5, 1));
        }))
        {
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame, "click ZhaoHuanBaoXiang", "wait 2", "show",
                "click chest_item_gold(Clone)/detail/buy_btn", "wait 7", "show", "click confirm_btn", "wait 2",
                "click chest_item_gold(Clone)/detail/buy_10_btn", "wait 12", "show", "click confirm_btn", "wait 2",
                "click chest_item_soul(Clone)/detail/buy_btn", "wait 7", "show", "click confirm_btn", "wait 2", "show"));

            string[] shows = shown.Split("[UIRoot]");
            Assert.Contains("label  buy_cost_value: \"Free\"  (Close/chest_select_ui(Clone)/chest_container/chest_item_gold(Clone)", shows[1]);
            Assert.Contains("label  buy_cost_value: \"400\"  (Close/chest_select_ui(Clone)/chest_container/chest_item_soul(Clone)", shows[1]);
            // The free draw's result: one cell of two potions.
            Assert.Single(GameHost.Lines(shows[2], "label  goods_count: \"2\"  (Close/treasure_chest_ui(Clone)"));
            Assert.Contains("button confirm_btn  (Close/treasure_chest_ui(Clone)/control_root)", shows[2]);
            // Ten draws for 9 x 280 diamonds: ten cells.
            Assert.Equal(10, GameHost.Lines(shows[3], "label  goods_count: \"2\"  (Close/treasure_chest_ui(Clone)").Length);
            Assert.Contains("label  gold_value: \"2,480\"", shows[3]);
            // The soul chest for 400 diamonds: five prizes of five soul stones.
            Assert.Equal(5, GameHost.Lines(shows[4], "label  goods_count: \"5\"  (Close/treasure_chest_ui(Clone)").Length);
            Assert.Contains("label  gold_value: \"2,080\"", shows[4]);
            // The day's free gold draw is used: the next one costs.
            Assert.Contains("label  buy_cost_value: \"280\"  (Close/chest_select_ui(Clone)/chest_container/chest_item_gold(Clone)", shows[5]);

            // The next start, with no free draw left today: the gold chest shows its price.
            string again = host.Play("wait 4", "click btn_enter_game", "wait 10", "click ZhaoHuanBaoXiang", "wait 2", "show");
            Assert.Contains("label  buy_cost_value: \"280\"  (Close/chest_select_ui(Clone)/chest_container/chest_item_gold(Clone)", again);
            Assert.Contains("label  free_lable_lower: \"No free draws left today\"  (Close/chest_select_ui(Clone)/chest_container/chest_item_gold(Clone)", again);
        }
    }

    private static JsonObject Prize(int rewardType, int id, int count, int weight)
    {
        return new JsonObject
        {
            ["rewardType"] = rewardType, ["id"] = id, ["count"] = count, ["weight"] = weight,
            ["soulStoneId"] = rewardType == 6 ? 4000 + id : 0, ["soulStones"] = rewardType == 6 ? 10 : 0
        };
    }
}
