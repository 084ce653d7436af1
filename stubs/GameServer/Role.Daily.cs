// Stand-in game server: the role's daily sign-in day, mails and quests (daily sign-in, daily goals, mail jobs).
using System;
using System.Collections.Generic;

public partial class Role
{
    // Day (yyyy-MM-dd, UTC) of the last sign-in; signInState goes back to 0 on another day.
    public string signInDate;
    public List<Mail> mails = new List<Mail>();
    // quest.xml ids open now (one a group), with their progress.
    public List<QuestProgress> quests = new List<QuestProgress>();
    // dailyQuest.xml ids of today, with their progress and state (server state: GoalsState + 1).
    public List<QuestProgress> dailyQuests = new List<QuestProgress>();

    public class Mail
    {
        public string id;
        // 0 unread, 1 read, 2 attachment claimed.
        public byte state;
        public byte important;
        public string title;
        public string content;
        public string sender;
        // Milliseconds since 1970.
        public long sendTime;
        public long claimTime;
        public List<MailGoods> goods = new List<MailGoods>();
    }

    public class MailGoods
    {
        // RewardID of the client.
        public byte type;
        public int id;
        public int count;
    }

    public class QuestProgress
    {
        public int id;
        public int cur;
        // Daily quests: 1 accepted, 2 finished (GoalsState + 1).
        public sbyte state;
    }

    public static Mail NewMail(string id, string title, string content, string sender, params MailGoods[] goods)
    {
        Mail mail = new Mail();
        mail.id = id;
        mail.important = 1;
        mail.title = title;
        mail.content = content;
        mail.sender = sender;
        mail.sendTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        mail.goods.AddRange(goods);
        return mail;
    }

    public static MailGoods NewMailGoods(byte type, int id, int count)
    {
        MailGoods goods = new MailGoods();
        goods.type = type;
        goods.id = id;
        goods.count = count;
        return goods;
    }

    public static QuestProgress NewQuest(int id, int cur, sbyte state)
    {
        QuestProgress quest = new QuestProgress();
        quest.id = id;
        quest.cur = cur;
        quest.state = state;
        return quest;
    }
}
