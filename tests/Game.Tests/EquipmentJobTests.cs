/*
 * Walks enchanting, outfit crafting, the way-to-get list and recipe crafting through GameHost on
 * one prepared role. Before login the role unlocks function 1005, gives the Archer an empty outfit
 * in slot 0 and sets the item counts. It also clears the plot records and sets the common plot to
 * 1. The last six show dumps are split by '[UIRoot]' and read in order, so adding or removing a
 * show shifts every index.
 */
using System.Text.Json.Nodes;
using Xunit;

public class EquipmentJobTests
{
    // The role with the enchanting function (levelfunction.xml 1005), the Archer (101) wearing an Iron Sword (2001, quality 1,
    // max enchant level 5: 60 points to the first star) and 2 Enchant Stones (1004, 10 points each, 120 coins a point);
    // 25 Ring Fragments (the Magic Ring 2006: 10 of them and 3,000 coins) and 2 Recipe Pages (the Sword Recipe needs 5);
    // only plot 1 open (the Wooden Shield 2002 drops in plots 1 and 2). 12,000 coins.
    [Fact]
    public void EnchantsAnOutfitComposesARingAndListsWhereToGetAnOutfit()
    {
        using (GameHost host = new GameHost(role =>
        {
            role["functions"].AsArray().Add(new JsonObject { ["id"] = 1005, ["state"] = 2 });
            foreach (JsonNode hero in role["heroes"].AsArray())
            {
                if ((int)hero["id"] == 101)
                {
                    // Slot 0 starts with no enchant points, so the two stones fill 20 of the 60.
                    hero["equips"].AsArray().Add(new JsonObject { ["pos"] = 0, ["enchantPoint"] = 0 });
                }
            }
            JsonArray items = role["items"].AsArray();
            foreach (JsonNode item in items)
            {
                // Item 5001 is raised to 25 rather than added, so the count changes only if the
                // role already holds it.
                if ((int)item["id"] == 5001)
                {
                    item["count"] = 25;
                }
            }
            items.Add(new JsonObject { ["id"] = 5002, ["count"] = 2 });
            items.Add(new JsonObject { ["id"] = 1004, ["count"] = 2 });
            // Replacing the plot list leaves no plot won, with the common progress at plot 1.
            role["plots"] = new JsonArray();
            role["commonPlotId"] = 1;
        }))
        {
            // listitem_bagitem000 is clicked twice to put both stones in.
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame,
                "click ZhuangBeiFuMo", "wait 2", "click btn_hero", "wait 1", "click listitem_hero000", "wait 1",
                "click listitem_item_heroequip_big000", "wait 1", "click btn_bag", "wait 1",
                "click listitem_bagitem000", "click listitem_bagitem000", "wait 1", "show", "click btn_enchant", "wait 1", "show",
                "click back_to_last_ui", "wait 1", "click menu_btn", "wait 1", "click 0_hero", "wait 2",
                "click show_front_btn", "wait 1", "click hero_base_info_bg", "wait 2",
                "click listitem_item_heroequip_big005", "wait 1", "click btn_action", "wait 2", "show",
                "click btn_compose", "wait 1", "show",
                "click equip_detail_ui(Clone)/mask", "wait 1", "click listitem_item_heroequip_big001", "wait 1", "click btn_action", "wait 2",
                "click btn_waytoget 2", "wait 0.5", "show",
                "wait 2", "click menu_btn", "wait 1", "click 2_fragment", "wait 2", "click piece_item000", "wait 1",
                "click btn_compose", "wait 1", "click compose_item_ui(Clone)/btn_compose", "wait 0.5", "show"));

            // Splitting on the dump header leaves any text before the first dump at index 0.
            // Counting from the end picks out the six dumps this test made.
            string[] shows = shown.Split("[UIRoot]");
            string materials = shows[shows.Length - 6];
            string enchanted = shows[shows.Length - 5];
            string compose = shows[shows.Length - 4];
            string composed = shows[shows.Length - 3];
            string wayToGet = shows[shows.Length - 2];
            string fewPieces = shows[shows.Length - 1];
            Assert.Contains("label  hero_name: \"Archer\"  (Close/enchant_ui(Clone)/hero)", materials);
            Assert.Contains("label  lab_process: \"2/2\"  (Close/enchant_ui(Clone)/bag/scroll/bagitem_container/listitem_bagitem000)", materials);
            Assert.Contains("label  progress_text: \"20/60\"", materials);
            // 20 points at 120 coins each cost 2400, which takes 12,000 down to 9,600.
            Assert.Contains("label  lab_enchant: \"[FFFFFF]2400[-]\"", materials);
            Assert.Contains("label  lab_enchant: \"[FFFFFF]Add materials to enchant.[-]\"", enchanted);
            Assert.Contains("label  lab_name: \"Iron Sword\"  (Close/enchant_ui(Clone)/equip)", enchanted);
            Assert.Contains("label  progress_text: \"20/60\"", enchanted);
            Assert.Contains("label  coin_value: \"9,600\"", enchanted);
            // Both stones were used, so their bag cell is gone.
            Assert.DoesNotContain("listitem_bagitem000", enchanted);
            Assert.Contains("label  item_have: \"25\"  (Close/equip_compose_ui(Clone)/", compose);
            Assert.Contains("label  item_need: \"10\"  (Close/equip_compose_ui(Clone)/", compose);
            Assert.Contains("label  item_price: \"[00FF00]3000[-]\"", compose);
            Assert.Contains("label  alert_content: \"Crafted!\"", composed);
            Assert.Contains("label  item_count: \"1\"  (Close/equip_detail_ui(Clone))", composed);
            Assert.Contains("label  btn_name: \"Equip\"", composed);
            // Crafting the ring uses 10 of the 25 fragments and 3,000 coins, taking 9,600 down to
            // 6,600.
            Assert.Contains("label  coin_value: \"6,600\"", composed);
            Assert.Contains("label  lab_scenename: \"[F6C436]Forest Road[-]\"  (Close/item_waytoget_ui(Clone)/", wayToGet);
            Assert.Contains("label  lab_scenename: \"[F6C436]Old Bridge[-]\"  (Close/item_waytoget_ui(Clone)/", wayToGet);
            // Plot 2 is listed but only plot 1 is open, so the second way-to-get entry is refused.
            Assert.Contains("label  alert_content: \"This stage is not open yet.\"", wayToGet);
            Assert.Contains("label  item_title: \"Craft Sword Recipe\"  (Close/compose_item_ui(Clone))", fewPieces);
            // 2 recipe pages fall short of the 5 needed.
            Assert.Contains("label  alert_content: \"Not enough fragments to craft.\"", fewPieces);
        }
    }
}
