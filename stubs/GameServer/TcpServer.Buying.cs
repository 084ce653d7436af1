// Stand-in game server: buying coins and energy with diamonds (FunctionMenu's buy_coin_ui and buy_energy_ui).
// Prices are the client's commonprice.xml rows (coinsPrice, powerPrice of row "times bought + 1", at most row 30),
// daily limits the client's vip.xml functions (502 coins, 501 energy: "id,state,count").
using System;
using System.IO;
using System.Xml;

public partial class TcpServer
{
    public const short ROLE_BUY = 29;
    public const short ROLE_BUY_COIN = 70;
    public const short RECHARGE_LIST = 72;

    // Alert text ids (ManualLangCommon).
    public const int BUY_ERROR_ENERGY_TIMES_VIP = 53;
    public const int BUY_ERROR_COIN_TIMES_VIP = 58;
    public const int BUY_ERROR_NOT_ENOUGH_DIAMONDS = 211;

    public const int BUY_VIP_ENERGY = 501;
    public const int BUY_VIP_COIN = 502;
    public const int BUY_MAX_PAY_TIMES = 30;
    // BoughtEnergyUI: each purchase gives 120 energy.
    public const int BOUGHT_ENERGY = 120;

    // In: short times. Out (ROLE_BUY_COIN): byte 1, short times bought today, short times, times x (int coins,
    // short crit); or byte 0, int alert id. Coins as BoughtCoinUI shows them: 20000 + level * 100
    // + (800 + 4 * level) * times bought before; crit 1 (none): the client's data forms hold no crit chance for coins.
    // Pushes ROLE_PROPERTY with the new coins and diamonds.
    private void BuyCoin(Connection connection, short session, MessageReader request)
    {
        short times = request.ReadShort();
        Role role = RoleOf(connection);
        MessageWriter reply = new MessageWriter();
        int cost = 0;
        int error = 0;
        if (times < 1 || role.payCoinTimes + times > BuyVipCount(role.vipLevel, BUY_VIP_COIN))
        {
            error = BUY_ERROR_COIN_TIMES_VIP;
        }
        else
        {
            for (int i = 0; i < times; i++)
            {
                cost += BuyPrice("coinsPrice", role.payCoinTimes + i + 1);
            }
            if (role.diamonds < cost)
            {
                error = BUY_ERROR_NOT_ENOUGH_DIAMONDS;
            }
        }
        if (error != 0)
        {
            Program.Log("tcp", "buy coin x" + times + " refused: " + error);
            reply.WriteByte(0);
            reply.WriteInt(error);
            Send(connection, ROLE_BUY_COIN, session, reply);
            return;
        }
        reply.WriteByte(1);
        reply.WriteShort((short)(role.payCoinTimes + times));
        reply.WriteShort(times);
        int gained = 0;
        for (int i = 0; i < times; i++)
        {
            int coins = 20000 + role.level * 100 + (800 + 4 * role.level) * role.payCoinTimes;
            reply.WriteInt(coins);
            reply.WriteShort(1);
            gained += coins;
            role.payCoinTimes++;
        }
        role.diamonds -= cost;
        role.coins += gained;
        role.buyDate = DateTime.UtcNow.ToString("yyyy-MM-dd");
        _store.Save();
        PushProperties(connection, PROPERTY_COINS, role.coins, PROPERTY_GOLD, role.diamonds);
        Send(connection, ROLE_BUY_COIN, session, reply);
        Program.Log("tcp", "buy coin x" + times + ": -" + cost + " diamonds, +" + gained + " coins; diamonds " + role.diamonds
            + ", coins " + role.coins + ", bought " + role.payCoinTimes + " times");
    }

    // In: byte RolePropertyType (BoughtEnergyUI sends energy). Out (ROLE_BUY): byte 1, byte type, short times bought
    // today; or byte 0, int alert id. Pushes ROLE_PROPERTY with the new diamonds and energy.
    private void RoleBuy(Connection connection, short session, MessageReader request)
    {
        byte type = request.ReadByte();
        if (type != PROPERTY_ENERGY)
        {
            Program.Log("tcp", "role buy " + type + " not served, session " + session + " echoed");
            Send(connection, ECHO, session, new MessageWriter());
            return;
        }
        Role role = RoleOf(connection);
        MessageWriter reply = new MessageWriter();
        int cost = 0;
        int error = 0;
        if (role.payEnergyTimes >= BuyVipCount(role.vipLevel, BUY_VIP_ENERGY))
        {
            error = BUY_ERROR_ENERGY_TIMES_VIP;
        }
        else
        {
            cost = BuyPrice("powerPrice", role.payEnergyTimes + 1);
            if (role.diamonds < cost)
            {
                error = BUY_ERROR_NOT_ENOUGH_DIAMONDS;
            }
        }
        if (error != 0)
        {
            Program.Log("tcp", "buy energy refused: " + error);
            reply.WriteByte(0);
            reply.WriteInt(error);
            Send(connection, ROLE_BUY, session, reply);
            return;
        }
        role.diamonds -= cost;
        role.energy += BOUGHT_ENERGY;
        role.payEnergyTimes++;
        role.buyDate = DateTime.UtcNow.ToString("yyyy-MM-dd");
        _store.Save();
        PushProperties(connection, PROPERTY_GOLD, role.diamonds, PROPERTY_ENERGY, role.energy);
        reply.WriteByte(1);
        reply.WriteByte(type);
        reply.WriteShort((short)role.payEnergyTimes);
        Send(connection, ROLE_BUY, session, reply);
        Program.Log("tcp", "buy energy: -" + cost + " diamonds, +" + BOUGHT_ENERGY + " energy; diamonds " + role.diamonds
            + ", energy " + role.energy + ", bought " + role.payEnergyTimes + " times");
    }

    // The diamond packs the stand-in offers for real money (BuyDiamondsUI's list). Buying one goes through the client's
    // SDK connecter only; the billing stand-in answers unpaid, so the server never grants a pack.
    private static readonly string[] BuyPackProducts = { "diamonds_60", "diamonds_330" };
    private static readonly string[] BuyPackPrices = { "$0.99", "$4.99" };
    private static readonly float[] BuyPackValues = { 0.99f, 4.99f };
    private static readonly int[] BuyPackDiamonds = { 60, 330 };
    // Diamond icon of atlas 300 (UIIcon: atlas = icon id / 10000).
    public const int BUY_DIAMOND_ICON = 3000001;

    // RechargeDiamondManager.ProcessRechargeListMessage: short count, count x (UTF product id, UTF price, float store
    // value, int icon id, byte hot, byte limited [int limited count], int diamonds, byte extra goods type, int extra goods
    // id, int extra goods count).
    private static MessageWriter RechargeList()
    {
        MessageWriter w = new MessageWriter();
        w.WriteShort((short)BuyPackProducts.Length);
        for (int i = 0; i < BuyPackProducts.Length; i++)
        {
            w.WriteUTF(BuyPackProducts[i]);
            w.WriteUTF(BuyPackPrices[i]);
            w.WriteInt(BitConverter.SingleToInt32Bits(BuyPackValues[i]));
            w.WriteInt(BUY_DIAMOND_ICON);
            w.WriteByte(0);
            w.WriteByte(0);
            w.WriteInt(BuyPackDiamonds[i]);
            w.WriteByte(0);
            w.WriteInt(0);
            w.WriteInt(0);
        }
        return w;
    }

    // The price column of the commonprice.xml row for the given purchase (1 = first), at most row 30.
    private static int BuyPrice(string column, int purchase)
    {
        string count = Math.Min(purchase, BUY_MAX_PAY_TIMES).ToString();
        foreach (XmlElement row in ClientRows("commonprice.xml"))
        {
            if (row.GetAttribute("count") == count)
            {
                return int.Parse(row.GetAttribute(column));
            }
        }
        throw new InvalidDataException("commonprice.xml has no row " + count);
    }

    // The count of a VIP function at the given VIP level (vip.xml vipFunctionStr "id,state,count;..."), 0 if not listed.
    private static int BuyVipCount(short vipLevel, int function)
    {
        return VipFunction(vipLevel, function, 2);
    }

    // A part of the VIP level's vipFunctionStr entry "id,state,count" for the function (1 state, 2 count); 0 if none.
    private static int VipFunction(short vipLevel, int function, int part)
    {
        foreach (XmlElement row in ClientRows("vip.xml"))
        {
            if (row.GetAttribute("vipLevel") != vipLevel.ToString())
            {
                continue;
            }
            foreach (string set in row.GetAttribute("vipFunctionStr").Split(';'))
            {
                string[] values = set.Split(',');
                if (int.Parse(values[0]) == function)
                {
                    return int.Parse(values[part]);
                }
            }
        }
        return 0;
    }
}
