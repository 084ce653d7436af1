// Stand-in game server: the bag (RoleBag module): selling goods (SellGoodsUI, LODItemManager.SendSellItemMessage).
// Sell prices are the client's item.xml column sellPrice.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

public partial class TcpServer
{
    public const short ITEM_SELL = 28;
    public const short BAG_ROLE_PROPERTY = 22;
    public const short BAG_ITEM_UPDATE = 18;

    // RolePropertyType.Coins of the client.
    private const byte BAG_PROPERTY_COINS = 2;

    private static readonly string BagItemTable = FindBagItemTable();

    // In: byte count, count x (int goods id, short number). All or none: each number must be at least 1 and at most
    // what the role holds. Out (ITEM_SELL): byte 0, int coins gained (sellPrice x number, summed); or byte 1, int the
    // number held of the first goods short of its number (LODItemManager.ProcessSellItemMessage shows it in text 5000).
    // Pushes UPDATE_ITEM with the new numbers (an emptied stack leaves the role) and ROLE_PROPERTY with the new coins.
    private void SellItems(Connection connection, short session, MessageReader request)
    {
        Role role = _store.role;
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
        MessageWriter update = new MessageWriter();
        update.WriteByte((byte)sold.Count);
        foreach (KeyValuePair<int, int> pair in sold)
        {
            Item item = role.items.Find(x => x.id == pair.Key);
            item.count = (short)(item.count - pair.Value);
            if (item.count == 0)
            {
                role.items.Remove(item);
            }
            update.WriteInt(pair.Key);
            update.WriteShort(item.count);
        }
        role.coins += gained;
        _store.Save();
        MessageWriter property = new MessageWriter();
        property.WriteByte(1);
        property.WriteByte(BAG_PROPERTY_COINS);
        property.WriteInt(role.coins);
        Send(connection, BAG_ITEM_UPDATE, PUSH_SESSION, update);
        Send(connection, BAG_ROLE_PROPERTY, PUSH_SESSION, property);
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
        XmlDocument document = new XmlDocument();
        document.Load(BagItemTable);
        foreach (XmlNode node in document.DocumentElement.ChildNodes)
        {
            XmlElement row = node as XmlElement;
            if (row != null && row.GetAttribute("goodsId") == goodsId.ToString())
            {
                return int.Parse(row.GetAttribute("sellPrice"));
            }
        }
        throw new InvalidDataException("item.xml has no goods " + goodsId);
    }

    // item.xml in Assets/StreamingAssets/ClientData of the repository the server runs from.
    private static string FindBagItemTable()
    {
        DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Assets/StreamingAssets/ClientData/item.xml")))
        {
            dir = dir.Parent;
        }
        return dir == null ? null : Path.Combine(dir.FullName, "Assets/StreamingAssets/ClientData/item.xml");
    }
}
