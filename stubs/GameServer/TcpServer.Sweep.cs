// Stand-in game server: sweeping a won plot (SweepModule) and buying more attempts at an elite plot
// (PlotInfoUI.BoughtTimes, ChapterModule). A sweep runs the plot as won battles without fighting: each spends the
// plot's join and battle energy and one sweep ticket (goods 8 of item.xml; without enough tickets one diamond a run,
// the gold sweep PlotInfoUI offers) and gives the coins and drops of a won battle (TcpServer.Chapter); elite runs count
// as joins. Bought attempts cost the commonprice.xml bossPlotPrice of the purchase's number, up to the count of VIP
// function 503 at the role's VIP level (vip.xml vipFunctionStr "id,state,count"), and clear the day's joins.
using System;
using System.Collections.Generic;
using System.Xml;

public partial class TcpServer
{
    public const short SWEEP = 34;
    public const short BOUGHT_JOIN_TIMES = 62;

    public const int ITEM_SWEEP_TICKET = 8;
    public const int VIP_FUNCTION_BUY_JOIN_TIMES = 503;
    // Texts: buy attempts with a higher VIP level; not enough diamonds (ChapterModule offers recharge).
    // -2 (SweepModule shows nothing) for what the client checks before asking.
    private const int SWEEP_ERROR_VIP = 73;
    private const int SWEEP_ERROR_DIAMONDS = 211;
    private const int SWEEP_ERROR_PROCESSED = -2;

    // In: int plotId, byte plotType, byte sweepType, int times. Out (same session): int plotId, byte 1, int count,
    // count x (int index from 1, int coins, UTF drop goods ids "id,id,..."), UTF bonus goods "id,count;..." (none);
    // or int plotId, byte 0, int alert id. Pushes the role's coins, diamonds and energy and the goods' new counts first.
    private void Sweep(Connection connection, short session, MessageReader request)
    {
        int plotId = request.ReadInt();
        byte plotType = request.ReadByte();
        byte sweepType = request.ReadByte();
        int times = request.ReadInt();
        Role role = RoleOf(connection);
        XmlElement plot = ChapterRow("plot.xml", "plotId", plotId);
        Plot record = role.plots.Find(p => p.plotId == plotId);
        Item tickets = role.items.Find(i => i.id == ITEM_SWEEP_TICKET);
        int ticketCount = tickets == null ? 0 : tickets.count;
        int energy = plot == null ? 0 : (ChapterInt(plot, "joinConsumePower") + ChapterInt(plot, "consumePower")) * times;
        int diamonds = ticketCount >= times ? 0 : times;
        MessageWriter reply = new MessageWriter();
        reply.WriteInt(plotId);
        if (plot == null || record == null || record.stars < CHAPTER_STARS || times <= 0 || role.energy < energy
            || role.diamonds < diamonds
            || (plotType == 1 && record.joinTimes + times > ChapterInt(plot, "maxJoinTimes")))
        {
            Program.Log("tcp", "sweep " + plotId + " x" + times + " refused");
            reply.WriteByte(0);
            reply.WriteInt(SWEEP_ERROR_PROCESSED);
            Send(connection, SWEEP, session, reply);
            return;
        }
        role.energy -= energy;
        role.diamonds -= diamonds;
        List<Item> changed = new List<Item>();
        if (diamonds == 0)
        {
            changed.Add(AddGoods(role, ITEM_SWEEP_TICKET, (short)-times));
        }
        if (plotType == 1)
        {
            record.joinTimes += times;
        }
        int coins = ChapterCoins(plot);
        string drops = plot.GetAttribute("dropInfo");
        reply.WriteByte(1);
        reply.WriteInt(times);
        for (int i = 1; i <= times; i++)
        {
            role.coins += coins;
            foreach (string id in drops.Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                Item item = AddGoods(role, int.Parse(id), 1);
                if (!changed.Contains(item))
                {
                    changed.Add(item);
                }
            }
            reply.WriteInt(i);
            reply.WriteInt(coins);
            reply.WriteUTF(drops);
        }
        reply.WriteUTF(string.Empty);
        _store.Save();
        PushProperties(connection, PROPERTY_COINS, role.coins, PROPERTY_GOLD, role.diamonds, PROPERTY_ENERGY, role.energy);
        PushItems(connection, changed);
        Send(connection, SWEEP, session, reply);
        Program.Log("tcp", "sweep " + plotId + " x" + times + (diamonds == 0 ? " with tickets" : " for " + diamonds + " diamonds")
            + ": coins +" + coins * times + " = " + role.coins + ", energy " + role.energy + ", drops [" + drops + "] each");
    }

    // In: byte plotType, int plotId. Out (same session): byte 1, int plotId, int day joins, byte bought attempts;
    // or byte 0, int alert id. Pushes the role's diamonds first.
    private void BuyJoinTimes(Connection connection, short session, MessageReader request)
    {
        byte plotType = request.ReadByte();
        int plotId = request.ReadInt();
        Role role = RoleOf(connection);
        Plot record = role.plots.Find(p => p.plotId == plotId);
        List<XmlElement> prices = ClientRows("commonprice.xml");
        MessageWriter reply = new MessageWriter();
        int price = record == null ? 0 : ChapterInt(prices[Math.Min(record.boughtJoinTimes, prices.Count - 1)], "bossPlotPrice");
        int error = record == null || plotType != 1 ? SWEEP_ERROR_PROCESSED
            : record.boughtJoinTimes >= BuyVipCount(role.vipLevel, VIP_FUNCTION_BUY_JOIN_TIMES) ? SWEEP_ERROR_VIP
            : role.diamonds < price ? SWEEP_ERROR_DIAMONDS : 0;
        if (error != 0)
        {
            Program.Log("tcp", "buy join times " + plotId + " refused: " + error);
            reply.WriteByte(0);
            reply.WriteInt(error);
            Send(connection, BOUGHT_JOIN_TIMES, session, reply);
            return;
        }
        role.diamonds -= price;
        record.boughtJoinTimes++;
        record.joinTimes = 0;
        _store.Save();
        PushProperties(connection, PROPERTY_GOLD, role.diamonds);
        reply.WriteByte(1);
        reply.WriteInt(plotId);
        reply.WriteInt(record.joinTimes);
        reply.WriteByte(record.boughtJoinTimes);
        Send(connection, BOUGHT_JOIN_TIMES, session, reply);
        Program.Log("tcp", "buy join times " + plotId + ": " + record.boughtJoinTimes + " bought, diamonds -" + price + " = " + role.diamonds);
    }
}
