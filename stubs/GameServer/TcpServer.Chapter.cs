// Stand-in game server: the chapter (PVE) battle of a plot (PlotInfoUI / TeamUI -> PVEBattle, AGameBattle,
// GameChapterManager.HandleBattleResult). Plot rows are the client's plot.xml (energy, drops, hero exp, next plot),
// monster groups monster.xml, and the coins each killed monster hero gives hero.xml (coins).
// Entering spends the plot's join energy, a won battle its energy; a win gives the coins, the drops (one of each goods
// id of dropInfo) and the hero exp, records three stars and one more join, and opens the next plot when the current
// one is passed. The stand-in reads no battle log, so the hero exp is split among all of the role's heroes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

public partial class TcpServer
{
    public const short CHAPTER_BATTLE_START = 14;
    public const short CHAPTER_BATTLE_RESULT = 23;
    public const short CHAPTER_HERO_EXP = 32;

    // RolePropertyType of the client.

    // Codes: not enough energy (AGameBattle only logs it); MessageError.MESSAGE_ERROR_PROCESSED (a lost battle: the
    // client shows no alert).
    private const int CHAPTER_ERROR_ENERGY = 1001;
    private const int CHAPTER_ERROR_PROCESSED = 0;
    private const sbyte CHAPTER_STARS = 3;


    // In: int plotId, byte plotType. Out (same session): byte 1, int plotId, byte plotType, UTF drop goods ids
    // ("id,id,..."); or byte 0, int plotId, byte plotType, int alert id. Pushes the role's energy after the join cost.
    private void ChapterBattleStart(Connection connection, short session, MessageReader request)
    {
        int plotId = request.ReadInt();
        byte plotType = request.ReadByte();
        Role role = RoleOf(connection);
        XmlElement plot = ChapterRow("plot.xml", "plotId", plotId);
        MessageWriter reply = new MessageWriter();
        int join = plot == null ? 0 : ChapterInt(plot, "joinConsumePower");
        int energy = plot == null ? 0 : ChapterInt(plot, "consumePower");
        if (plot == null || role.energy < join + energy)
        {
            Program.Log("tcp", "chapter battle " + plotId + " refused: energy " + role.energy + " < " + (join + energy));
            reply.WriteByte(0);
            reply.WriteInt(plotId);
            reply.WriteByte(plotType);
            reply.WriteInt(CHAPTER_ERROR_ENERGY);
            Send(connection, CHAPTER_BATTLE_START, session, reply);
            return;
        }
        role.energy -= join;
        _store.Save();
        PushProperties(connection, PROPERTY_ENERGY, role.energy);
        string drops = plot.GetAttribute("dropInfo");
        Program.Log("tcp", "chapter battle " + plotId + " started: energy -" + join + " = " + role.energy + ", drops [" + drops + "]");
        reply.WriteByte(1);
        reply.WriteInt(plotId);
        reply.WriteByte(plotType);
        reply.WriteUTF(drops);
        Send(connection, CHAPTER_BATTLE_START, session, reply);
    }

    // In: int plotId, byte plotType, byte win (then the battle log, not read). Out (same session): int plotId,
    // byte plotType, byte 1, byte stars, short join times, int common chapter, int common plot, int elite chapter,
    // int elite plot; or int plotId, byte plotType, byte 0, int alert id. A win first pushes the role's coins and
    // energy, the drops' new counts and each hero's level and exp.
    private void ChapterBattleResult(Connection connection, short session, MessageReader request)
    {
        int plotId = request.ReadInt();
        byte plotType = request.ReadByte();
        byte win = request.ReadByte();
        Role role = RoleOf(connection);
        XmlElement plot = ChapterRow("plot.xml", "plotId", plotId);
        MessageWriter reply = new MessageWriter();
        reply.WriteInt(plotId);
        reply.WriteByte(plotType);
        if (win != 1 || plot == null)
        {
            Program.Log("tcp", "chapter battle " + plotId + " lost");
            reply.WriteByte(0);
            reply.WriteInt(CHAPTER_ERROR_PROCESSED);
            Send(connection, CHAPTER_BATTLE_RESULT, session, reply);
            return;
        }
        int coins = ChapterCoins(plot);
        role.energy -= ChapterInt(plot, "consumePower");
        role.coins += coins;
        PushProperties(connection, PROPERTY_COINS, role.coins, PROPERTY_ENERGY, role.energy);
        // The role's exp: the energy the plot cost (PVEBattle.teamExp).
        RoleGainExp(connection, role, ChapterInt(plot, "consumePower") + ChapterInt(plot, "joinConsumePower"));

        List<Item> dropped = new List<Item>();
        foreach (string id in plot.GetAttribute("dropInfo").Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            Item item = AddGoods(role, int.Parse(id), 1);
            if (!dropped.Contains(item))
            {
                dropped.Add(item);
            }
        }
        PushItems(connection, dropped);

        int heroExp = role.heroes.Count == 0 ? 0 : ChapterInt(plot, "heroExp") / role.heroes.Count;
        foreach (Hero hero in role.heroes)
        {
            hero.exp += heroExp;
            XmlElement level = ChapterRow("level.xml", "level", hero.level);
            while (level != null && hero.level < role.level && hero.exp >= ChapterInt(level, "heroMaxExp"))
            {
                hero.exp -= ChapterInt(level, "heroMaxExp");
                hero.level++;
                level = ChapterRow("level.xml", "level", hero.level);
            }
            MessageWriter exp = new MessageWriter();
            exp.WriteInt(hero.id);
            exp.WriteShort(hero.level);
            exp.WriteInt(hero.exp);
            Send(connection, CHAPTER_HERO_EXP, PUSH_SESSION, exp);
        }

        Plot record = role.plots.Find(p => p.plotId == plotId);
        if (record == null)
        {
            record = new Plot();
            record.chapterId = ChapterInt(plot, "storyId");
            record.plotId = plotId;
            record.plotType = (sbyte)plotType;
            role.plots.Add(record);
        }
        record.stars = Math.Max(record.stars, CHAPTER_STARS);
        record.joinTimes++;
        ActivityFought(connection, role, plotType);
        // Passing the role's current plot opens the next one of the same chapter.
        int next = ChapterInt(plot, "nextPlotId");
        if (next != 0)
        {
            int nextChapter = ChapterInt(ChapterRow("plot.xml", "plotId", next), "storyId");
            if (plotType == 0 && role.commonPlotId == plotId)
            {
                role.commonPlotId = next;
                role.commonChapterId = nextChapter;
            }
            else if (plotType == 1 && role.elitePlotId == plotId)
            {
                role.elitePlotId = next;
                role.eliteChapterId = nextChapter;
            }
        }
        QuestsRecount(connection, role);
        DailyQuestsCount(connection, role, COUNT_WIN_BATTLE, 1);
        _store.Save();
        Program.Log("tcp", "chapter battle " + plotId + " won: " + record.stars + " stars, join " + record.joinTimes
            + ", coins +" + coins + " = " + role.coins + ", energy " + role.energy + ", drops [" + plot.GetAttribute("dropInfo")
            + "], hero exp +" + heroExp + " each");
        reply.WriteByte(1);
        reply.WriteByte((byte)record.stars);
        reply.WriteShort((short)record.joinTimes);
        reply.WriteInt(role.commonChapterId);
        reply.WriteInt(role.commonPlotId);
        reply.WriteInt(role.eliteChapterId);
        reply.WriteInt(role.elitePlotId);
        Send(connection, CHAPTER_BATTLE_RESULT, session, reply);
    }

    // The coins of each monster hero of the plot's monster groups (all are killed in a won battle).
    private static int ChapterCoins(XmlElement plot)
    {
        int coins = 0;
        foreach (string monsterId in plot.GetAttribute("monsterListStr").Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            XmlElement monster = ChapterRow("monster.xml", "id", int.Parse(monsterId));
            foreach (string hero in monster.GetAttribute("heroListStr").Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                coins += ChapterInt(ChapterRow("hero.xml", "heroId", int.Parse(hero.Split(',')[0])), "coins");
            }
        }
        return coins;
    }

    private static XmlElement ChapterRow(string file, string key, int value)
    {
        return ClientRows(file).Find(row => row.GetAttribute(key) == value.ToString());
    }

    private static int ChapterInt(XmlElement row, string name)
    {
        return row == null || row.GetAttribute(name).Length == 0 ? 0 : int.Parse(row.GetAttribute(name));
    }
}
