// Stand-in game server: the expedition (ExpeditionModule, ExpeditionDataManager, ExpeditionBattle). Its plots are the
// plots of chapter 20000 of the client's story.xml / plot.xml; plot i is defended by the heroes of the role's arena
// opponent (i - 1) mod count, weakest (fight power) first, with the properties GameHeroProperty.Init(level) gives them from hero.xml,
// heroquality.xml and herostar.xml. A plot's chest holds one of the first goods of its dropInfo (item.xml), the coins
// of its defending heroes (hero.xml coins) and blessValue expedition money. Health and energy carry over
// between plots, for the role's heroes (Hero.expeditionHp/Mp) and for each plot's defenders, until a reset.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

public partial class TcpServer
{
    public const short EXPEDITION = 64;
    public const short EXPEDITION_PLOT_INFO = 65;
    public const short EXPEDITION_RESET = 66;
    public const short EXPEDITION_REWARD = 67;
    public const short EXPEDITION_BATTLE_START = 68;
    public const short EXPEDITION_BATTLE_RESULT = 69;

    public const int EXPEDITION_CHAPTER = 20000;
    // RolePropertyType.DragonScaleCoin: the expedition money.
    public const byte PROPERTY_EXPEDITION_MONEY = 10;
    // Texts: no reset left; MessageError.MESSAGE_ERROR_PROCESSED (nothing shown) for a plot that is not open.
    private const int EXPEDITION_ERROR_NO_RESET = 35001;
    private const int EXPEDITION_ERROR_PROCESSED = 0;

    // EXPEDITION (empty body). Out (same session): bool 1, then ExpeditionPlotList; or bool 0, int alert id when the
    // role has no arena opponents to meet.
    private void ExpeditionOpen(Connection connection, short session)
    {
        Role role = RoleOf(connection);
        MessageWriter reply = new MessageWriter();
        if (role.arenaOpponents.Count == 0)
        {
            reply.WriteBool(false);
            reply.WriteInt(EXPEDITION_ERROR_PROCESSED);
            Send(connection, EXPEDITION, session, reply);
            return;
        }
        if (role.expeditionPlots.Count == 0)
        {
            ExpeditionNew(role);
            _store.Save();
        }
        reply.WriteBool(true);
        ExpeditionPlotList(reply, role);
        Send(connection, EXPEDITION, session, reply);
        Program.Log("tcp", "expedition: " + role.expeditionPlots.FindAll(p => p.pass).Count + " plots passed, "
            + role.expeditionResetTimes + " resets left");
    }

    // EXPEDITION_RESET (empty body). Out: as EXPEDITION, with new plots and one reset less (the client starts its heroes
    // at full health again); or bool 0, int alert id when no reset is left.
    private void ExpeditionReset(Connection connection, short session)
    {
        Role role = RoleOf(connection);
        MessageWriter reply = new MessageWriter();
        if (role.expeditionResetTimes <= 0 || role.arenaOpponents.Count == 0)
        {
            Program.Log("tcp", "expedition reset refused: " + role.expeditionResetTimes + " resets left");
            reply.WriteBool(false);
            reply.WriteInt(EXPEDITION_ERROR_NO_RESET);
            Send(connection, EXPEDITION_RESET, session, reply);
            return;
        }
        role.expeditionResetTimes--;
        ExpeditionNew(role);
        foreach (Hero hero in role.heroes)
        {
            hero.expeditionHp = -1;
            hero.expeditionMp = 0;
            hero.deathSkillUsed = false;
        }
        _store.Save();
        reply.WriteBool(true);
        ExpeditionPlotList(reply, role);
        Send(connection, EXPEDITION_RESET, session, reply);
        Program.Log("tcp", "expedition reset: " + role.expeditionResetTimes + " resets left");
    }

    // In: byte index. Out: bool 1, byte index, bool pass, byte reward state, int count, count x (int hero id,
    // short level, sbyte star, sbyte quality, int hp (-1 full), float max hp, int mp); or bool 0, int alert id.
    private void ExpeditionPlotInfo(Connection connection, short session, MessageReader request)
    {
        byte index = request.ReadByte();
        Role role = RoleOf(connection);
        ExpeditionPlot plot = role.expeditionPlots.Find(p => p.index == index);
        MessageWriter reply = new MessageWriter();
        ArenaOpponent opponent = plot == null ? null : role.arenaOpponents.Find(o => o.roleId == plot.opponentRoleId);
        if (opponent == null)
        {
            reply.WriteBool(false);
            reply.WriteInt(EXPEDITION_ERROR_PROCESSED);
            Send(connection, EXPEDITION_PLOT_INFO, session, reply);
            return;
        }
        string[] heroes = opponent.heroes.Split(';');
        reply.WriteBool(true);
        reply.WriteByte(plot.index);
        reply.WriteBool(plot.pass);
        reply.WriteByte(plot.rewardState);
        reply.WriteInt(heroes.Length);
        for (int i = 0; i < heroes.Length; i++)
        {
            int[] hero = Array.ConvertAll(heroes[i].Split(','), int.Parse);
            reply.WriteInt(hero[0]);
            reply.WriteShort((short)hero[3]);
            reply.WriteSbyte((sbyte)hero[2]);
            reply.WriteSbyte((sbyte)hero[1]);
            reply.WriteInt(plot.heroHp[i]);
            ExpeditionWriteFloat(reply, ExpeditionHeroProperties(hero[0], hero[1], hero[2], hero[3])[3]);
            reply.WriteInt(plot.heroMp[i]);
        }
        Send(connection, EXPEDITION_PLOT_INFO, session, reply);
    }

    // In: byte index. Out: bool 1, byte index; or bool 0, int alert id when the plot's chest is not there to take.
    // Pushes the role's coins and expedition money and the goods' new count first.
    private void ExpeditionReward(Connection connection, short session, MessageReader request)
    {
        byte index = request.ReadByte();
        Role role = RoleOf(connection);
        ExpeditionPlot plot = role.expeditionPlots.Find(p => p.index == index);
        MessageWriter reply = new MessageWriter();
        if (plot == null || !plot.pass || plot.rewardState != 0)
        {
            reply.WriteBool(false);
            reply.WriteInt(EXPEDITION_ERROR_PROCESSED);
            Send(connection, EXPEDITION_REWARD, session, reply);
            return;
        }
        XmlElement row = ExpeditionPlotRow(index);
        int goods = int.Parse(row.GetAttribute("dropInfo").Split(',')[0]);
        int coins = ExpeditionCoins(role, plot);
        int money = ChapterInt(row, "blessValue");
        plot.rewardState = 1;
        role.coins += coins;
        role.expeditionMoney += money;
        Item item = AddGoods(role, goods, 1);
        _store.Save();
        PushProperties(connection, PROPERTY_COINS, role.coins, PROPERTY_EXPEDITION_MONEY, role.expeditionMoney);
        PushItems(connection, new List<Item> { item });
        reply.WriteBool(true);
        reply.WriteByte(index);
        Send(connection, EXPEDITION_REWARD, session, reply);
        Program.Log("tcp", "expedition chest " + index + ": goods " + goods + " x1, coins +" + coins + " = " + role.coins
            + ", expedition money +" + money + " = " + role.expeditionMoney);
    }

    // In: byte index. Out: bool 1, byte index, int count, count x (int hero id, short level, byte star, byte quality,
    // int hp (-1 full, 0 dead), int mp, bool death skill used, UTF "skill id,level;...", 25 x float properties);
    // or bool 0, int alert id when the plot is not the open one.
    private void ExpeditionBattleStart(Connection connection, short session, MessageReader request)
    {
        byte index = request.ReadByte();
        Role role = RoleOf(connection);
        ExpeditionPlot plot = role.expeditionPlots.Find(p => p.index == index);
        ExpeditionPlot open = role.expeditionPlots.Find(p => !p.pass);
        ArenaOpponent opponent = plot == null ? null : role.arenaOpponents.Find(o => o.roleId == plot.opponentRoleId);
        MessageWriter reply = new MessageWriter();
        if (opponent == null || plot != open)
        {
            reply.WriteBool(false);
            reply.WriteInt(EXPEDITION_ERROR_PROCESSED);
            Send(connection, EXPEDITION_BATTLE_START, session, reply);
            return;
        }
        string[] heroes = opponent.heroes.Split(';');
        reply.WriteBool(true);
        reply.WriteByte(index);
        reply.WriteInt(heroes.Length);
        for (int i = 0; i < heroes.Length; i++)
        {
            int[] hero = Array.ConvertAll(heroes[i].Split(','), int.Parse);
            List<string> skills = new List<string>();
            foreach (string skill in ChapterRow("hero.xml", "heroId", hero[0]).GetAttribute("skillIdStr").Split(','))
            {
                skills.Add(skill + "," + hero[3]);
            }
            reply.WriteInt(hero[0]);
            reply.WriteShort((short)hero[3]);
            reply.WriteByte((byte)hero[2]);
            reply.WriteByte((byte)hero[1]);
            reply.WriteInt(plot.heroHp[i]);
            reply.WriteInt(plot.heroMp[i]);
            reply.WriteBool(false);
            reply.WriteUTF(string.Join(";", skills));
            foreach (float value in ExpeditionHeroProperties(hero[0], hero[1], hero[2], hero[3]))
            {
                ExpeditionWriteFloat(reply, value);
            }
        }
        Send(connection, EXPEDITION_BATTLE_START, session, reply);
        Program.Log("tcp", "expedition battle " + index + " started against " + opponent.name);
    }

    // In: int plot id, byte plot type, byte index, UTF attackers, UTF defenders (each "role id,hero id,old hp,old mp,
    // hp (-1 full),mp;..."), byte win (then the battle log, not read). Out: bool 1, byte index, bool won,
    // UTF the attackers "position,hero id,hp,mp;..."; or bool 0, int alert id.
    private void ExpeditionBattleResult(Connection connection, short session, MessageReader request)
    {
        request.ReadInt();
        request.ReadByte();
        byte index = request.ReadByte();
        string attackers = request.ReadUTF();
        string defenders = request.ReadUTF();
        bool won = request.ReadByte() == 1;
        Role role = RoleOf(connection);
        ExpeditionPlot plot = role.expeditionPlots.Find(p => p.index == index);
        MessageWriter reply = new MessageWriter();
        if (plot == null || plot.pass)
        {
            reply.WriteBool(false);
            reply.WriteInt(-2);
            Send(connection, EXPEDITION_BATTLE_RESULT, session, reply);
            return;
        }
        List<string> left = new List<string>();
        string[] units = attackers.Split(';', StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < units.Length; i++)
        {
            string[] unit = units[i].Split(',');
            Hero hero = role.heroes.Find(h => h.id == int.Parse(unit[1]));
            if (hero != null)
            {
                hero.expeditionHp = int.Parse(unit[4]);
                hero.expeditionMp = int.Parse(unit[5]);
                left.Add(i + "," + hero.id + "," + hero.expeditionHp + "," + hero.expeditionMp);
            }
        }
        units = defenders.Split(';', StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < units.Length && i < plot.heroHp.Count; i++)
        {
            string[] unit = units[i].Split(',');
            plot.heroHp[i] = won ? 0 : int.Parse(unit[4]);
            plot.heroMp[i] = int.Parse(unit[5]);
        }
        if (won)
        {
            plot.pass = true;
            plot.rewardState = 0;
        }
        _store.Save();
        reply.WriteBool(true);
        reply.WriteByte(index);
        reply.WriteBool(won);
        reply.WriteUTF(string.Join(";", left));
        Send(connection, EXPEDITION_BATTLE_RESULT, session, reply);
        Program.Log("tcp", "expedition battle " + index + (won ? " won" : " lost") + ", heroes left [" + string.Join(";", left) + "]");
    }

    // The role's expedition anew: every plot of the chapter unpassed, its defenders at full health.
    private static void ExpeditionNew(Role role)
    {
        role.expeditionPlots.Clear();
        XmlElement chapter = ChapterRow("story.xml", "storyId", EXPEDITION_CHAPTER);
        int count = chapter.GetAttribute("plotIdStr").Split(',').Length;
        List<ArenaOpponent> opponents = new List<ArenaOpponent>(role.arenaOpponents);
        opponents.Sort((a, b) => a.fightPower.CompareTo(b.fightPower));
        for (int i = 1; i <= count; i++)
        {
            ArenaOpponent opponent = opponents[(i - 1) % opponents.Count];
            ExpeditionPlot plot = new ExpeditionPlot();
            plot.index = (byte)i;
            plot.opponentRoleId = opponent.roleId;
            foreach (string hero in opponent.heroes.Split(';'))
            {
                plot.heroHp.Add(-1);
                plot.heroMp.Add(0);
            }
            role.expeditionPlots.Add(plot);
        }
    }

    // ExpeditionDataManager.InitExpedition: int resets left, int count, count x (byte index, int role id, UTF name,
    // int icon, short level, byte reward state, bool pass, UTF chest "reward id,goods id,count;coins;expedition money").
    private static void ExpeditionPlotList(MessageWriter w, Role role)
    {
        w.WriteInt(role.expeditionResetTimes);
        w.WriteInt(role.expeditionPlots.Count);
        foreach (ExpeditionPlot plot in role.expeditionPlots)
        {
            ArenaOpponent opponent = role.arenaOpponents.Find(o => o.roleId == plot.opponentRoleId);
            XmlElement row = ExpeditionPlotRow(plot.index);
            int goods = int.Parse(row.GetAttribute("dropInfo").Split(',')[0]);
            XmlElement item = ClientRows("item.xml").Find(r => r.GetAttribute("goodsId") == goods.ToString());
            // RewardID: goods type 0 consumable .. 4 fragment are 1 .. 5.
            int rewardId = int.Parse(item.GetAttribute("goodsType")) + 1;
            w.WriteByte(plot.index);
            w.WriteInt(opponent.roleId);
            w.WriteUTF(opponent.name);
            w.WriteInt(opponent.iconId);
            w.WriteShort(opponent.level);
            w.WriteByte(plot.rewardState);
            w.WriteBool(plot.pass);
            w.WriteUTF(rewardId + "," + goods + ",1;" + ExpeditionCoins(role, plot) + ";" + ChapterInt(row, "blessValue"));
        }
    }

    // The coins of the plot's defending heroes (hero.xml coins).
    private static int ExpeditionCoins(Role role, ExpeditionPlot plot)
    {
        int coins = 0;
        foreach (string hero in role.arenaOpponents.Find(o => o.roleId == plot.opponentRoleId).heroes.Split(';'))
        {
            coins += ChapterInt(ChapterRow("hero.xml", "heroId", int.Parse(hero.Split(',')[0])), "coins");
        }
        return coins;
    }

    // The plot.xml row of the expedition's plot at index (from 1).
    private static XmlElement ExpeditionPlotRow(int index)
    {
        string[] plotIds = ChapterRow("story.xml", "storyId", EXPEDITION_CHAPTER).GetAttribute("plotIdStr").Split(',');
        return ChapterRow("plot.xml", "plotId", int.Parse(plotIds[index - 1]));
    }

    // GameHeroProperty.Init(level): the 25 properties of a hero of hero.xml at a quality, star and level.
    private static float[] ExpeditionHeroProperties(int heroId, int quality, int star, int level)
    {
        XmlElement hero = ChapterRow("hero.xml", "heroId", heroId);
        XmlElement q = ClientRows("heroquality.xml").Find(r => r.GetAttribute("heroId") == heroId.ToString() && r.GetAttribute("quality") == quality.ToString());
        XmlElement s = ClientRows("herostar.xml").Find(r => r.GetAttribute("heroId") == heroId.ToString() && r.GetAttribute("star") == star.ToString());
        float[] p = new float[25];
        p[0] = ExpeditionFloat(q, "basicPower") + ExpeditionFloat(s, "growupPowerRate") * level;
        p[1] = ExpeditionFloat(q, "basicAgility") + ExpeditionFloat(s, "growupAglityRate") * level;
        p[2] = ExpeditionFloat(q, "basicBrains") + ExpeditionFloat(s, "growupBrainsRate") * level;
        string[] columns = { "basicHp", "basicPhiAtt", "basicMagAtt", "basicPhiDef", "basicMagDef", "basicHpRecover",
            "basicMpRecover", "basicEvade", "basicPhiCrit", "basicMagCrit", "basicXiXue", "basicPreventPhiDef",
            "basicPreventMagDef", "basicHeal", "basicMpDec" };
        for (int i = 0; i < columns.Length; i++)
        {
            p[3 + i] = ExpeditionFloat(q, columns[i]);
        }
        p[18] = ExpeditionFloat(hero, "speed");
        p[19] = ExpeditionFloat(hero, "attSpeedAddRate");
        p[20] = ExpeditionFloat(q, "basicDamageReduce");
        p[21] = ExpeditionFloat(q, "basicDamageAdd");
        p[22] = ExpeditionFloat(q, "basicDamageReduceRate");
        p[23] = ExpeditionFloat(q, "basicDamageAddRate");
        p[24] = ExpeditionFloat(q, "Hit");
        // UpdateRelatedProperty: the main attributes add to the stats they feed.
        int main = ChapterInt(hero, "propertyType");
        p[4] += p[main];
        p[3] += p[0] * 18f;
        p[6] += p[0] * 0.14285715f + p[1] * 0.071428575f;
        p[4] += p[1] * 0.4f;
        p[11] += p[1] * 0.4f;
        p[7] += p[2] * 0.1f;
        p[5] += p[2] * 2.4f;
        return p;
    }

    private static float ExpeditionFloat(XmlElement row, string name)
    {
        return row.GetAttribute(name).Length == 0 ? 0f : float.Parse(row.GetAttribute(name), CultureInfo.InvariantCulture);
    }

    // MessageIoBuffer.readFloat: the float's four bytes, big-endian.
    private static void ExpeditionWriteFloat(MessageWriter w, float value)
    {
        w.WriteInt(BitConverter.SingleToInt32Bits(value));
    }
}
