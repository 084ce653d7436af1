// Stand-in game server: the bag (RoleBag module): selling goods (SellGoodsUI, LODItemManager.SendSellItemMessage).
// Sell prices are the client's item.xml column sellPrice.
using System.Collections.Generic;
using System.IO;
using System.Xml;

public partial class TcpServer
{
    public const short ITEM_SELL = 28;

    // In: byte count, count x (int goods id, short number). All or none: each number must be at least 1 and at most
    // what the role holds. Out (ITEM_SELL): byte 0, int coins gained (sellPrice x number, summed); or byte 1, int the
    // number held of the first goods short of its number (LODItemManager.ProcessSellItemMessage shows it in text 5000).
    // Pushes UPDATE_ITEM with the new numbers (an emptied stack leaves the role) and ROLE_PROPERTY with the new coins.
    private void SellItems(Connection connection, short session, MessageReader request)
    {
        Role role = RoleOf(connection);
        int count = request.ReadByte();
        Dictionary<int, int> sold = new Dictionary<int, int>();
        for (int i = 0; i < count; i++)
        {
            int id = request.ReadInt();
            short number = request.ReadShort();
            int before;
            sold.TryGetValue(id, out before);
            sold[id] = before + number;
        }
        MessageWriter reply = new MessageWriter();
        int gained = 0;
        foreach (KeyValuePair<int, int> pair in sold)
        {
            Item item = role.items.Find(x => x.id == pair.Key);
            int held = item == null ? 0 : item.count;
            if (pair.Value < 1 || pair.Value > held)
            {
                Program.Log("tcp", "sell " + pair.Key + " x" + pair.Value + " refused: " + held + " held");
                reply.WriteByte(1);
                reply.WriteInt(held);
                Send(connection, ITEM_SELL, session, reply);
                return;
            }
            gained += BagSellPrice(pair.Key) * pair.Value;
        }
        List<Item> update = new List<Item>();
        foreach (KeyValuePair<int, int> pair in sold)
        {
            update.Add(TakeGoods(role, pair.Key, pair.Value));
        }
        role.coins += gained;
        _store.Save();
        PushItems(connection, update);
        PushProperties(connection, PROPERTY_COINS, role.coins);
        reply.WriteByte(0);
        reply.WriteInt(gained);
        Send(connection, ITEM_SELL, session, reply);
        foreach (KeyValuePair<int, int> pair in sold)
        {
            Item item = role.items.Find(x => x.id == pair.Key);
            Program.Log("tcp", "sell " + pair.Key + " x" + pair.Value + ": " + (item == null ? 0 : item.count) + " left");
        }
        Program.Log("tcp", "sell: +" + gained + " coins; coins " + role.coins);
    }

    // The sellPrice of the goods' item.xml row.
    private static int BagSellPrice(int goodsId)
    {
        foreach (XmlElement row in ClientRows("item.xml"))
        {
            if (row.GetAttribute("goodsId") == goodsId.ToString())
            {
                return int.Parse(row.GetAttribute("sellPrice"));
            }
        }
        throw new InvalidDataException("item.xml has no goods " + goodsId);
    }
}
