// Stand-in game server: the chapter (PVE) battle of a plot (PlotInfoUI / TeamUI -> PVEBattle, AGameBattle,
// GameChapterManager.HandleBattleResult). Plot rows are the client's plot.xml (energy, drops, hero exp, next plot),
// monster groups monster.xml, and the coins each killed monster hero gives hero.xml (coins).
// Entering spends the plot's join energy, a won battle its energy; a win gives the coins, the drops (one of each goods
// id of dropInfo) and the hero exp, records the stars and one more join, and opens the next plot when the current
// one is passed. The team and the stars come from the battle log the client sends with the win: the hero exp is split
// among the role's heroes that fought, and the stars are three less one for each of them who fell (at least one).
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
    private const int CHAPTER_STARS = 3;

    // The battle log (BattleLogBuilder.WriteLogMessage): int entry count, then each entry as byte LogEntryType and the
    // fields its WriteToMessage writes, in these layouts by type (b byte, s short, i int or float, u UTF, n a byte
    // count and that many floats). LogEntryType: Damage 1, CastSkill 2, CombatComplete 3, BattleComplete 4,
    // PropertyChange 5, RandomDamage 6, Deadth 7 (int role, byte position of the hero killed, then of the killer),
    // Property 8, Skill 9 (int role, byte position, int skill id, ...), SkillEffect 10, Buff 11, BuffEffect 12,
    // Resurrection 13, EnergyUpdate 14.
    private const byte LOG_DEATH = 7;
    private const byte LOG_SKILL = 9;
    private const byte LOG_SKILL_EFFECT = 10;
    private const byte LOG_BUFF_EFFECT = 12;
    private static readonly string[] LogLayouts = { "", "ibi", "ibi", "", "", "ibbii", "ibibiiii", "ibib", "ibn", "ibisbiu", "ib", "iii", "ib", "ib", "ibi" };
    // A skill effect entry goes on by its SkillEffectType (ASkillEffectDataBase.SetSkillEffectLog of the data class
    // CreateEffectData makes for it), a buff effect entry by its BuffEffectType (ABuffEffectData.SetBuffEffectDataLog).
    private static readonly string[] LogSkillEffects = { "", "iibs", "", "i", "iibs", "iibb", "iisb", "iibi", "iib", "iib", "iib", "iibu", "iiu", "uibi", "iib", "iib", "iib" };
    private static readonly string[] LogBuffEffects = { "b", "iibb", "iibb", "", "iib", "iib", "i" };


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

    // In: int plotId, byte plotType, byte win, and with a win the battle log (above). Out (same session): int plotId,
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

        int fallen;
        List<Hero> team = ChapterTeam(role, request, out fallen);
        int heroExp = team.Count == 0 ? 0 : ChapterInt(plot, "heroExp") / team.Count;
        foreach (Hero hero in team)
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
        sbyte stars = (sbyte)Math.Max(1, CHAPTER_STARS - fallen);
        record.stars = Math.Max(record.stars, stars);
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
        Program.Log("tcp", "chapter battle " + plotId + " won: " + stars + " stars, join " + record.joinTimes
            + ", coins +" + coins + " = " + role.coins + ", energy " + role.energy + ", drops [" + plot.GetAttribute("dropInfo")
            + "], hero exp +" + heroExp + " each to " + string.Join(",", team.ConvertAll(h => h.id)));
        reply.WriteByte(1);
        reply.WriteByte((byte)stars);
        reply.WriteShort((short)record.joinTimes);
        reply.WriteInt(role.commonChapterId);
        reply.WriteInt(role.commonPlotId);
        reply.WriteInt(role.eliteChapterId);
        reply.WriteInt(role.elitePlotId);
        Send(connection, CHAPTER_BATTLE_RESULT, session, reply);
    }

    // The role's heroes named by the log's skill entries of the role's id (one a skill of each hero of the team), and
    // how many of them the log's death entries name.
    private static List<Hero> ChapterTeam(Role role, MessageReader log, out int fallen)
    {
        Dictionary<int, Hero> team = new Dictionary<int, Hero>();
        HashSet<int> dead = new HashSet<int>();
        int count = log.ReadInt();
        for (int i = 0; i < count; i++)
        {
            byte type = log.ReadByte();
            List<int> values = ReadLogFields(log, type < LogLayouts.Length ? LogLayouts[type] : "");
            if (type == LOG_SKILL_EFFECT || type == LOG_BUFF_EFFECT)
            {
                string[] layouts = type == LOG_SKILL_EFFECT ? LogSkillEffects : LogBuffEffects;
                ReadLogFields(log, values[1] < layouts.Length ? layouts[values[1]] : "");
            }
            else if (type == LOG_SKILL && values[0] == role.roleId)
            {
                Hero hero = role.heroes.Find(h => h.skills.Exists(s => s.id == values[2]));
                if (hero != null)
                {
                    team[values[1]] = hero;
                }
            }
            else if (type == LOG_DEATH && values[0] == role.roleId)
            {
                dead.Add(values[1]);
            }
        }
        dead.IntersectWith(team.Keys);
        fallen = dead.Count;
        return new List<Hero>(team.Values);
    }

    // The numbers of one log layout (floats as their bits); strings and float lists are read over.
    private static List<int> ReadLogFields(MessageReader log, string layout)
    {
        List<int> values = new List<int>();
        foreach (char field in layout)
        {
            switch (field)
            {
                case 'b':
                    values.Add(log.ReadByte());
                    break;
                case 's':
                    values.Add(log.ReadShort());
                    break;
                case 'i':
                    values.Add(log.ReadInt());
                    break;
                case 'u':
                    log.ReadUTF();
                    break;
                case 'n':
                    for (int n = log.ReadByte(); n > 0; n--)
                    {
                        log.ReadInt();
                    }
                    break;
            }
        }
        return values;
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
