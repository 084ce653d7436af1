// Stand-in game server: the activities (ActivityGoals: the present list's goals, the time cave and the hero trial),
// one for each row of the client's activityClient.xml, keyed by its logic type. The caves (logic types 0, 1) are open
// when the role's function 1004 is usable, the trials (2-4) with function 1007; each may be won jointimes a day, with
// cdtime milliseconds between fights, at the plots of its difficultylist (plot.xml plotType = the row's plottype).
// The goals (5-7) are finished each day until their rewardlist ("type,id,count;...", RewardID) is taken.
using System;
using System.Collections.Generic;
using System.Xml;

public partial class TcpServer
{
    public const short ACTIVITY_LIST = 47;
    public const short ACTIVITY_RECEIVE_REWARD = 49;

    public const int FUNCTION_TIME_CAVE = 1004;
    public const int FUNCTION_HERO_TRIAL = 1007;
    // Client GoalsState.
    private const sbyte GOAL_LOCK = -1;
    private const sbyte GOAL_ACCEPT = 0;
    private const sbyte GOAL_FINISHED = 1;
    private const sbyte GOAL_SUBMIT = 2;

    // ACTIVITY_LIST push, ActivityGoals.ProcessActivityListMessage type 1: sbyte 1, short count, count x (int id,
    // sbyte logic type, then Goals.ReadInfo: sbyte state; a cave or trial: sbyte fights won today, int milliseconds
    // since the last fight; a goal: UTF name, UTF description, UTF description while closed, int icon, sbyte count,
    // count x (sbyte reward type, int id, int count)).
    private static MessageWriter ActivityList(Role role)
    {
        List<XmlElement> rows = ClientRows("activityClient.xml");
        MessageWriter w = new MessageWriter();
        w.WriteSbyte(1);
        w.WriteShort((short)rows.Count);
        foreach (XmlElement row in rows)
        {
            sbyte logicType = sbyte.Parse(row.GetAttribute("logictype"));
            ActivityState state = ActivityOf(role, logicType);
            w.WriteInt(logicType);
            w.WriteSbyte(logicType);
            if (logicType <= 4)
            {
                int function = logicType <= 1 ? FUNCTION_TIME_CAVE : FUNCTION_HERO_TRIAL;
                bool open = role.functions.Exists(f => f.id == function && f.state == 2);
                int cd = ChapterInt(row, "cdtime");
                long since = state.lastFight == 0 ? cd : DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - state.lastFight;
                w.WriteSbyte(open ? GOAL_ACCEPT : GOAL_LOCK);
                w.WriteSbyte(state.used);
                w.WriteInt((int)Math.Min(since, int.MaxValue));
            }
            else
            {
                string[] rewards = row.GetAttribute("rewardlist").Split(';', StringSplitOptions.RemoveEmptyEntries);
                w.WriteSbyte(state.claimed ? GOAL_SUBMIT : GOAL_FINISHED);
                w.WriteUTF(ActivityText(ChapterInt(row, "name")));
                w.WriteUTF(ActivityText(ChapterInt(row, "description")));
                w.WriteUTF(string.Empty);
                w.WriteInt(0);
                w.WriteSbyte((sbyte)rewards.Length);
                foreach (string reward in rewards)
                {
                    string[] parts = reward.Split(',');
                    w.WriteSbyte(sbyte.Parse(parts[0]));
                    w.WriteInt(int.Parse(parts[1]));
                    w.WriteInt(int.Parse(parts[2]));
                }
            }
        }
        return w;
    }

    // After a won battle at a plot of plotType: the cave or trial of that plot type counts a fight, pushed as
    // ACTIVITY_LIST type 2: sbyte 2, int id, sbyte logic type, sbyte fights won today.
    private void ActivityFought(Connection connection, Role role, int plotType)
    {
        XmlElement row = ClientRows("activityClient.xml").Find(r => ChapterInt(r, "logictype") <= 4 && ChapterInt(r, "plottype") == plotType);
        if (row == null)
        {
            return;
        }
        sbyte logicType = sbyte.Parse(row.GetAttribute("logictype"));
        ActivityState state = ActivityOf(role, logicType);
        state.used++;
        state.lastFight = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        _store.Save();
        MessageWriter w = new MessageWriter();
        w.WriteSbyte(2);
        w.WriteInt(logicType);
        w.WriteSbyte(logicType);
        w.WriteSbyte(state.used);
        Send(connection, ACTIVITY_LIST, PUSH_SESSION, w);
        Program.Log("tcp", "activity " + logicType + ": " + state.used + " of " + row.GetAttribute("jointimes") + " fights today");
    }

    // In: int id (the goal's logic type). A finished goal gives its rewardlist. Out (same session): sbyte 1, int id,
    // sbyte logic type; or sbyte 0, int alert id.
    private void ActivityClaim(Connection connection, short session, MessageReader request)
    {
        int id = request.ReadInt();
        Role role = RoleOf(connection);
        XmlElement row = ClientRows("activityClient.xml").Find(r => ChapterInt(r, "logictype") == id && id > 4);
        ActivityState state = row == null ? null : ActivityOf(role, (sbyte)id);
        MessageWriter reply = new MessageWriter();
        if (row == null || state.claimed)
        {
            Program.Log("tcp", "activity " + id + " claim refused");
            reply.WriteSbyte(0);
            reply.WriteInt(ERROR_NOT_FINISHED);
            Send(connection, ACTIVITY_RECEIVE_REWARD, session, reply);
            return;
        }
        string got = DailyGrant(connection, role, row.GetAttribute("rewardlist"), 1);
        state.claimed = true;
        _store.Save();
        reply.WriteSbyte(1);
        reply.WriteInt(id);
        reply.WriteSbyte((sbyte)id);
        Send(connection, ACTIVITY_RECEIVE_REWARD, session, reply);
        Program.Log("tcp", "activity " + id + " claimed: " + got + ", coins " + role.coins);
    }

    // The role's state of an activity, begun anew on another day.
    private static ActivityState ActivityOf(Role role, sbyte logicType)
    {
        string today = DateTime.UtcNow.ToString("yyyy-MM-dd");
        ActivityState state = role.activities.Find(a => a.logicType == logicType);
        if (state == null)
        {
            state = new ActivityState();
            state.logicType = logicType;
            role.activities.Add(state);
        }
        if (state.date != today)
        {
            state.date = today;
            state.used = 0;
            state.lastFight = 0;
            state.claimed = false;
        }
        return state;
    }

    // A text of the client's UI language form (25.xml).
    private static string ActivityText(int id)
    {
        XmlElement row = ClientRows("25.xml").Find(r => r.GetAttribute("id") == id.ToString());
        return row == null ? string.Empty : row.GetAttribute("name");
    }
}
