/*
 * Takes one hero through summoning, a star raise and a quality raise, then opens the fragment bag,
 * all through GameHost on a role edited before login. The last eight show dumps are split on
 * '[UIRoot]' and named in order, so they must match the script's show calls. FindById finds
 * entries in the role's JSON arrays by their 'id' field.
 */
using System.Text.Json.Nodes;
using Xunit;

public class HeroGrowthJobTests
{
    // The role without the Fire Mage (110) and 12 of its soul stones (summon at basic star 1: 10 and 1,000 coins,
    // HeroPropertyCommon); the Guardian (191, star 1, quality 1) with 25 soul stones (star 1 to 2: 20 and 35,000 coins)
    // and outfits on slots 1-5, the bag's Iron Sword (2001) fitting slot 0; 4 Ring Fragments; 50,000 coins.
    [Fact]
    public void SummonsAHeroRaisesAStarAndAQualityAndOpensTheFragmentBag()
    {
        using (GameHost host = new GameHost(role =>
        {
            JsonArray heroes = role["heroes"].AsArray();
            // Removing the Fire Mage puts it among the heroes not yet owned, ready to summon.
            heroes.Remove(FindById(heroes, 110));
            FindById(role["items"].AsArray(), 4191)["count"] = 25;
            role["items"].AsArray().Add(new JsonObject { ["id"] = 4110, ["count"] = 12 });
            // Slots 1 to 5 are filled and slot 0 is left for the bag's Iron Sword. The first
            // quality raise is therefore refused for the empty slot, and the second succeeds after
            // the sword is equipped.
            JsonArray equips = FindById(heroes, 191)["equips"].AsArray();
            for (int pos = 1; pos < 6; pos++)
            {
                equips.Add(new JsonObject { ["pos"] = pos, ["enchantPoint"] = 0 });
            }
            role["coins"] = 50000;
        }))
        {
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame,
                "click menu_btn", "wait 1", "click 0_hero", "wait 2",
                "click other_hero_container/hero_base_info_item(Clone)/hero_base_info_bg", "wait 1", "show",
                "click btn_ok", "wait 3", "show", "click confirm_btn", "wait 2", "show",
                "click show_front_btn", "wait 1", "click hero_base_info_bg", "wait 2",
                "click advance_btn", "wait 1", "click btn_ok", "wait 3", "show",
                "click upgrade_star_ui(Clone)/mask", "wait 1", "click advance_btn", "wait 1", "click btn_ok", "wait 0.5", "show",
                "wait 2", "click upgrade_btn", "wait 0.5", "show",
                "wait 2", "click listitem_item_heroequip_big000", "wait 1", "click btn_action", "wait 2",
                "click upgrade_btn", "wait 3", "show",
                "click upgrade_quality_ui(Clone)/mask", "wait 1", "click menu_btn", "wait 1", "click 2_fragment", "wait 2", "show"));

            string[] shows = shown.Split("[UIRoot]");
            string ask = shows[shows.Length - 8];
            string summoned = shows[shows.Length - 7];
            string list = shows[shows.Length - 6];
            string star = shows[shows.Length - 5];
            string fewStones = shows[shows.Length - 4];
            string emptySlot = shows[shows.Length - 3];
            string quality = shows[shows.Length - 2];
            string pieces = shows[shows.Length - 1];
            Assert.Contains("label  soul_stone_text: \"12/10\"  (Close/hero_base_info_ui(Clone)/scroll/other_hero_container/", ask);
            Assert.Contains("alert_content: \"Summon Fire Mage with 10 Fire Mage Soul Stone and 1000 coins?\"", ask);
            Assert.Contains("label  hero_name_lable: \"Fire Mage\"  (Close/hero_summon_sucessed_ui(Clone)/control_root_new_hero)", summoned);
            // Summoning takes 1000 of the 50,000 coins.
            Assert.Contains("label  coin_value: \"49,000\"", summoned);
            Assert.Contains("label  hero_name: \"Fire Mage\"  (Close/hero_base_info_ui(Clone)/scroll/my_hero_container/", list);
            Assert.DoesNotContain("other_hero_container/", list);
            Assert.Contains("label  lab_property_value: \"(Strength+5)\"  (Close/upgrade_star_ui(Clone)/", star);
            // 25 stones less the 20 spent leave 5 of the 50 the next star needs. 49,000 coins less
            // 35,000 leave 14,000.
            Assert.Contains("label  soul_stone_number: \"5/50\"", star);
            Assert.Contains("label  coin_value: \"14,000\"", star);
            // The second star raise has only those 5 stones to spend.
            Assert.Contains("label  alert_content: \"Not enough soul stones.\"", fewStones);
            Assert.Contains("label  alert_content: \"Equip all outfits to raise the quality.\"", emptySlot);
            Assert.Contains("label  listitem_upgrade_property_text000: \"Strength :+4\"  (Close/upgrade_quality_ui(Clone)/", quality);
            Assert.Contains("label  goods_count: \"4\"  (Close/piece_bag_ui(Clone)/scroll/total_container/piece_item000)", pieces);
        }
    }

    /// <summary>
    /// Returns the first node whose id matches, or null if none does. Every node must carry a
    /// numeric 'id', or the cast throws.
    /// </summary>
    private static JsonNode FindById(JsonArray array, int id)
    {
        foreach (JsonNode node in array)
        {
            if ((int)node["id"] == id)
            {
                return node;
            }
        }
        return null;
    }
}
