// Stand-in game server: equipment (LODItemManager, EnchantManager): an item composed from its recipe's goods;
// a hero's outfit enchanted with materials of the bag, or filled up with diamonds.
using System.Collections.Generic;
using System.Xml;

public partial class TcpServer
{
    public const short ITEM_ASSEMBLE = 8;
    public const short HERO_OUTFIT_ENCHANT = 12;
    public const short HERO_OUTFIT_ENCHANT_ALL = 58;

    // Alert text id (UI language form) sent with a compose refused for too few goods (ComposeItemUI's text); too few
    // coins as for a skill.
    public const int ITEM_ERROR_NOT_ENOUGH_GOODS = 1006;
    // Sent with a refused enchant: the outfit's enchant is full, the materials are not held (EnchantUI's texts).
    public const int ENCHANT_ERROR_FULL = 3402;
    public const int ENCHANT_ERROR_NO_MATERIAL = 3405;

    // HeroEquipCell.EnchantPoint_1/3/5: the points of each enchant level, by the outfit's maxEnchantLevel; and
    // EnchantManager._EnchantCost: coins per point by the outfit's quality.
    private static readonly Dictionary<int, int[]> EnchantLevelPoints = new Dictionary<int, int[]>
    {
        { 1, new[] { 20 } }, { 3, new[] { 30, 50, 80 } }, { 5, new[] { 60, 100, 160, 300, 500 } }
    };
    private static readonly int[] EnchantCoinsPerPoint = { 0, 120, 150, 180, 180, 180 };

    // In: int target goods id. The recipe is assembleByInfo ("id,count;...") of the target's row in outfit.xml or
    // scroll.xml; the coins are SteinItemGeneral.CalcuAssembleCost: 300 per piece for a recipe of one material item
    // (goodsType 4), else by the target's quality 300, 1200, 5000, 18000 (36000 above level 70).
    // Out: ITEM_LIST_UPDATE (the goods' and the target's numbers), ROLE_PROPERTY (coins), then ITEM_ASSEMBLE with the
    // request's session: byte 1; or byte 0, int alert id (LODItemManager.ProcessAssembleItemMessage).
    private void AssembleItem(Connection connection, short session, MessageReader request)
    {
        int targetId = request.ReadInt();
        Role role = RoleOf(connection);
        XmlElement target = ChapterRow("outfit.xml", "goodsId", targetId) ?? ChapterRow("scroll.xml", "goodsId", targetId);
        Dictionary<int, short> recipe = new Dictionary<int, short>();
        foreach (string part in target == null ? new string[0] : target.GetAttribute("assembleByInfo").Split(';'))
        {
            string[] pair = part.Split(',');
            if (pair.Length == 2)
            {
                recipe[int.Parse(pair[0])] = short.Parse(pair[1]);
            }
        }
        int coins = AssembleCost(target, recipe);
        MessageWriter reply = new MessageWriter();
        int alert = 0;
        if (recipe.Count == 0 || !new List<int>(recipe.Keys).TrueForAll(id => role.items.Exists(i => i.id == id && i.count >= recipe[id])))
        {
            alert = ITEM_ERROR_NOT_ENOUGH_GOODS;
        }
        else if (role.coins < coins)
        {
            alert = HERO_ERROR_NOT_ENOUGH_COINS;
        }
        if (alert != 0)
        {
            Program.Log("tcp", "compose " + targetId + " refused: alert " + alert);
            reply.WriteByte(0);
            reply.WriteInt(alert);
            Send(connection, ITEM_ASSEMBLE, session, reply);
            return;
        }
        List<Item> changed = new List<Item>();
        foreach (KeyValuePair<int, short> need in recipe)
        {
            changed.Add(TakeGoods(role, need.Key, need.Value));
        }
        changed.Add(AddGoods(role, targetId, 1));
        role.coins -= coins;
        _store.Save();
        PushItems(connection, changed);
        PushProperties(connection, PROPERTY_COINS, role.coins);
        reply.WriteByte(1);
        Send(connection, ITEM_ASSEMBLE, session, reply);
        Program.Log("tcp", "compose " + targetId + " for " + coins + " coins: " + changed[changed.Count - 1].count + " held, "
            + string.Join(", ", changed.ConvertAll(i => i.id + " x" + i.count)) + ", " + role.coins + " coins left");
    }

    private static int AssembleCost(XmlElement target, Dictionary<int, short> recipe)
    {
        if (target == null)
        {
            return 0;
        }
        if (recipe.Count == 1)
        {
            foreach (KeyValuePair<int, short> need in recipe)
            {
                XmlElement piece = ChapterRow("item.xml", "goodsId", need.Key);
                if (piece != null && piece.GetAttribute("goodsType") == "4")
                {
                    return 300 * need.Value;
                }
            }
        }
        switch (ChapterInt(target, "quality"))
        {
            case 0:
                return 300;
            case 1:
                return 1200;
            case 2:
                return 5000;
            case 3:
                return ChapterInt(target, "levelLimit") <= 70 ? 18000 : 36000;
        }
        return 0;
    }

    // In: int hero id, sbyte slot, short count, count x (int goods id, short number). The materials' enchantPoint (their
    // row in the goods forms) times their numbers raises the slot's enchant point, up to the sum of the level points of
    // the outfit's maxEnchantLevel (outfit.xml); the coins are EnchantManager.GetMoneyOfEnchant: the points gained times
    // the coins per point of the outfit's quality. Out: ITEM_LIST_UPDATE (the materials' numbers), ROLE_PROPERTY (coins),
    // then HERO_OUTFIT_ENCHANT with the request's session: sbyte 1, int hero id, sbyte slot, short enchant point; or
    // sbyte 0, int alert id (EnchantManager.ProcessEnchorMessage).
    private void EnchantOutfit(Connection connection, short session, MessageReader request)
    {
        int heroId = request.ReadInt();
        sbyte pos = (sbyte)request.ReadByte();
        int count = request.ReadShort();
        Role role = RoleOf(connection);
        Dictionary<int, short> materials = new Dictionary<int, short>();
        int points = 0;
        bool held = count > 0;
        for (int i = 0; i < count; i++)
        {
            int id = request.ReadInt();
            short number = request.ReadShort();
            XmlElement row = GoodsRow(id);
            Item item = role.items.Find(x => x.id == id);
            held &= row != null && ChapterInt(row, "enchantPoint") > 0 && number > 0 && item != null && item.count >= number;
            materials[id] = number;
            points += row == null ? 0 : ChapterInt(row, "enchantPoint") * number;
        }
        XmlElement outfit;
        Equip equip = FindEquip(role, heroId, pos, out outfit);
        int max = MaxEnchantPoint(outfit);
        int point = equip == null ? 0 : System.Math.Min(equip.enchantPoint + points, max);
        int coins = equip == null ? 0 : EnchantCoinsPerPoint[System.Math.Min(ChapterInt(outfit, "quality"), 5)] * (point - equip.enchantPoint);
        int alert = 0;
        if (equip == null || equip.enchantPoint >= max)
        {
            alert = ENCHANT_ERROR_FULL;
        }
        else if (!held)
        {
            alert = ENCHANT_ERROR_NO_MATERIAL;
        }
        else if (role.coins < coins)
        {
            alert = HERO_ERROR_NOT_ENOUGH_COINS;
        }
        MessageWriter reply = new MessageWriter();
        if (alert != 0)
        {
            Program.Log("tcp", "hero " + heroId + " outfit slot " + pos + " enchant refused: alert " + alert);
            reply.WriteSbyte(0);
            reply.WriteInt(alert);
            Send(connection, HERO_OUTFIT_ENCHANT, session, reply);
            return;
        }
        List<Item> changed = new List<Item>();
        foreach (KeyValuePair<int, short> material in materials)
        {
            changed.Add(TakeGoods(role, material.Key, material.Value));
        }
        equip.enchantPoint = (short)point;
        role.coins -= coins;
        _store.Save();
        PushItems(connection, changed);
        PushProperties(connection, PROPERTY_COINS, role.coins);
        reply.WriteSbyte(1);
        reply.WriteInt(heroId);
        reply.WriteSbyte(pos);
        reply.WriteShort(equip.enchantPoint);
        Send(connection, HERO_OUTFIT_ENCHANT, session, reply);
        Program.Log("tcp", "hero " + heroId + " outfit slot " + pos + " enchant point " + point + "/" + max + " for "
            + string.Join(", ", changed.ConvertAll(i => i.id + " (" + i.count + " left)")) + " and " + coins + " coins: " + role.coins + " coins left");
    }

    // In: int hero id, sbyte slot. The slot's enchant point fills up for EnchantManager.GetGoldOfOneKeyEnchant: 3 diamonds
    // per missing point. Out: ROLE_PROPERTY (diamonds), then HERO_OUTFIT_ENCHANT_ALL with the request's session: sbyte 1,
    // int hero id, sbyte slot, short enchant point; or sbyte 0, int alert (EnchantManager.ProcessOneKeyEnchorMessage).
    private void EnchantOutfitFull(Connection connection, short session, MessageReader request)
    {
        int heroId = request.ReadInt();
        sbyte pos = (sbyte)request.ReadByte();
        Role role = RoleOf(connection);
        XmlElement outfit;
        Equip equip = FindEquip(role, heroId, pos, out outfit);
        int max = MaxEnchantPoint(outfit);
        int diamonds = equip == null ? 0 : (max - equip.enchantPoint) * 3;
        MessageWriter reply = new MessageWriter();
        if (equip == null || equip.enchantPoint >= max || role.diamonds < diamonds)
        {
            Program.Log("tcp", "hero " + heroId + " outfit slot " + pos + " full enchant refused");
            reply.WriteSbyte(0);
            reply.WriteInt(equip == null || equip.enchantPoint >= max ? ENCHANT_ERROR_FULL : HERO_ERROR_NOT_ENOUGH_COINS);
            Send(connection, HERO_OUTFIT_ENCHANT_ALL, session, reply);
            return;
        }
        equip.enchantPoint = (short)max;
        role.diamonds -= diamonds;
        _store.Save();
        PushProperties(connection, PROPERTY_GOLD, role.diamonds);
        reply.WriteSbyte(1);
        reply.WriteInt(heroId);
        reply.WriteSbyte(pos);
        reply.WriteShort(equip.enchantPoint);
        Send(connection, HERO_OUTFIT_ENCHANT_ALL, session, reply);
        Program.Log("tcp", "hero " + heroId + " outfit slot " + pos + " enchant point " + max + " for " + diamonds + " diamonds");
    }

    // The outfit a hero wears on a slot (the slot-th of outfitIdStr of its heroquality.xml row) and its outfit.xml row.
    private static Equip FindEquip(Role role, int heroId, sbyte pos, out XmlElement outfit)
    {
        outfit = null;
        Hero hero = role.heroes.Find(h => h.id == heroId);
        Equip equip = hero == null ? null : hero.equips.Find(e => e.pos == pos);
        XmlElement quality = equip == null ? null : ClientRows("heroquality.xml").Find(r => r.GetAttribute("heroId") == heroId.ToString()
            && r.GetAttribute("quality") == hero.quality.ToString());
        string[] ids = quality == null ? new string[0] : quality.GetAttribute("outfitIdStr").Split(',');
        outfit = pos >= 0 && pos < ids.Length ? ChapterRow("outfit.xml", "goodsId", int.Parse(ids[pos])) : null;
        return outfit == null ? null : equip;
    }

    private static int MaxEnchantPoint(XmlElement outfit)
    {
        int[] levels;
        int sum = 0;
        if (outfit != null && EnchantLevelPoints.TryGetValue(ChapterInt(outfit, "maxEnchantLevel"), out levels))
        {
            foreach (int level in levels)
            {
                sum += level;
            }
        }
        return sum;
    }

    // A goods row of the client's goods forms (ItemDataForm reads these five).
    private static XmlElement GoodsRow(int id)
    {
        foreach (string form in new[] { "consumable.xml", "piece.xml", "outfit.xml", "scroll.xml", "soulStone.xml" })
        {
            XmlElement row = ChapterRow(form, "goodsId", id);
            if (row != null)
            {
                return row;
            }
        }
        return null;
    }
}
