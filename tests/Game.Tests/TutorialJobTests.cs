using Xunit;

public class TutorialJobTests
{
    // A new account plays the server's new player's role (one hero): the guide battle on the boss fight screen, its
    // story, then the bronze chest guide on the function menu, each step pointing at what it asks to tap. The menu
    // first shows the hero got (get_hero_ui), which the role keeps: the next start goes straight to the menu.
    [Fact]
    public void ANewPlayerFightsTheGuideBattleAndIsGuidedToTheBronzeChest()
    {
        using (GameHost host = new GameHost(newPlayer: true))
        {
            string shown = host.Play("wait 4", "type inputfield_username bob", "type inputfield_password pw",
                "click btn_confirm", "wait 3", "click btn_enter_game", "wait 12", "show", "wait 23", "show",
                "click mask", "wait 5", "show", "click mask", "wait 12", "show",
                "click control_root_new_hero/confirm_btn", "wait 2", "click ZhaoHuanBaoXiang", "wait 3", "show",
                "click chest_item_bronze(Clone)/detail/buy_btn", "wait 7", "show");

            string[] screens = shown.Split("[UIRoot]");
            // The guide battle on the boss fight screen (no pause or auto button in a guide battle), two heroes of
            // battleGuide.xml; won, it closes and its story is told.
            Assert.Contains("label  Label_time: ", screens[1]);
            Assert.Contains("button headicon  (Close/boss_fight_ui(Clone)/player_item_1)", screens[1]);
            Assert.DoesNotContain("player_item_2", screens[1]);
            Assert.DoesNotContain("button btn_pause", screens[1]);
            Assert.DoesNotContain("boss_fight_ui", screens[2]);
            Assert.Contains("label  guide_text: \"Well fought! The goblins flee from the road.\"  (Close/characterGuide3d_UI(Clone)", screens[2]);
            Assert.Contains("label  guide_text: \"Come, the keep awaits. We need more heroes at our side.\"", screens[3]);
            // The last story step ends the battle: the function menu with the hero got, and the chest guide's first step.
            Assert.Contains("label  level: \"1\"  (Close/function_menu(Clone))", screens[4]);
            Assert.Contains("button confirm_btn  (Close/get_hero_ui(Clone)/control_root_new_hero)", screens[4]);
            Assert.Contains("label  guide_text: \"Heroes answer the summon chest. Tap the chest.\"  (Close/character_normal_guide(Clone)", screens[4]);
            // Tapping the building it points at opens the chests and the next step; buying ends the guide.
            Assert.Contains("button buy_btn  (Close/chest_select_ui(Clone)/chest_container/chest_item_bronze(Clone)/detail)", screens[5]);
            Assert.Contains("label  guide_text: \"The bronze chest asks only coins. Tap Buy to draw a prize.\"", screens[5]);
            Assert.Contains("button confirm_btn  (Close/treasure_chest_ui(Clone)/control_root)", screens[6]);
            Assert.Contains("label  coin_value: \"900\"", screens[6]);
            Assert.DoesNotContain("guide_text", screens[6]);

            string second = host.Play("wait 4", "click btn_enter_game", "wait 12", "show");
            Assert.Contains("label  level: \"1\"  (Close/function_menu(Clone))", second);
            Assert.DoesNotContain("boss_fight_ui", second);
            Assert.DoesNotContain("get_hero_ui", second);
            Assert.DoesNotContain("guide_text", second);
        }
    }
}
