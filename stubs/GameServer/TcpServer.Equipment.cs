// Stand-in game server: equipment (LODItemManager, EnchantManager): an item composed from its recipe's goods;
// a hero's outfit enchanted with materials of the bag, or filled up with diamonds.
using System.Collections.Generic;
using System.Xml;

public partial class TcpServer
{
    public const short ITEM_ASSEMBLE = 8;

    // Alert text id (UI language form) sent with a compose refused for too few goods (ComposeItemUI's text); too few
    // coins as for a skill.
    public const int ITEM_ERROR_NOT_ENOUGH_GOODS = 1006;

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
            Item item = role.items.Find(i => i.id == need.Key);
            item.count -= need.Value;
            if (item.count == 0)
            {
                role.items.Remove(item);
            }
            changed.Add(item);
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
}
