/*
 * Plays scripted sessions in the running game through GameHost (clicks on named objects, waits and
 * "show" dumps of the UI tree) and checks the dumped labels. Every "show" adds a dump that starts
 * with "[UIRoot]", so each test splits on that marker and reads its snapshots from the end.
 * MendLevel supplies a pattern that ties the Mend skill's name to the level label shown beneath
 * it.
 */
using System.Text.RegularExpressions;
using Xunit;

public class HeroJobTests
{
    // The first role's heroes (hero.xml 101 Archer, 110 Fire Mage, 191 Guardian) at level 10; the Guardian's skill Mend
    // (1913) at level 1 costs 100 coins and a skill point (CharacterSkill.UplevelMoneyCost); 12,000 coins, 10 skill points.
    [Fact]
    public void OpensTheHeroListAHeroAndRaisesASkill()
    {
        using (GameHost host = new GameHost())
        {
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame,
                "click menu_btn", "wait 1", "click 0_hero", "wait 2", "show",
                "click hero_base_info_bg", "wait 2", "click skill_btn", "wait 1", "show",
                "click btn_add", "wait 2", "show"));

            // Counting the last three pieces from the end keeps the indexes pointing at this
            // script's three shows, whatever text comes before them.
            string[] shows = shown.Split("[UIRoot]");
            string list = shows[shows.Length - 3];
            string skills = shows[shows.Length - 2];
            string after = shows[shows.Length - 1];
            Assert.Contains("label  hero_name: \"Archer\"", list);
            Assert.Contains("label  hero_name: \"Fire Mage\"", list);
            Assert.Contains("label  hero_name: \"Guardian\"", list);
            Assert.Contains("label  hero_name: \"Guardian\"  (Close/hero_detail_info_ui(Clone)/hero_card)", skills);
            // Before btn_add: Mend at level 1, 10 skill points and 12,000 coins; afterwards level
            // 2, 9 points and 12,000 − 100 = 11,900 coins.
            Assert.Matches(MendLevel("1"), skills);
            Assert.Contains("label  lab_skillNum: \"10\"", skills);
            Assert.Contains("label  coin_value: \"12,000\"", skills);
            Assert.Matches(MendLevel("2"), after);
            Assert.Contains("label  lab_skillNum: \"9\"", after);
            Assert.Contains("label  coin_value: \"11,900\"", after);
        }
    }

    // The Guardian's first outfit slot (heroquality.xml 191 quality 1: outfit 2001, the Iron Sword, level 1, physical attack
    // +20) and the role's one Iron Sword (item.xml 2001).
    [Fact]
    public void OpensAHeroAndPutsOnAnOutfitFromTheBag()
    {
        using (GameHost host = new GameHost())
        {
            string shown = host.Play(GameHost.Concat(GameHost.EnterGame,
                "click menu_btn", "wait 1", "click 0_hero", "wait 2", "click hero_base_info_bg", "wait 2", "show",
                "click listitem_item_heroequip_big000", "wait 1", "show", "click btn_action", "wait 2", "show"));

            string[] shows = shown.Split("[UIRoot]");
            string detail = shows[shows.Length - 3];
            string outfit = shows[shows.Length - 2];
            string after = shows[shows.Length - 1];
            // Before equipping, slot 000 shows the Equip prompt, the score is 356 and physical
            // attack is 120.
            Assert.Contains("label  equipText: \"[8DF200]Equip[-]\"  (Close/hero_detail_info_ui(Clone)/equipment_and_options/equipment_container/listitem_item_heroequip_big000)", detail);
            Assert.Contains("label  lab_score: \"356\"", detail);
            Assert.Contains("Physical Attack : 120\n", detail);
            Assert.Contains("label  item_name: \"Iron Sword\"  (Close/equip_detail_ui(Clone))", outfit);
            Assert.Contains("label  item_count: \"1\"  (Close/equip_detail_ui(Clone))", outfit);
            Assert.Contains("label  btn_name: \"Equip\"", outfit);
            // After btn_action the outfit popup has closed, no slot offers Equip, the score has
            // gone from 356 to 368 and the sword's +20 shows beside the 120.
            Assert.DoesNotContain("equip_detail_ui", after);
            Assert.DoesNotContain("equipText", after);
            Assert.Contains("label  lab_score: \"368\"", after);
            Assert.Contains("Physical Attack : 120[00FF00]+20[-]", after);
        }
    }

    private static Regex MendLevel(string level)
    {
        // "[^\n]*" eats the rest of the Mend name line, so the level_value label has to be the
        // very next line (two-space indent). That way a level label from another skill can't
        // satisfy the match.
        return new Regex("lab_skillname: \"Mend\"[^\n]*\n  label  level_value: \"" + level + "\"");
    }
}
