// Stand-in game server: a hero's growth (HeroInfoModule): a hero summoned from its soul stones or its star raised
// (one message), its quality raised with its six outfits used up.
using System.Collections.Generic;
using System.Xml;

public partial class TcpServer
{
    public const short HERO_ASSEMBLE_OR_UPSTAR = 9;
    public const short HERO_UPDATE_QULITY = 10;

    // Alert text ids (UI language form) sent with a refusal: the client's own texts for too few soul stones
    // (HeroInfoModule.OnSummonHero_*), a full star (HerodetailUI.OnAdvancedBtnHandle), a full quality and empty outfit
    // slots (HerodetailUI.OnUpgradeBtnHandle); too few coins as for a skill.
    public const int HERO_ERROR_SOUL_STONES = 8683;
    public const int HERO_ERROR_FULL_STAR = 8688;
    public const int HERO_ERROR_FULL_QUALITY = 8686;
    public const int HERO_ERROR_OUTFITS = 8687;

    // The client's HeroPropertyCommon tables, by star level: soul stones to raise the star from it (HERO_STAR_SOUL_STONE_MAP)
    // and its coins (HERO_ADVANCED_MONEY_MAP); soul stones to summon a hero of that basic star (HERO_SUMMON_SOUL_STONE_MAP)
    // and its coins (HERO_STAR_MONEY_MAP).
    private static readonly int[] StarSoulStones = { 0, 20, 50, 100, 150, 250 };
    private static readonly int[] StarCoins = { 0, 35000, 120000, 300000, 800000, 800000 };
    private static readonly int[] SummonSoulStones = { 0, 10, 30, 80, 180, 330 };
    private static readonly int[] SummonCoins = { 0, 1000, 50000, 200000, 500000, 1000000 };

    // In: int hero id. A hero the role does not hold is summoned: hero.xml's row gives its soul stone (lingHunShiId) and
    // basic star; it enters at quality 0, level 1, with the skills of its quality-0 heroquality.xml row at level 1.
    // A hero held has its star raised, up to its last herostar.xml row. Either takes the soul stones and coins above.
    // Out: ITEM_LIST_UPDATE (the soul stone's number), ROLE_PROPERTY (coins), for a summon ADD_HERO (int hero id:
    // GameHeroManager.AddToMyHeroList); then HERO_ASSEMBLE_OR_UPSTAR with the request's session: sbyte 1; or sbyte 0,
    // int alert id (HeroInfoModule.ProcessSummonHeroMessage).
    private void SummonOrUpStarHero(Connection connection, short session, MessageReader request)
    {
        int heroId = request.ReadInt();
        Role role = RoleOf(connection);
        Hero hero = role.heroes.Find(h => h.id == heroId);
        XmlElement data = ChapterRow("hero.xml", "heroId", heroId);
        int star = hero != null ? hero.star : data == null ? 0 : ChapterInt(data, "basicStar");
        int maxStar = ClientRows("herostar.xml").FindAll(r => r.GetAttribute("heroId") == heroId.ToString()).Count;
        int stoneId = data == null ? 0 : ChapterInt(data, "lingHunShiId");
        Item stones = role.items.Find(i => i.id == stoneId);
        int stonesNeeded = hero == null ? SummonSoulStones[System.Math.Min(star, 5)] : StarSoulStones[System.Math.Min(star, 5)];
        int coins = hero == null ? SummonCoins[System.Math.Min(star, 5)] : StarCoins[System.Math.Min(star, 5)];
        int alert = 0;
        if (hero != null && star >= maxStar)
        {
            alert = HERO_ERROR_FULL_STAR;
        }
        else if (stoneId == 0 || star < 1 || stones == null || stones.count < stonesNeeded)
        {
            alert = HERO_ERROR_SOUL_STONES;
        }
        else if (role.coins < coins)
        {
            alert = HERO_ERROR_NOT_ENOUGH_COINS;
        }
        MessageWriter reply = new MessageWriter();
        if (alert != 0)
        {
            Program.Log("tcp", "hero " + heroId + (hero == null ? " summon" : " star") + " refused: alert " + alert);
            reply.WriteSbyte(0);
            reply.WriteInt(alert);
            Send(connection, HERO_ASSEMBLE_OR_UPSTAR, session, reply);
            return;
        }
        TakeGoods(role, stones.id, stonesNeeded);
        role.coins -= coins;
        bool summon = hero == null;
        if (summon)
        {
            hero = new Hero();
            hero.id = heroId;
            hero.star = (sbyte)star;
            hero.level = 1;
            XmlElement quality = ClientRows("heroquality.xml").Find(r => r.GetAttribute("heroId") == heroId.ToString() && r.GetAttribute("quality") == "0");
            foreach (string skillId in quality == null ? new string[0] : quality.GetAttribute("skillListStr").Split(','))
            {
                Skill skill = new Skill();
                skill.id = int.Parse(skillId);
                skill.level = 1;
                hero.skills.Add(skill);
            }
            role.heroes.Add(hero);
        }
        else
        {
            hero.star += 1;
        }
        _store.Save();
        PushItems(connection, new List<Item> { stones });
        PushProperties(connection, PROPERTY_COINS, role.coins);
        if (summon)
        {
            MessageWriter added = new MessageWriter();
            added.WriteInt(heroId);
            Send(connection, ADD_HERO, PUSH_SESSION, added);
        }
        reply.WriteSbyte(1);
        Send(connection, HERO_ASSEMBLE_OR_UPSTAR, session, reply);
        Program.Log("tcp", "hero " + heroId + (summon ? " summoned" : " star " + hero.star) + " for " + stonesNeeded + " soul stones ("
            + stoneId + ") and " + coins + " coins: " + stones.count + " soul stones, " + role.coins + " coins left");
    }

    // In: int hero id. The hero must wear all six outfits of its quality (slots 0-5) and heroquality.xml must have a row
    // for the next quality; the outfits are used up, the quality rises, and the row's openSkillId joins the skills at
    // level 1. Out: HERO_UPDATE_QULITY with the request's session: sbyte 1, int hero id, short count, count x (int item id,
    // short count) of goods given back (none); or sbyte 0, int alert id.
    private void UpgradeHeroQuality(Connection connection, short session, MessageReader request)
    {
        int heroId = request.ReadInt();
        Role role = RoleOf(connection);
        Hero hero = role.heroes.Find(h => h.id == heroId);
        XmlElement next = hero == null ? null : ClientRows("heroquality.xml").Find(r => r.GetAttribute("heroId") == heroId.ToString()
            && r.GetAttribute("quality") == (hero.quality + 1).ToString());
        int alert = 0;
        if (hero == null || next == null)
        {
            alert = HERO_ERROR_FULL_QUALITY;
        }
        else if (hero.equips.Count < 6)
        {
            alert = HERO_ERROR_OUTFITS;
        }
        MessageWriter reply = new MessageWriter();
        if (alert != 0)
        {
            Program.Log("tcp", "hero " + heroId + " quality refused: alert " + alert);
            reply.WriteSbyte(0);
            reply.WriteInt(alert);
            Send(connection, HERO_UPDATE_QULITY, session, reply);
            return;
        }
        hero.quality += 1;
        hero.equips.Clear();
        int openSkillId = int.Parse(next.GetAttribute("openSkillId"));
        if (openSkillId != 0 && !hero.skills.Exists(s => s.id == openSkillId))
        {
            Skill skill = new Skill();
            skill.id = openSkillId;
            skill.level = 1;
            hero.skills.Add(skill);
        }
        _store.Save();
        reply.WriteSbyte(1);
        reply.WriteInt(heroId);
        reply.WriteShort(0);
        Send(connection, HERO_UPDATE_QULITY, session, reply);
        Program.Log("tcp", "hero " + heroId + " quality " + hero.quality + ": six outfits used up");
    }
}
