// Stand-in game server: the hero detail's requests (HeroInfoModule): a hero's skill level raised for coins and a skill point;
// an outfit of the role's bag put on a hero.
using System.Collections.Generic;
using System.Xml;

public partial class TcpServer
{
    public const short HERO_OUTFIT_EQUIP = 11;
    public const short HERO_UPGRADE_SKILL = 33;

    // Alert text ids (UI language form) sent with a refused skill upgrade (the client's own texts: HeroDetailUI.UpLevelSkill).
    public const int HERO_ERROR_NOT_ENOUGH_COINS = 8692;
    public const int HERO_ERROR_SKILL_FULL_LEVEL = 8694;
    // Sent with a refused outfit: the hero's level is below the outfit's (HeroEquipDetailUI's text), or the role holds none.
    public const int HERO_ERROR_OUTFIT_LEVEL = 8679;
    public const int HERO_ERROR_OUTFIT_NOT_HELD = 5000;

    // In: int hero id, int skill id. Out: ROLE_PROPERTY push (byte count 1, byte Coins, int coins), then
    // HERO_UPGRADE_SKILL with the request's session: sbyte 1, int hero id, int skill id; or sbyte 0, int alert id.
    // The cost is CharacterSkill.UplevelMoneyCost and UplevelSkillPointCost (1); the level cap is the hero's level (MaxInternalLevel).
    private void UpgradeHeroSkill(Connection connection, short session, MessageReader request)
    {
        int heroId = request.ReadInt();
        int skillId = request.ReadInt();
        Role role = RoleOf(connection);
        Hero hero = role.heroes.Find(h => h.id == heroId);
        Skill skill = hero == null ? null : hero.skills.Find(s => s.id == skillId);
        MessageWriter reply = new MessageWriter();
        int alert = 0;
        int cost = skill == null ? 0 : System.Math.Max(100, (skill.level - 1) * 500 + System.Math.Max(0, (skill.level - 41) * 500));
        if (skill == null || skill.level >= System.Math.Min(hero.level, (short)80))
        {
            alert = HERO_ERROR_SKILL_FULL_LEVEL;
        }
        else if (role.coins < cost || role.skillPoints < 1)
        {
            alert = HERO_ERROR_NOT_ENOUGH_COINS;
        }
        if (alert != 0)
        {
            Program.Log("tcp", "hero " + heroId + " skill " + skillId + " upgrade refused: alert " + alert);
            reply.WriteSbyte(0);
            reply.WriteInt(alert);
            Send(connection, HERO_UPGRADE_SKILL, session, reply);
            return;
        }
        role.coins -= cost;
        role.skillPoints -= 1;
        skill.level += 1;
        _store.Save();
        PushProperties(connection, PROPERTY_COINS, role.coins);
        reply.WriteSbyte(1);
        reply.WriteInt(heroId);
        reply.WriteInt(skillId);
        Send(connection, HERO_UPGRADE_SKILL, session, reply);
        Program.Log("tcp", "hero " + heroId + " skill " + skillId + " level " + skill.level + " for " + cost + " coins and 1 skill point: "
            + role.coins + " coins, " + role.skillPoints + " skill points left");
    }

    // In: int hero id, sbyte slot (0-5). The slot's outfit is the slot-th of outfitIdStr in the hero's heroquality.xml row of
    // its quality; it leaves the bag. Out: UPDATE_ITEM push (byte count 1, int goods id, short number held), then
    // HERO_OUTFIT_EQUIP with the request's session: sbyte 1, int hero id, sbyte slot; or sbyte 0, int alert id.
    private void EquipHeroOutfit(Connection connection, short session, MessageReader request)
    {
        int heroId = request.ReadInt();
        sbyte pos = (sbyte)request.ReadByte();
        Role role = RoleOf(connection);
        Hero hero = role.heroes.Find(h => h.id == heroId);
        XmlElement quality = hero == null ? null
            : ClientRows("heroquality.xml").Find(r => r.GetAttribute("heroId") == heroId.ToString() && r.GetAttribute("quality") == hero.quality.ToString());
        string[] outfits = quality == null ? new string[0] : quality.GetAttribute("outfitIdStr").Split(',');
        int goodsId = pos >= 0 && pos < outfits.Length ? int.Parse(outfits[pos]) : 0;
        XmlElement outfit = ClientRows("item.xml").Find(r => r.GetAttribute("goodsId") == goodsId.ToString());
        Item item = role.items.Find(x => x.id == goodsId);
        MessageWriter reply = new MessageWriter();
        int alert = 0;
        if (outfit == null || item == null || hero.equips.Exists(e => e.pos == pos))
        {
            alert = HERO_ERROR_OUTFIT_NOT_HELD;
        }
        else if (int.Parse(outfit.GetAttribute("levelLimit")) > hero.level)
        {
            alert = HERO_ERROR_OUTFIT_LEVEL;
        }
        if (alert != 0)
        {
            Program.Log("tcp", "hero " + heroId + " outfit slot " + pos + " refused: alert " + alert);
            reply.WriteSbyte(0);
            reply.WriteInt(alert);
            Send(connection, HERO_OUTFIT_EQUIP, session, reply);
            return;
        }
        TakeGoods(role, item.id, 1);
        Equip equip = new Equip();
        equip.pos = pos;
        hero.equips.Add(equip);
        _store.Save();
        PushItems(connection, new List<Item> { item });
        reply.WriteSbyte(1);
        reply.WriteInt(heroId);
        reply.WriteSbyte(pos);
        Send(connection, HERO_OUTFIT_EQUIP, session, reply);
        Program.Log("tcp", "hero " + heroId + " outfit " + goodsId + " on slot " + pos + ": " + item.count + " left, "
            + hero.equips.Count + " outfits on");
    }
}
