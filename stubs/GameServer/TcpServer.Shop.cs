// Stand-in game server: the normal shop (GameShopManager, ShopType 1): its goods list, buying a slot, refreshing it.
using System;
using System.Collections.Generic;

public partial class TcpServer
{
    public const short SHOP_BOUGHT = 40;
    public const short SHOP_REFRESH = 41;
    public const short SHOP_UPDATE = 42;

    public const byte SHOP_NORMAL = 1;
    // Client MoneyType.
    public const byte MONEY_DIAMONDS = 1;
    public const byte MONEY_COINS = 2;

    // Alert text ids (ClientData/25.xml): not enough diamonds, not enough coins, sold out.
    public const int SHOP_ERROR_DIAMONDS = 203;
    public const int SHOP_ERROR_COINS = 204;
    public const int SHOP_ERROR_SOLD_OUT = 8809;

    // The timed refresh comes every hour: all goods can be bought again and the paid refreshes start over.
    private const long SHOP_REFRESH_MS = 3600000;

    // GameShopManager.ProcessShopInfoMessage: byte shops; per shop byte type, long next refresh (ms), byte refreshes
    // paid, byte refresh money type, short refresh price, long hide time (-1: none), short goods,
    // goods x (byte pos, int goods id, byte count, byte money type, int price, byte can buy).
    private static MessageWriter ShopUpdate(Role role)
    {
        long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        if (now >= role.shopRefreshTime)
        {
            role.shopGoods.ForEach(g => g.bought = false);
            role.shopRefreshCount = 0;
            role.shopRefreshTime = (now / SHOP_REFRESH_MS + 1) * SHOP_REFRESH_MS;
        }
        MessageWriter w = new MessageWriter();
        w.WriteByte(1);
        w.WriteByte(SHOP_NORMAL);
        w.WriteLong(role.shopRefreshTime);
        w.WriteByte((byte)role.shopRefreshCount);
        w.WriteByte(MONEY_DIAMONDS);
        w.WriteShort((short)BuyPrice("shopPrice", role.shopRefreshCount + 1));
        w.WriteLong(-1);
        w.WriteShort((short)role.shopGoods.Count);
        foreach (ShopGood good in role.shopGoods)
        {
            w.WriteByte(good.pos);
            w.WriteInt(good.id);
            w.WriteByte(good.count);
            w.WriteByte(good.moneyType);
            w.WriteInt(good.price);
            w.WriteByte((byte)(good.bought ? 0 : 1));
        }
        return w;
    }

    // In: byte shop type, byte pos, int goods id. Pushes ROLE_PROPERTY (the money spent) and ITEM_LIST_UPDATE
    // (the goods), then SHOP_BOUGHT: byte 1, byte shop type, byte pos; or byte 0, int alert id.
    private void ShopBuy(Connection connection, short session, MessageReader request)
    {
        byte type = request.ReadByte();
        byte pos = request.ReadByte();
        int id = request.ReadInt();
        Role role = RoleOf(connection);
        ShopGood good = type == SHOP_NORMAL ? role.shopGoods.Find(g => g.pos == pos && g.id == id) : null;
        int error = 0;
        if (good == null || good.bought)
        {
            error = SHOP_ERROR_SOLD_OUT;
        }
        else if (good.moneyType == MONEY_COINS ? role.coins < good.price : role.diamonds < good.price)
        {
            error = good.moneyType == MONEY_COINS ? SHOP_ERROR_COINS : SHOP_ERROR_DIAMONDS;
        }
        MessageWriter reply = new MessageWriter();
        if (error != 0)
        {
            Program.Log("tcp", "shop " + type + " buy slot " + pos + " (" + id + ") refused: " + error);
            reply.WriteByte(0);
            reply.WriteInt(error);
            Send(connection, SHOP_BOUGHT, session, reply);
            return;
        }
        if (good.moneyType == MONEY_COINS)
        {
            role.coins -= good.price;
            PushProperties(connection, PROPERTY_COINS, role.coins);
        }
        else
        {
            role.diamonds -= good.price;
            PushProperties(connection, PROPERTY_GOLD, role.diamonds);
        }
        good.bought = true;
        Item item = AddGoods(role, good.id, good.count);
        PushItems(connection, new List<Item> { item });
        _store.Save();
        Program.Log("tcp", "shop " + type + " buy slot " + pos + ": " + good.id + " x" + good.count + " for " + good.price
            + (good.moneyType == MONEY_COINS ? " coins" : " diamonds") + "; coins " + role.coins + ", diamonds " + role.diamonds
            + ", held " + item.count);
        reply.WriteByte(1);
        reply.WriteByte(type);
        reply.WriteByte(pos);
        Send(connection, SHOP_BOUGHT, session, reply);
    }

    // In: byte shop type. Costs diamonds (commonprice.xml shopPrice of row "refreshes + 1"); all goods can be bought again.
    // Pushes ROLE_PROPERTY and SHOP_UPDATE, then SHOP_REFRESH: byte 1; or byte 0, int alert id.
    private void ShopRefresh(Connection connection, short session, MessageReader request)
    {
        byte type = request.ReadByte();
        Role role = RoleOf(connection);
        MessageWriter reply = new MessageWriter();
        int cost = BuyPrice("shopPrice", role.shopRefreshCount + 1);
        if (type != SHOP_NORMAL || role.diamonds < cost)
        {
            Program.Log("tcp", "shop " + type + " refresh refused");
            reply.WriteByte(0);
            reply.WriteInt(SHOP_ERROR_DIAMONDS);
            Send(connection, SHOP_REFRESH, session, reply);
            return;
        }
        role.diamonds -= cost;
        role.shopRefreshCount++;
        role.shopGoods.ForEach(g => g.bought = false);
        _store.Save();
        Program.Log("tcp", "shop " + type + " refresh: -" + cost + " diamonds; diamonds " + role.diamonds + ", refreshes " + role.shopRefreshCount);
        PushProperties(connection, PROPERTY_GOLD, role.diamonds);
        Send(connection, SHOP_UPDATE, PUSH_SESSION, ShopUpdate(role));
        reply.WriteByte(1);
        Send(connection, SHOP_REFRESH, session, reply);
    }
}
