// Stand-in game server: daily sign-in (DailySigninModule), quests and daily quests (DailyGoalsModule, QuestList,
// DailyQuest) and mail (GameEmailModule, GameEmailManager). Rewards are rows of the client's data tables
// (dailysignin 34.xml, quest.xml, dailyQuest.xml: "type,id,count;..." of RewardID) and go to the role:
// coins (7) and diamonds (8) with a ROLE_PROPERTY push, goods (1-5) with an ITEM_LIST_UPDATE push.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

public partial class TcpServer
{
    public const short QUEST_LIST = 2;
    public const short DAILY_QUEST_LIST = 15;
    public const short DAILY_QUEST_DELIVER = 16;
    public const short DAILY_SIGNIN = 19;
    public const short QUEST_DELIVER = 21;
    public const short MAIL_READ = 35;
    public const short MAIL_RECEIVE_ATTACH = 37;
    public const short MAIL_LIST = 38;
    public const short QUEST_RECEIVE = 55;
    public const short DAILY_SIGNIN_REWARDS = 81;

    // Alert text ids (UI language form).
    public const int ERROR_SIGNED_IN = 1405;
    public const int ERROR_NO_MAIL = 1406;
    public const int ERROR_NOT_FINISHED = 3100;

    // A claimed mail stays in the list this long (the client's countdown), then goes.
    public const long MAIL_KEEP_MILLIS = 24L * 3600 * 1000;

    // At join game, before ROLE_DATA: a new day opens the sign-in again (and a new round after the last day) and
    // clears the day's buy counters, mails claimed longer ago than MAIL_KEEP_MILLIS go; then the sign-in rewards,
    // mail list and quest lists.
    private void DailyJoinGame(Connection connection, Role role)
    {
        string today = DateTime.UtcNow.ToString("yyyy-MM-dd");
        List<XmlElement> days = ClientRows("34.xml");
        if (role.signInDate != today && role.signInState != 0)
        {
            role.signInState = 0;
            if (role.signInTimes >= days.Count)
            {
                role.signInTimes = 0;
            }
        }
        if (role.buyDate != today)
        {
            role.payCoinTimes = role.payEnergyTimes = role.paySkillPointTimes = 0;
        }
        long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        role.mails.RemoveAll(m => m.state == 2 && now - m.claimTime > MAIL_KEEP_MILLIS);
        _store.Save();

        // DailySigninHelper.ProcessGetDailySigninInfo: byte count, count x (short day, byte multiple,
        // byte VIP level needed, byte goods type, int goods id, int goods count).
        MessageWriter w = new MessageWriter();
        w.WriteByte((byte)days.Count);
        foreach (XmlElement day in days)
        {
            string[] reward = day.GetAttribute("rewardInfo").Split(';')[0].Split(',');
            w.WriteShort(short.Parse(day.GetAttribute("day")));
            w.WriteByte(byte.Parse(day.GetAttribute("multiple")));
            w.WriteByte(byte.Parse(day.GetAttribute("needVipLevel")));
            w.WriteByte(byte.Parse(reward[0]));
            w.WriteInt(int.Parse(reward[1]));
            w.WriteInt(int.Parse(reward[2]));
        }
        Send(connection, DAILY_SIGNIN_REWARDS, PUSH_SESSION, w);
        Send(connection, MAIL_LIST, PUSH_SESSION, DailyMailList(role));

        // QuestList.ProcessQuestListMessage: short count, count x (int quest id, short progress).
        w = new MessageWriter();
        w.WriteShort((short)role.quests.Count);
        foreach (Role.QuestProgress quest in role.quests)
        {
            w.WriteInt(quest.id);
            w.WriteShort((short)quest.cur);
        }
        Send(connection, QUEST_LIST, PUSH_SESSION, w);

        // DailyQuest.ProcessDailyQuestListMessage: short count, count x (int id, sbyte state, int progress).
        w = new MessageWriter();
        w.WriteShort((short)role.dailyQuests.Count);
        foreach (Role.QuestProgress quest in role.dailyQuests)
        {
            w.WriteInt(quest.id);
            w.WriteSbyte(quest.state);
            w.WriteInt(quest.cur);
        }
        Send(connection, DAILY_QUEST_LIST, PUSH_SESSION, w);
    }

    // GameEmailManager.ProcessMailListMessage: short count, count x (UTF id, byte state, byte important, UTF title,
    // UTF content, UTF sender, long send time, byte goods count, goods x (byte type, int id, int count)).
    private static MessageWriter DailyMailList(Role role)
    {
        MessageWriter w = new MessageWriter();
        w.WriteShort((short)role.mails.Count);
        foreach (Role.Mail mail in role.mails)
        {
            w.WriteUTF(mail.id);
            w.WriteByte(mail.state);
            w.WriteByte(mail.important);
            w.WriteUTF(mail.title);
            w.WriteUTF(mail.content);
            w.WriteUTF(mail.sender);
            w.WriteLong(mail.sendTime);
            w.WriteByte((byte)mail.goods.Count);
            foreach (Role.MailGoods goods in mail.goods)
            {
                w.WriteByte(goods.type);
                w.WriteInt(goods.id);
                w.WriteInt(goods.count);
            }
        }
        return w;
    }

    // DAILY_SIGNIN (empty body): signs in today for day signInTimes + 1 of 34.xml; its reward times "multiple" when
    // the role's VIP level reaches needVipLevel (state 2, else 1). Out (DAILY_SIGNIN, DailySigninModule):
    // byte 1, byte sign-in times, byte state; or byte 0, int alert id.
    private void DailySignin(Connection connection, short session)
    {
        Role role = RoleOf(connection);
        List<XmlElement> days = ClientRows("34.xml");
        MessageWriter reply = new MessageWriter();
        if (role.signInState != 0 || role.signInTimes >= days.Count)
        {
            Program.Log("tcp", "sign-in refused: state " + role.signInState + ", day " + role.signInTimes);
            reply.WriteByte(0);
            reply.WriteInt(ERROR_SIGNED_IN);
            Send(connection, DAILY_SIGNIN, session, reply);
            return;
        }
        XmlElement day = days[role.signInTimes];
        int multiple = int.Parse(day.GetAttribute("multiple"));
        bool doubled = multiple > 1 && role.vipLevel >= int.Parse(day.GetAttribute("needVipLevel"));
        role.signInTimes++;
        role.signInState = (byte)(doubled ? 2 : 1);
        role.signInDate = DateTime.UtcNow.ToString("yyyy-MM-dd");
        string got = DailyGrant(connection, role, day.GetAttribute("rewardInfo"), doubled ? multiple : 1);
        _store.Save();
        reply.WriteByte(1);
        reply.WriteByte(role.signInTimes);
        reply.WriteByte(role.signInState);
        Send(connection, DAILY_SIGNIN, session, reply);
        Program.Log("tcp", "sign-in day " + role.signInTimes + " state " + role.signInState + ": " + got + ", coins " + role.coins);
    }

    // In: UTF mail id. Out (MAIL_READ): byte 1, UTF id; or byte 0, int alert id.
    private void DailyMailRead(Connection connection, short session, MessageReader request)
    {
        string id = request.ReadUTF();
        Role.Mail mail = RoleOf(connection).mails.Find(m => m.id == id);
        MessageWriter reply = new MessageWriter();
        if (mail == null)
        {
            reply.WriteByte(0);
            reply.WriteInt(ERROR_NO_MAIL);
            Send(connection, MAIL_READ, session, reply);
            return;
        }
        if (mail.state == 0)
        {
            mail.state = 1;
            _store.Save();
        }
        reply.WriteByte(1);
        reply.WriteUTF(id);
        Send(connection, MAIL_READ, session, reply);
        Program.Log("tcp", "mail " + id + " read");
    }

    // In: UTF mail id. Adds the mail's goods to the role. Out (MAIL_RECEIVE_ATTACH): byte 1, UTF id, long milliseconds
    // the claimed mail stays; or byte 0, int alert id (no such mail, no goods, already claimed).
    private void DailyMailClaim(Connection connection, short session, MessageReader request)
    {
        string id = request.ReadUTF();
        Role role = RoleOf(connection);
        Role.Mail mail = role.mails.Find(m => m.id == id);
        MessageWriter reply = new MessageWriter();
        if (mail == null || mail.goods.Count == 0 || mail.state == 2)
        {
            Program.Log("tcp", "mail " + id + " claim refused");
            reply.WriteByte(0);
            reply.WriteInt(ERROR_NO_MAIL);
            Send(connection, MAIL_RECEIVE_ATTACH, session, reply);
            return;
        }
        string rewards = string.Join(";", mail.goods.ConvertAll(g => g.type + "," + g.id + "," + g.count));
        string got = DailyGrant(connection, role, rewards, 1);
        mail.state = 2;
        mail.claimTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        _store.Save();
        reply.WriteByte(1);
        reply.WriteUTF(id);
        reply.WriteLong(MAIL_KEEP_MILLIS);
        Send(connection, MAIL_RECEIVE_ATTACH, session, reply);
        Program.Log("tcp", "mail " + id + " claimed: " + got + ", coins " + role.coins);
    }

    // In: int daily quest id (dailyQuest.xml). A finished one (state 2) gives its rewardInfo and goes.
    // Out (DAILY_QUEST_DELIVER): sbyte 1, int id; or sbyte 0.
    private void DailyQuestDeliver(Connection connection, short session, MessageReader request)
    {
        int id = request.ReadInt();
        Role role = RoleOf(connection);
        Role.QuestProgress quest = role.dailyQuests.Find(q => q.id == id);
        MessageWriter reply = new MessageWriter();
        XmlElement row = quest == null ? null : ClientRows("dailyQuest.xml").Find(r => r.GetAttribute("id") == id.ToString());
        if (row == null || quest.state != 2)
        {
            Program.Log("tcp", "daily quest " + id + " deliver refused");
            reply.WriteSbyte(0);
            Send(connection, DAILY_QUEST_DELIVER, session, reply);
            return;
        }
        string got = DailyGrant(connection, role, row.GetAttribute("rewardInfo"), 1);
        role.dailyQuests.Remove(quest);
        _store.Save();
        reply.WriteSbyte(1);
        reply.WriteInt(id);
        Send(connection, DAILY_QUEST_DELIVER, session, reply);
        Program.Log("tcp", "daily quest " + id + " delivered: " + got + ", coins " + role.coins);
    }

    // In: int quest group id (quest.xml groupId). The group's open quest, when its progress reaches the count of its
    // conditionInfo ("TYPE,param,count"), gives its rewardId and makes way for nextQuestId (pushed as QUEST_RECEIVE:
    // int id, short progress). Out (QUEST_DELIVER): sbyte 1, int quest id (QuestList finds and removes the goal by
    // that id); or sbyte 0, int alert id.
    private void DailyQuestDeliverGroup(Connection connection, short session, MessageReader request)
    {
        int groupId = request.ReadInt();
        Role role = RoleOf(connection);
        List<XmlElement> rows = ClientRows("quest.xml");
        Role.QuestProgress quest = role.quests.Find(q => rows.Exists(r => r.GetAttribute("id") == q.id.ToString()
            && r.GetAttribute("groupId") == groupId.ToString()));
        XmlElement row = quest == null ? null : rows.Find(r => r.GetAttribute("id") == quest.id.ToString());
        MessageWriter reply = new MessageWriter();
        if (row == null || quest.cur < int.Parse(row.GetAttribute("conditionInfo").Split(',')[2]))
        {
            Program.Log("tcp", "quest group " + groupId + " deliver refused");
            reply.WriteSbyte(0);
            reply.WriteInt(ERROR_NOT_FINISHED);
            Send(connection, QUEST_DELIVER, session, reply);
            return;
        }
        string got = DailyGrant(connection, role, row.GetAttribute("rewardId"), 1);
        role.quests.Remove(quest);
        int next = int.Parse(row.GetAttribute("nextQuestId"));
        if (next != 0)
        {
            role.quests.Add(Role.NewQuest(next, 0, 0));
            MessageWriter added = new MessageWriter();
            added.WriteInt(next);
            added.WriteShort(0);
            Send(connection, QUEST_RECEIVE, PUSH_SESSION, added);
        }
        _store.Save();
        reply.WriteSbyte(1);
        reply.WriteInt(quest.id);
        Send(connection, QUEST_DELIVER, session, reply);
        Program.Log("tcp", "quest " + quest.id + " delivered: " + got + ", coins " + role.coins + (next != 0 ? ", next quest " + next : ""));
    }

    // Adds rewards "type,id,count;..." (each count times factor) to the role and pushes what changed:
    // ROLE_PROPERTY (byte count, count x (byte type, int value)) for coins and diamonds, ITEM_LIST_UPDATE
    // (LODItemManager.ProcessItemUpdateMessage: byte count, count x (int id, short total)) for goods.
    // Returns the rewards as text for the log.
    private string DailyGrant(Connection connection, Role role, string rewards, int factor)
    {
        List<byte> properties = new List<byte>();
        List<Item> items = new List<Item>();
        List<string> got = new List<string>();
        foreach (string entry in rewards.Split(';'))
        {
            string[] parts = entry.Split(',');
            int type = int.Parse(parts[0]);
            int id = int.Parse(parts[1]);
            int count = int.Parse(parts[2]) * factor;
            switch (type)
            {
                case 7:
                    role.coins += count;
                    properties.Add(PROPERTY_COINS);
                    got.Add(count + " coins");
                    break;
                case 8:
                    role.diamonds += count;
                    properties.Add(PROPERTY_GOLD);
                    got.Add(count + " diamonds");
                    break;
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                    Item item = AddGoods(role, id, (short)count);
                    if (!items.Contains(item))
                    {
                        items.Add(item);
                    }
                    got.Add(count + " x goods " + id);
                    break;
                default:
                    throw new InvalidDataException("reward type " + type + " not kept by the stand-in");
            }
        }
        if (properties.Count > 0)
        {
            List<int> typeValues = new List<int>();
            foreach (byte property in properties)
            {
                typeValues.Add(property);
                typeValues.Add(property == PROPERTY_COINS ? role.coins : role.diamonds);
            }
            PushProperties(connection, typeValues.ToArray());
        }
        if (items.Count > 0)
        {
            PushItems(connection, items);
        }
        return string.Join(", ", got);
    }
}
