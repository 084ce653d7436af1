// Stand-in game server: quest and daily quest progress (QuestList, DailyQuest). A quest's progress is what its
// conditionInfo in quest.xml ("TYPE,param,count", ConditionType of the client) counts in the role: COMPLETE_PLOT once plot
// param is passed (has stars), SUMMON_HERO_NUM the heroes held, REACH_LEVEL the role's level. A daily quest counts the events its
// conditionType in dailyQuest.xml names (WIN_BATTLE a won battle, USE_MEDICINE an exp potion fed) up to its count,
// then is finished.
using System;
using System.Collections.Generic;
using System.Xml;

public partial class TcpServer
{
    public const short DAILY_QUEST_UPDATE = 17;
    public const short QUEST_UPDATE = 20;

    // What a daily quest counts (dailyQuest.xml conditionType).
    public const string COUNT_WIN_BATTLE = "WIN_BATTLE";
    public const string COUNT_USE_MEDICINE = "USE_MEDICINE";

    // Daily quest states (Role.QuestProgress.state) and DailyQuest.ProcessDailyQuestUpdateMessage's update type.
    private const sbyte DAILY_ACCEPTED = 1;
    private const sbyte DAILY_FINISHED = 2;
    private const sbyte DAILY_UPDATE_CHANGED = 1;

    // Counts the role's open quests anew; with a connection, pushes each changed one as QUEST_UPDATE
    // (QuestList.ProcessQuestUpdateMessage: int quest id, short progress). Called before the quest list goes out at join
    // game (no connection) and after what may change a count.
    private static void QuestsRecount(Connection connection, Role role)
    {
        List<XmlElement> rows = ClientRows("quest.xml");
        foreach (Role.QuestProgress quest in role.quests)
        {
            XmlElement row = rows.Find(r => r.GetAttribute("id") == quest.id.ToString());
            if (row == null)
            {
                continue;
            }
            string[] condition = row.GetAttribute("conditionInfo").Split(',');
            int param = int.Parse(condition[1]);
            int count = int.Parse(condition[condition.Length - 1]);
            int cur = quest.cur;
            switch (condition[0])
            {
                case "COMPLETE_PLOT":
                    Plot plot = role.plots.Find(p => p.plotId == param);
                    cur = plot == null || plot.stars == 0 ? 0 : 1;
                    break;
                case "SUMMON_HERO_NUM":
                    cur = role.heroes.Count;
                    break;
                case "REACH_LEVEL":
                    cur = role.level;
                    break;
            }
            cur = Math.Min(cur, count);
            if (cur != quest.cur)
            {
                quest.cur = cur;
                if (connection != null)
                {
                    MessageWriter w = new MessageWriter();
                    w.WriteInt(quest.id);
                    w.WriteShort((short)cur);
                    Send(connection, QUEST_UPDATE, PUSH_SESSION, w);
                    Program.Log("tcp", "quest " + quest.id + " progress " + cur + "/" + count);
                }
            }
        }
    }

    // Counts an event for each of today's open daily quests that count it and pushes each as DAILY_QUEST_UPDATE
    // (DailyQuest.ProcessDailyQuestUpdateMessage: sbyte update type, int id, short progress, sbyte state).
    private static void DailyQuestsCount(Connection connection, Role role, string kind, int times)
    {
        List<XmlElement> rows = ClientRows("dailyQuest.xml");
        foreach (Role.QuestProgress quest in role.dailyQuests)
        {
            XmlElement row = rows.Find(r => r.GetAttribute("id") == quest.id.ToString());
            if (row == null || row.GetAttribute("conditionType") != kind || quest.state != DAILY_ACCEPTED)
            {
                continue;
            }
            int count = ChapterInt(row, "count");
            quest.cur = Math.Min(quest.cur + times, count);
            quest.state = quest.cur >= count ? DAILY_FINISHED : DAILY_ACCEPTED;
            MessageWriter w = new MessageWriter();
            w.WriteSbyte(DAILY_UPDATE_CHANGED);
            w.WriteInt(quest.id);
            w.WriteShort((short)quest.cur);
            w.WriteSbyte(quest.state);
            Send(connection, DAILY_QUEST_UPDATE, PUSH_SESSION, w);
            Program.Log("tcp", "daily quest " + quest.id + " progress " + quest.cur + "/" + count + " state " + quest.state);
        }
    }
}
