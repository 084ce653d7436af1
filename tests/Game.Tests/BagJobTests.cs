/*
 * Drives the real client through GameHost.Play with scripted click, wait, type and show commands
 * against the game server, then checks the printed UI dumps. Each "show" prints a tree that begins
 * with "[UIRoot]", so splitting on that marker yields the screens in order, and index 0 holds what
 * came before the first show. Each test builds its own GameHost, which means a new server process
 * and a new account, so no state carries from one test to the next.
 */
using Xunit;

public class BagJobTests
{
    // The first role's bag: Small Exp Potion (item.xml 1001, sellPrice 10) x5 is the second cell; 12,000 coins.
    [Fact]
    public void OpensTheBagSellsTwoPotionsAndTheCoinsRise()
    {
        using (GameHost host = new GameHost())
        {
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame,
                "click menu_btn", "wait 1", "click 1_bag", "wait 2", "show",
                "click total_container/goods_item001", "wait 1", "click btn_sell", "wait 1", "click btn_add", "show",
                "click btn_sell_confirm", "wait 2", "show"));

            // Three shows come after entering the game, so the last three pieces are the bag, the
            // sell dialog and the bag after the sale; counting from the end ignores anything
            // printed earlier.
            string[] shows = shown.Split("[UIRoot]");
            string bag = shows[shows.Length - 3];
            string sell = shows[shows.Length - 2];
            string after = shows[shows.Length - 1];
            Assert.Contains("label  coin_value: \"12,000\"", bag);
            Assert.Contains("label  goods_count: \"5\"  (Close/role_bag_ui(Clone)/scroll/total_container/goods_item001)", bag);
            Assert.Contains("label  item_name: \"Small Exp Potion\"  (Close/role_bag_ui(Clone)/offerset)", sell);
            // The dialog opens at 1 of the stack of 5, and one btn_add raises it to 2.
            Assert.Contains("label  sellcount: \"2/5\"  (Close/sell_goods_item(Clone))", sell);
            // The price is 2 potions × sellPrice 10 = 20.
            Assert.Contains("label  item_price: \"20\"  (Close/sell_goods_item(Clone))", sell);
            // 12,000 coins plus the 20 from the sale gives 12,020.
            Assert.Contains("label  coin_value: \"12,020\"", after);
            // The stack drops from 5 to 3 after selling 2.
            Assert.Contains("label  item_count: \"3\"  (Close/role_bag_ui(Clone)/offerset)", after);
            Assert.Contains("label  goods_count: \"3\"  (Close/role_bag_ui(Clone)/scroll/total_container/goods_item001)", after);
            // The sell dialog must be closed once the sale is confirmed.
            Assert.DoesNotContain("sell_goods_item", after);

            // The server kept the sale: entering again shows the coins it recorded.
            string again = host.Play("wait 4", "click btn_enter_game", "wait 6", "show");
            // The second Play starts a new client process on the same persistent folder, so it
            // enters with the saved account without logging in, and it reads the coins the server
            // returns.
            Assert.Contains("label  coin_value: \"12,020\"", again);
        }
    }

    // The bag's Small Exp Potion x5 picked, then a Magic Ring made of 10 of 25 Ring Fragments in the fragment bag: each
    // screen keeps showing its own item's count.
    [Fact]
    public void ComposingInTheFragmentBagKeepsEachSelectedItemsCount()
    {
        // The role's items entry at index 4 (counting from 0) is raised to 25 before the server
        // starts, and this is the fragment stack the test composes from.
        using (GameHost host = new GameHost(role => role["items"][4]["count"] = 25))
        {
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame,
                "click menu_btn", "wait 1", "click 1_bag", "wait 2", "click total_container/goods_item001", "wait 1",
                "click menu_btn", "wait 1", "click 2_fragment", "wait 2", "click piece_item000", "wait 1", "click btn_compose",
                "wait 1", "click compose_item_ui(Clone)/btn_compose", "wait 2", "show", "click back_to_last_ui", "wait 2", "show"));

            // shows[1] is the screen after composing and shows[2] is the screen after going back
            // to the bag.
            string[] shows = shown.Split("[UIRoot]");
            Assert.Contains("label  alert_content: \"Crafted!\"", shows[1]);
            // 25 fragments minus the 10 used by the recipe leaves 15.
            Assert.Contains("label  item_count: \"15\"  (Close/piece_bag_ui(Clone)/offerset)", shows[1]);
            // The bag screen still shows the potion selected earlier with its count of 5, not the
            // fragment's count.
            Assert.Contains("label  item_count: \"5\"  (Close/role_bag_ui(Clone)/offerset)", shows[2]);
        }
    }

    // Small Exp Potion (consumable.xml 1001: subType 1, effectValue 100) x5; the Guardian (191) at level 10 with 0 of
    // level.xml's heroMaxExp 500. The feeding list is sorted Archer, Fire Mage, Guardian; closing it sends the uses.
    [Fact]
    public void FeedsAnExpPotionToAHeroAndItsExpRises()
    {
        using (GameHost host = new GameHost())
        {
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame,
                "click menu_btn", "wait 1", "click 1_bag", "wait 2", "click total_container/goods_item001", "wait 1",
                "click btn_detail", "wait 2", "click hero_eat_medicine_item002/hero_btn_mask", "wait 1", "show",
                "click back_to_last_ui", "wait 2", "show", "click back_to_last_ui", "wait 1", "click menu_btn", "wait 1",
                "click 0_hero", "wait 2", "click hero_base_info_bg", "wait 2", "show"));

            string[] shows = shown.Split("[UIRoot]");
            string feed = shows[shows.Length - 3];
            string bag = shows[shows.Length - 2];
            string hero = shows[shows.Length - 1];
            const string Guardian = "(Close/hero_eat_medicine_ui(Clone)/scroll/hero_container/hero_eat_medicine_item002)";
            Assert.Contains("label  hero_name: \"Guardian\"  " + Guardian, feed);
            // One tap on the Guardian's entry records one potion for it.
            Assert.Contains("label  medicine_num: \"1\"  " + Guardian, feed);
            // 5 − 1 = 4, and the grid cell and the detail panel must agree.
            Assert.Contains("label  goods_count: \"4\"  (Close/role_bag_ui(Clone)/scroll/total_container/goods_item001)", bag);
            Assert.Contains("label  item_count: \"4\"  (Close/role_bag_ui(Clone)/offerset)", bag);
            Assert.DoesNotContain("hero_eat_medicine_ui", bag);
            Assert.Contains("label  hero_name: \"Guardian\"  (Close/hero_detail_info_ui(Clone)/hero_card)", hero);
            // Exp 0 + effectValue 100 = 100, which is below heroMaxExp 500, so the level stays 10.
            Assert.Contains("Level : 10\nExp : 100/500\n", hero);

            // ServerLog waits 200 ms before it copies the collected output, which gives the server
            // time to print the lines for the use.
            string log = host.ServerLog();
            Assert.Contains("[tcp] medicine 1001 x1 to hero 191: level 10, exp 100", log);
            Assert.Contains("[tcp] medicine 1001: 4 left", log);
        }
    }
}
