// Stand-in game server: the shops (GameShopManager): the normal shop (ShopType 1), the arena shop (2, paid in arena
// money), the expedition shop (3, expedition money), the goblin shop (4) and the black market (5); their goods lists,
// buying a slot, refreshing a shop, unlocking the goblin shop and the black market (functions 2500 and 2501).
// Each shop has 12 goods (the two pages of six the screens of shops 2-5 show), the goods of item.xml priced from its
// sellPrice, drawn anew by each refresh; while locked, the goblin shop and the black market stay until the next timed
// refresh (their hide time).
using System;
using System.Collections.Generic;
using System.Xml;

public partial class TcpServer
{
    public const short SHOP_BOUGHT = 40;
    public const short SHOP_REFRESH = 41;
    public const short SHOP_UPDATE = 42;
    public const short SHOP_UNLOCK = 53;

    public const byte SHOP_NORMAL = 1;
    public const byte SHOP_PVP = 2;
    public const byte SHOP_EXPEDITION = 3;
    public const byte SHOP_GOBLIN = 4;
    public const byte SHOP_BLACK_MARKET = 5;
    // Client MoneyType.
    public const byte MONEY_DIAMONDS = 1;
    public const byte MONEY_COINS = 2;
    public const byte MONEY_ARENA = 3;
    public const byte MONEY_EXPEDITION = 4;
    // RolePropertyType of the client: arena money (expedition money: PROPERTY_EXPEDITION_MONEY).
    public const byte PROPERTY_ARENA_MONEY = 9;
    // Functions (levelfunction ids) of the goblin shop and the black market: 0 locked, 2 unlocked.
    public const int FUNCTION_GOBLIN_SHOP = 2500;
    public const int FUNCTION_BLACK_MARKET = 2501;
    private const int SHOP_GOODS = 12;

    // Alert text ids (ClientData/25.xml): not enough diamonds, not enough coins, not enough arena money (the arena shop's
    // refusal, 2903), not enough expedition money (2904), sold out.
    public const int SHOP_ERROR_DIAMONDS = 203;
    public const int SHOP_ERROR_COINS = 204;
    public const int SHOP_ERROR_ARENA_MONEY = 2903;
    public const int SHOP_ERROR_EXPEDITION_MONEY = 2904;
    public const int SHOP_ERROR_SOLD_OUT = 8809;

    // The timed refresh comes every hour: all goods can be bought again and the paid refreshes start over.
    private const long SHOP_REFRESH_MS = 3600000;

    // GameShopManager.ProcessShopInfoMessage: byte shops; per shop byte type, long next refresh (ms), byte refreshes
    // paid, byte refresh money type, short refresh price, long hide time (-1: none), short goods,
    // goods x (byte pos, int goods id, byte count, byte money type, int price, byte can buy).
    private static MessageWriter ShopUpdate(Role role)
    {
        long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        MessageWriter w = new MessageWriter();
        w.WriteByte(5);
        for (byte type = SHOP_NORMAL; type <= SHOP_BLACK_MARKET; type++)
        {
            WriteShop(w, role, RoleShop(role, type, now));
        }
        return w;
    }

    // A shop as ShopUpdate writes it; the goblin shop and the black market while locked also with their hide
    // time and the milliseconds left to it.
    private static void WriteShop(MessageWriter w, Role role, ShopState shop)
    {
        w.WriteByte(shop.type);
        w.WriteLong(shop.refreshTime);
        w.WriteByte((byte)shop.refreshCount);
        w.WriteByte(ShopRefreshMoney(shop.type));
        w.WriteShort((short)ShopRefreshPrice(shop));
        long hide = ShopHideTime(role, shop);
        w.WriteLong(hide);
        if (hide != -1)
        {
            w.WriteLong(Math.Max(0, hide - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
        }
        w.WriteShort((short)shop.goods.Count);
        foreach (ShopGood good in shop.goods)
        {
            w.WriteByte(good.pos);
            w.WriteInt(good.id);
            w.WriteByte(good.count);
            w.WriteByte(good.moneyType);
            w.WriteInt(good.price);
            w.WriteByte((byte)(good.bought ? 0 : 1));
        }
    }

    // The role's shop of a type, made on first need, from a place of its own in item.xml. The timed refresh restocks it.
    private static ShopState RoleShop(Role role, byte type, long now)
    {
        ShopState shop = role.shops.Find(s => s.type == type);
        if (shop == null)
        {
            shop = new ShopState();
            shop.type = type;
            shop.place = type * 3;
            role.shops.Add(shop);
        }
        if (now >= shop.refreshTime)
        {
            shop.refreshCount = 0;
            shop.refreshTime = (now / SHOP_REFRESH_MS + 1) * SHOP_REFRESH_MS;
            ShopRestock(shop);
        }
        return shop;
    }

    // 12 goods of item.xml in turn from the shop's place, which then moves on past them, priced from sellPrice in the
    // shop's money (the arena shop in arena money, the expedition shop in expedition money, the normal shop and the
    // goblin shop in coins and diamonds, the black market in diamonds and coins).
    private static void ShopRestock(ShopState shop)
    {
        List<XmlElement> items = ClientRows("item.xml");
        shop.goods.Clear();
        for (int pos = 0; pos < SHOP_GOODS; pos++)
        {
            XmlElement item = items[(pos + shop.place) % items.Count];
            int sellPrice = int.Parse(item.GetAttribute("sellPrice"));
            ShopGood good = new ShopGood();
            good.pos = (byte)pos;
            good.id = int.Parse(item.GetAttribute("goodsId"));
            good.count = 1;
            good.moneyType = shop.type == SHOP_PVP ? MONEY_ARENA : shop.type == SHOP_EXPEDITION ? MONEY_EXPEDITION
                : (shop.type != SHOP_BLACK_MARKET) == (pos % 2 == 0) ? MONEY_COINS : MONEY_DIAMONDS;
            good.price = good.moneyType == MONEY_COINS ? sellPrice * 20 : good.moneyType == MONEY_DIAMONDS ? Math.Max(5, sellPrice / 2) : sellPrice;
            shop.goods.Add(good);
        }
        shop.place = (shop.place + SHOP_GOODS) % items.Count;
    }

    // A locked goblin shop or black market leaves at the next timed refresh; -1 for the others.
    private static long ShopHideTime(Role role, ShopState shop)
    {
        int function = shop.type == SHOP_GOBLIN ? FUNCTION_GOBLIN_SHOP : shop.type == SHOP_BLACK_MARKET ? FUNCTION_BLACK_MARKET : 0;
        Function state = role.functions.Find(f => f.id == function);
        return state != null && state.state == 0 ? shop.refreshTime : -1;
    }

    // A refresh costs commonprice.xml's price of row "refreshes + 1" of the shop's column, in arena money for the arena
    // shop, expedition money for the expedition shop, else diamonds.
    private static byte ShopRefreshMoney(byte type)
    {
        return type == SHOP_PVP ? MONEY_ARENA : type == SHOP_EXPEDITION ? MONEY_EXPEDITION : MONEY_DIAMONDS;
    }

    private static int ShopRefreshPrice(ShopState shop)
    {
        string column = shop.type == SHOP_NORMAL ? "shopPrice" : shop.type == SHOP_PVP ? "pvpShopPrice" : shop.type == SHOP_EXPEDITION ? "yuanzhenShopPrice"
            : shop.type == SHOP_GOBLIN ? "goblinShopPrice" : "blackMarketPrice";
        return BuyPrice(column, shop.refreshCount + 1);
    }

    // The role's money of a MoneyType, and spending it with the ROLE_PROPERTY push.
    private static int ShopMoney(Role role, byte moneyType)
    {
        return moneyType == MONEY_COINS ? role.coins : moneyType == MONEY_DIAMONDS ? role.diamonds
            : moneyType == MONEY_ARENA ? role.arenaMoney : role.expeditionMoney;
    }

    private static void ShopSpend(Connection connection, Role role, byte moneyType, int amount)
    {
        switch (moneyType)
        {
            case MONEY_COINS:
                role.coins -= amount;
                PushProperties(connection, PROPERTY_COINS, role.coins);
                break;
            case MONEY_DIAMONDS:
                role.diamonds -= amount;
                PushProperties(connection, PROPERTY_GOLD, role.diamonds);
                break;
            case MONEY_ARENA:
                role.arenaMoney -= amount;
                PushProperties(connection, PROPERTY_ARENA_MONEY, role.arenaMoney);
                break;
            default:
                role.expeditionMoney -= amount;
                PushProperties(connection, PROPERTY_EXPEDITION_MONEY, role.expeditionMoney);
                break;
        }
    }

    private static string ShopMoneyName(byte moneyType)
    {
        return moneyType == MONEY_COINS ? " coins" : moneyType == MONEY_DIAMONDS ? " diamonds" : moneyType == MONEY_ARENA ? " arena money" : " expedition money";
    }

    // In: byte shop type, byte pos, int goods id. Pushes ROLE_PROPERTY (the money spent) and ITEM_LIST_UPDATE
    // (the goods), then SHOP_BOUGHT: byte 1, byte shop type, byte pos; or byte 0, int alert id.
    private void ShopBuy(Connection connection, short session, MessageReader request)
    {
        byte type = request.ReadByte();
        byte pos = request.ReadByte();
        int id = request.ReadInt();
        Role role = RoleOf(connection);
        List<ShopGood> goods = type <= SHOP_BLACK_MARKET ? RoleShop(role, type, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()).goods : new List<ShopGood>();
        ShopGood good = goods.Find(g => g.pos == pos && g.id == id);
        int error = 0;
        if (good == null || good.bought)
        {
            error = SHOP_ERROR_SOLD_OUT;
        }
        else if (ShopMoney(role, good.moneyType) < good.price)
        {
            error = good.moneyType == MONEY_COINS ? SHOP_ERROR_COINS : good.moneyType == MONEY_DIAMONDS ? SHOP_ERROR_DIAMONDS
                : good.moneyType == MONEY_ARENA ? SHOP_ERROR_ARENA_MONEY : SHOP_ERROR_EXPEDITION_MONEY;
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
        ShopSpend(connection, role, good.moneyType, good.price);
        good.bought = true;
        Item item = AddGoods(role, good.id, good.count);
        PushItems(connection, new List<Item> { item });
        _store.Save();
        Program.Log("tcp", "shop " + type + " buy slot " + pos + ": " + good.id + " x" + good.count + " for " + good.price
            + ShopMoneyName(good.moneyType) + "; coins " + role.coins + ", diamonds " + role.diamonds
            + (type == SHOP_PVP ? ", arena money " + role.arenaMoney : type == SHOP_EXPEDITION ? ", expedition money " + role.expeditionMoney : "")
            + ", held " + item.count);
        reply.WriteByte(1);
        reply.WriteByte(type);
        reply.WriteByte(pos);
        Send(connection, SHOP_BOUGHT, session, reply);
    }

    // In: byte shop type. A refresh costs ShopRefreshPrice in ShopRefreshMoney (the normal shop: diamonds, commonprice.xml
    // shopPrice of row "refreshes + 1") and restocks the shop.
    // Pushes ROLE_PROPERTY and SHOP_UPDATE, then SHOP_REFRESH: byte 1; or byte 0, int alert id.
    private void ShopRefresh(Connection connection, short session, MessageReader request)
    {
        byte type = request.ReadByte();
        Role role = RoleOf(connection);
        MessageWriter reply = new MessageWriter();
        ShopState shop = type >= SHOP_NORMAL && type <= SHOP_BLACK_MARKET ? RoleShop(role, type, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()) : null;
        byte money = ShopRefreshMoney(type);
        int cost = shop == null ? 0 : ShopRefreshPrice(shop);
        if (shop == null || ShopMoney(role, money) < cost)
        {
            Program.Log("tcp", "shop " + type + " refresh refused");
            reply.WriteByte(0);
            reply.WriteInt(money == MONEY_ARENA ? SHOP_ERROR_ARENA_MONEY : money == MONEY_EXPEDITION ? SHOP_ERROR_EXPEDITION_MONEY : SHOP_ERROR_DIAMONDS);
            Send(connection, SHOP_REFRESH, session, reply);
            return;
        }
        ShopSpend(connection, role, money, cost);
        shop.refreshCount++;
        ShopRestock(shop);
        _store.Save();
        Program.Log("tcp", "shop " + type + " refresh: -" + cost + ShopMoneyName(money) + "; diamonds " + role.diamonds + ", refreshes " + shop.refreshCount);
        Send(connection, SHOP_UPDATE, PUSH_SESSION, ShopUpdate(role));
        reply.WriteByte(1);
        Send(connection, SHOP_REFRESH, session, reply);
    }

    // In: byte shop type (4 goblin shop, 5 black market). For the role's unlock price in diamonds its function
    // (2500, 2501) becomes unlocked. Pushes ROLE_PROPERTY, EXTRA_FUNCTION_UPDATE and SHOP_UPDATE, then SHOP_UNLOCK:
    // byte 1, byte shop type; or byte 0, int alert id.
    private void ShopUnlock(Connection connection, short session, MessageReader request)
    {
        byte type = request.ReadByte();
        Role role = RoleOf(connection);
        MessageWriter reply = new MessageWriter();
        Function function = role.functions.Find(f => f.id == (type == SHOP_GOBLIN ? FUNCTION_GOBLIN_SHOP : type == SHOP_BLACK_MARKET ? FUNCTION_BLACK_MARKET : 0));
        int cost = type == SHOP_GOBLIN ? role.goblinShopUnlockMoney : role.blackMarketUnlockMoney;
        if (function == null || function.state != 0 || role.diamonds < cost)
        {
            Program.Log("tcp", "shop " + type + " unlock refused: " + cost + " diamonds, held " + role.diamonds);
            reply.WriteByte(0);
            reply.WriteInt(SHOP_ERROR_DIAMONDS);
            Send(connection, SHOP_UNLOCK, session, reply);
            return;
        }
        function.state = 2;
        ShopSpend(connection, role, MONEY_DIAMONDS, cost);
        _store.Save();
        PushFunctionUpdate(connection, function.id, function.state);
        Send(connection, SHOP_UPDATE, PUSH_SESSION, ShopUpdate(role));
        Program.Log("tcp", "shop " + type + " unlocked: -" + cost + " diamonds = " + role.diamonds + ", function " + function.id);
        reply.WriteByte(1);
        reply.WriteByte(type);
        Send(connection, SHOP_UNLOCK, session, reply);
    }
}
