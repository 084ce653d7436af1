// Stand-in game server: feeding an exp medicine to heroes from the bag (HeroEatMedicineUI, HeroEatMedicineHelper.SendDrugMessage).
// The exp per medicine is the client's consumable.xml effectValue; levels follow level.xml as DrugHero counts them: a hero
// levels up while its exp is above heroMaxExp of its level, up to heroMaxLevel of the role's level, where exp stops at heroMaxExp.
using System.Collections.Generic;
using System.Xml;

public partial class TcpServer
{
    public const short ITEM_USE = 7;

    // In: int goods id, short count, count x (int hero id, short number). All or none: the goods must be an exp medicine
    // (consumable.xml subType 1), each hero the role's, the numbers at least 0, in sum at least 1 and at most what the role holds.
    // Out (ITEM_USE): byte 1; or byte 0 (LODItemManager.ProcessUseItemMessage reads only the byte).
    // Pushes ITEM_LIST_UPDATE with the medicine's new number and, per hero fed, CHAPTER_HERO_EXP (int id, short level, int exp).
    private void UseMedicine(Connection connection, short session, MessageReader request)
    {
        Role role = RoleOf(connection);
        int goodsId = request.ReadInt();
        int count = request.ReadShort();
        List<KeyValuePair<Hero, int>> fed = new List<KeyValuePair<Hero, int>>();
        int total = 0;
        bool valid = true;
        for (int i = 0; i < count; i++)
        {
            int heroId = request.ReadInt();
            short number = request.ReadShort();
            Hero hero = role.heroes.Find(h => h.id == heroId);
            valid &= hero != null && number >= 0;
            fed.Add(new KeyValuePair<Hero, int>(hero, number));
            total += number;
        }
        XmlElement medicine = ChapterRow("consumable.xml", "goodsId", goodsId);
        Item item = role.items.Find(x => x.id == goodsId);
        int held = item == null ? 0 : item.count;
        MessageWriter reply = new MessageWriter();
        if (!valid || medicine == null || medicine.GetAttribute("subType") != "1" || total < 1 || total > held)
        {
            Program.Log("tcp", "medicine " + goodsId + " x" + total + " refused: " + held + " held");
            reply.WriteByte(0);
            Send(connection, ITEM_USE, session, reply);
            return;
        }
        int effect = ChapterInt(medicine, "effectValue");
        int maxLevel = ChapterInt(ChapterRow("level.xml", "level", role.level), "heroMaxLevel");
        TakeGoods(role, item.id, total);
        foreach (KeyValuePair<Hero, int> pair in fed)
        {
            Hero hero = pair.Key;
            hero.exp += effect * pair.Value;
            int maxExp = ChapterInt(ChapterRow("level.xml", "level", hero.level), "heroMaxExp");
            while (hero.exp > maxExp && hero.level < maxLevel)
            {
                hero.exp -= maxExp;
                hero.level++;
                maxExp = ChapterInt(ChapterRow("level.xml", "level", hero.level), "heroMaxExp");
            }
            if (hero.level >= maxLevel && hero.exp > maxExp)
            {
                hero.exp = maxExp;
            }
        }
        DailyQuestsCount(connection, role, COUNT_USE_MEDICINE, total);
        _store.Save();
        PushItems(connection, new List<Item> { item });
        foreach (KeyValuePair<Hero, int> pair in fed)
        {
            MessageWriter exp = new MessageWriter();
            exp.WriteInt(pair.Key.id);
            exp.WriteShort(pair.Key.level);
            exp.WriteInt(pair.Key.exp);
            Send(connection, CHAPTER_HERO_EXP, PUSH_SESSION, exp);
            Program.Log("tcp", "medicine " + goodsId + " x" + pair.Value + " to hero " + pair.Key.id + ": level " + pair.Key.level
                + ", exp " + pair.Key.exp);
        }
        reply.WriteByte(1);
        Send(connection, ITEM_USE, session, reply);
        Program.Log("tcp", "medicine " + goodsId + ": " + item.count + " left");
    }
}
