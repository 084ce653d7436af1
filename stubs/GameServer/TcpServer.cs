// Stand-in game server: the acknowledged TCP game protocol (MonoAckTcpNetwork / MonoAckTcpMessage).
// Client frame: [0x24 0x25][u16 length = body + 8][u16 command][u16 session][body].
// Server frame: [0x24 0x25][u32 length = body + 10][u16 command][u16 session][body].
// The client keeps one request outstanding until a message with its session arrives; pushes carry session -1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;

public partial class TcpServer
{
    // Message numbers: MessageCommands.cs / MessageId.cs of the client. ECHO is the stand-in's empty reply that only
    // releases a request's session: no client listener handles 0 (answering 78 with 78 would make the client send it again).
    public const short ECHO = 0;
    public const short USER_LOGIN = 1;
    public const short ROLE_DATA = 3;
    public const short HERO_PROPERTY = 5;
    public const short ITEM_LIST = 6;
    public const short PLOT_LIST = 13;
    public const short ITEM_LIST_UPDATE = 18;
    public const short ROLE_PROPERTY = 22;
    public const short EXTRA_FUNCTION = 26;
    public const short EXTRA_FUNCTION_UPDATE = 27;
    public const short VIP_DEGREE = 43;
    public const short TIMING = 59;
    public const short ADD_HERO = 60;
    public const short JOIN_GAME = 71;
    public const short CLIENT_EXCEPTION = 80;
    public const short JOIN_GAME_BACK = 82;

    public const short PUSH_SESSION = -1;

    // RolePropertyType of the client.
    public const byte PROPERTY_LEVEL = 0;
    public const byte PROPERTY_CUR_EXP = 1;
    public const byte PROPERTY_COINS = 2;
    public const byte PROPERTY_GOLD = 3;
    public const byte PROPERTY_ENERGY = 4;

    // Alert text ids (UI language form, ClientData/25.xml) sent with a refused login or join.
    public const int ERROR_NO_ACCOUNT = 1403;
    public const int ERROR_NOT_LOGGED_IN = 1404;

    private static readonly string ClientData = FindClientData();

    private readonly TcpListener _listener;
    private readonly RoleStore _store;
    private readonly ServerInfo _server;
    // Logged-in connections by uid.
    private readonly Dictionary<string, Connection> _online = new Dictionary<string, Connection>();

    private class Connection
    {
        public TcpClient client;
        public NetworkStream stream;
        public string uid;
    }

    public TcpServer(int port, RoleStore store, ServerInfo server)
    {
        _listener = new TcpListener(IPAddress.Loopback, port);
        _store = store;
        _server = server;
    }

    public void Start()
    {
        _listener.Start();
        Thread thread = new Thread(Accept);
        thread.IsBackground = true;
        thread.Start();
    }

    private void Accept()
    {
        while (true)
        {
            Connection connection = new Connection();
            connection.client = _listener.AcceptTcpClient();
            connection.stream = connection.client.GetStream();
            Thread thread = new Thread(Serve);
            thread.IsBackground = true;
            thread.Start(connection);
        }
    }

    private void Serve(object state)
    {
        Connection connection = (Connection)state;
        string peer = connection.client.Client.RemoteEndPoint.ToString();
        Program.Log("tcp", peer + " connected");
        try
        {
            byte[] head = new byte[8];
            while (true)
            {
                connection.stream.ReadExactly(head, 0, head.Length);
                if (head[0] != 0x24 || head[1] != 0x25)
                {
                    Program.Log("tcp", peer + " bad frame tag " + head[0].ToString("x2") + head[1].ToString("x2") + ", closing");
                    break;
                }
                int length = head[2] << 8 | head[3];
                short command = (short)(head[4] << 8 | head[5]);
                short session = (short)(head[6] << 8 | head[7]);
                byte[] body = new byte[length - 8];
                connection.stream.ReadExactly(body, 0, body.Length);
                lock (_store)
                {
                    Handle(connection, command, session, new MessageReader(body, 0));
                }
            }
        }
        catch (Exception e)
        {
            // IOException (also end of stream) and ObjectDisposedException: the client or a newer login closed it.
            if (!(e is IOException || e is ObjectDisposedException))
            {
                Program.Log("tcp", peer + " " + e.GetType().Name + ": " + e.Message);
            }
        }
        lock (_store)
        {
            if (connection.uid != null && _online[connection.uid] == connection)
            {
                _online.Remove(connection.uid);
            }
        }
        connection.client.Close();
        Program.Log("tcp", peer + " disconnected" + (connection.uid == null ? "" : " [" + connection.uid + "]"));
    }

    private void Handle(Connection connection, short command, short session, MessageReader request)
    {
        switch (command)
        {
            case USER_LOGIN:
                Login(connection, session, request);
                break;
            case JOIN_GAME:
                JoinGame(connection, session);
                break;
            case DRAW:
                DrawChest(connection, session, request);
                break;
            case ARENA_DATA:
                ArenaData(connection, session);
                break;
            case ARENA_PLAYERS:
                ArenaPlayers(connection, session);
                break;
            case ARENA_TEAM:
                ArenaTeam(connection, session, request);
                break;
            case ARENA_BUY_CHALLENGES:
                ArenaBuyChallenges(connection, session, request);
                break;
            case ARENA_RESET_TIME:
                ArenaResetTime(connection, session);
                break;
            case ARENA_RANK_LIST:
                ArenaRankList(connection, session);
                break;
            case ARENA_HISTORY:
                ArenaHistory(connection, session);
                break;
            case ARENA_CHALLENGE:
                ArenaChallenge(connection, session, request);
                break;
            case ARENA_RESULT:
                ArenaResult(connection, session, request);
                break;
            case ROLE_BUY_COIN:
                BuyCoin(connection, session, request);
                break;
            case ROLE_BUY:
                RoleBuy(connection, session, request);
                break;
            case ITEM_SELL:
                SellItems(connection, session, request);
                break;
            case ITEM_USE:
                UseMedicine(connection, session, request);
                break;
            case DAILY_SIGNIN:
                DailySignin(connection, session);
                break;
            case MAIL_READ:
                DailyMailRead(connection, session, request);
                break;
            case MAIL_RECEIVE_ATTACH:
                DailyMailClaim(connection, session, request);
                break;
            case DAILY_QUEST_DELIVER:
                DailyQuestDeliver(connection, session, request);
                break;
            case QUEST_DELIVER:
                DailyQuestDeliverGroup(connection, session, request);
                break;
            case HERO_UPGRADE_SKILL:
                UpgradeHeroSkill(connection, session, request);
                break;
            case HERO_OUTFIT_EQUIP:
                EquipHeroOutfit(connection, session, request);
                break;
            case HERO_ASSEMBLE_OR_UPSTAR:
                SummonOrUpStarHero(connection, session, request);
                break;
            case HERO_UPDATE_QULITY:
                UpgradeHeroQuality(connection, session, request);
                break;
            case ITEM_ASSEMBLE:
                AssembleItem(connection, session, request);
                break;
            case HERO_OUTFIT_ENCHANT:
                EnchantOutfit(connection, session, request);
                break;
            case HERO_OUTFIT_ENCHANT_ALL:
                EnchantOutfitFull(connection, session, request);
                break;
            case CHAPTER_BATTLE_START:
                ChapterBattleStart(connection, session, request);
                break;
            case CHAPTER_BATTLE_RESULT:
                ChapterBattleResult(connection, session, request);
                break;
            case SHOP_BOUGHT:
                ShopBuy(connection, session, request);
                break;
            case SHOP_REFRESH:
                ShopRefresh(connection, session, request);
                break;
            case CHANGE_ROLENAME:
                ChangeRoleName(connection, session, request);
                break;
            case ICON_CHANGE:
                ChangeRoleIcon(connection, session, request);
                break;
            case EXPEDITION:
                ExpeditionOpen(connection, session);
                break;
            case EXPEDITION_PLOT_INFO:
                ExpeditionPlotInfo(connection, session, request);
                break;
            case EXPEDITION_RESET:
                ExpeditionReset(connection, session);
                break;
            case EXPEDITION_REWARD:
                ExpeditionReward(connection, session, request);
                break;
            case EXPEDITION_BATTLE_START:
                ExpeditionBattleStart(connection, session, request);
                break;
            case EXPEDITION_BATTLE_RESULT:
                ExpeditionBattleResult(connection, session, request);
                break;
            case SWEEP:
                Sweep(connection, session, request);
                break;
            case BOUGHT_JOIN_TIMES:
                BuyJoinTimes(connection, session, request);
                break;
            case ACTIVITY_RECEIVE_REWARD:
                ActivityClaim(connection, session, request);
                break;
            case SHOP_UNLOCK:
                ShopUnlock(connection, session, request);
                break;
            case GAME_PLAYER_PROCESS:
                PlayerProcess(connection, request);
                break;
            case CLIENT_EXCEPTION:
                Program.Log("tcp", "client exception [" + connection.uid + "]: " + request.ReadUTF());
                Send(connection, ECHO, session, new MessageWriter());
                break;
            default:
                Program.Log("tcp", "message " + command + " (" + request.Length + " bytes) not served, session " + session + " echoed");
                Send(connection, ECHO, session, new MessageWriter());
                break;
        }
    }

    // In: int serverId, UTF uid, int loginKey, UTF token, byte sdkType.
    // Out (USER_LOGIN, same session): sbyte 1, byte cmd, UTF server version, sbyte serverType; or sbyte 0, int alert id.
    // cmd 1 when the uid was still logged in on another connection (that one is closed), else 0.
    private void Login(Connection connection, short session, MessageReader request)
    {
        int serverId = request.ReadInt();
        string uid = request.ReadUTF();
        int loginKey = request.ReadInt();
        string token = request.ReadUTF();
        byte sdkType = request.ReadByte();
        MessageWriter reply = new MessageWriter();
        if (serverId != _server.id || _store.FindAccount(uid) == null)
        {
            Program.Log("tcp", "login refused [" + uid + "] server " + serverId);
            reply.WriteSbyte(0);
            reply.WriteInt(ERROR_NO_ACCOUNT);
            Send(connection, USER_LOGIN, session, reply);
            return;
        }
        byte cmd = 0;
        if (_online.ContainsKey(uid) && _online[uid] != connection)
        {
            cmd = 1;
            _online[uid].uid = null;
            _online[uid].client.Close();
        }
        connection.uid = uid;
        _online[uid] = connection;
        Program.Log("tcp", "login [" + uid + "] key " + loginKey + " sdk " + sdkType + (cmd == 1 ? ", other connection closed" : ""));
        reply.WriteSbyte(1);
        reply.WriteByte(cmd);
        reply.WriteUTF(_server.version);
        reply.WriteSbyte(ServerInfo.ServerTypeTest);
        Send(connection, USER_LOGIN, session, reply);
    }

    // JOIN_GAME (empty body): the role pushes (session -1), then JOIN_GAME_BACK with the request's session:
    // byte 1; or byte 0, int alert id when the connection has not logged in.
    private void JoinGame(Connection connection, short session)
    {
        MessageWriter back = new MessageWriter();
        Account account = connection.uid == null ? null : _store.FindAccount(connection.uid);
        if (account == null)
        {
            Program.Log("tcp", "join game refused: not logged in");
            back.WriteByte(0);
            back.WriteInt(ERROR_NOT_LOGGED_IN);
            Send(connection, JOIN_GAME_BACK, session, back);
            return;
        }
        if (account.role == null)
        {
            account.role = _store.NewRole(account);
            _store.Save();
        }
        Role role = account.role;
        QuestsRecount(null, role);
        DailyJoinGame(connection, role);
        Send(connection, TIMING, PUSH_SESSION, Timing());
        Send(connection, ROLE_DATA, PUSH_SESSION, RoleData(role, account));
        Send(connection, VIP_DEGREE, PUSH_SESSION, VipDegree(role));
        Send(connection, EXTRA_FUNCTION, PUSH_SESSION, ExtraFunction(role));
        Send(connection, HERO_PROPERTY, PUSH_SESSION, HeroProperty(role));
        Send(connection, ICON_LIST, PUSH_SESSION, IconList(role));
        Send(connection, ITEM_LIST, PUSH_SESSION, ItemList(role));
        Send(connection, PLOT_LIST, PUSH_SESSION, PlotList(role));
        Send(connection, RECHARGE_LIST, PUSH_SESSION, RechargeList());
        Send(connection, DRAW_INIT, PUSH_SESSION, DrawInit(role));
        Send(connection, SHOP_UPDATE, PUSH_SESSION, ShopUpdate(role));
        Send(connection, ACTIVITY_LIST, PUSH_SESSION, ActivityList(role));
        back.WriteByte(1);
        Send(connection, JOIN_GAME_BACK, session, back);
        Program.Log("tcp", "join game [" + account.uid + "]: role \"" + role.name + "\" level " + role.level + ", "
            + role.heroes.Count + " heroes, " + role.items.Count + " items, " + role.plots.Count + " plots");
    }

    // The role the connection's account plays.
    private Role RoleOf(Connection connection)
    {
        return _store.FindAccount(connection.uid).role;
    }

    // long: server time in milliseconds since 1970 (SteinTime.SetServerTime).
    private static MessageWriter Timing()
    {
        MessageWriter w = new MessageWriter();
        w.WriteLong(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
        return w;
    }

    // As SteinPlayer.ReadFromMessage and GameChapterManager.ReadFromMessage read it.
    private static MessageWriter RoleData(Role role, Account account)
    {
        MessageWriter w = new MessageWriter();
        w.WriteInt(role.roleId);
        w.WriteUTF(account.name);
        w.WriteUTF(role.name);
        w.WriteInt(role.changeNameCount);
        w.WriteInt(role.iconId);
        w.WriteShort(role.level);
        w.WriteInt(role.exp);
        w.WriteInt(role.coins);
        w.WriteInt(role.diamonds);
        w.WriteInt(role.energy);
        w.WriteInt(role.skillPoints);
        w.WriteShort(role.vipLevel);
        w.WriteInt(role.vipExp);
        w.WriteInt(role.payEnergyTimes);
        w.WriteInt(role.paySkillPointTimes);
        // Time since the last energy / skill point recovery, in milliseconds: the stand-in runs no recovery timers.
        w.WriteLong(0);
        w.WriteLong(0);
        w.WriteInt(role.payCoinTimes);
        w.WriteInt(role.arenaMoney);
        w.WriteInt(role.expeditionMoney);
        w.WriteInt(role.commonChapterId);
        w.WriteInt(role.commonPlotId);
        w.WriteInt(role.eliteChapterId);
        w.WriteInt(role.elitePlotId);
        w.WriteByte(role.signInTimes);
        w.WriteByte(role.signInState);
        w.WriteInt(role.expeditionResetTimes);
        // Milliseconds already passed of the arena's 600 s countdown since the last challenge.
        w.WriteLong(ArenaElapsed(role));
        return w;
    }

    // GameLogic.ProcessVIPMessage: sbyte level, UTF "id,state,count;..." (the VIP function states: vipFunctionStr of the
    // level's vip.xml row).
    private static MessageWriter VipDegree(Role role)
    {
        XmlElement vip = ClientRows("vip.xml").Find(row => row.GetAttribute("vipLevel") == role.vipLevel.ToString());
        MessageWriter w = new MessageWriter();
        w.WriteSbyte((sbyte)role.vipLevel);
        w.WriteUTF(vip == null ? string.Empty : vip.GetAttribute("vipFunctionStr"));
        return w;
    }

    // GameLogic.ProcessExterFunctionMessage: int goblin shop unlock money, int black market unlock money,
    // short count, count x (int function id, sbyte state).
    private static MessageWriter ExtraFunction(Role role)
    {
        MessageWriter w = new MessageWriter();
        w.WriteInt(role.goblinShopUnlockMoney);
        w.WriteInt(role.blackMarketUnlockMoney);
        w.WriteShort((short)role.functions.Count);
        foreach (Function function in role.functions)
        {
            w.WriteInt(function.id);
            w.WriteSbyte(function.state);
        }
        return w;
    }

    // GameHeroManager.ReadFromMessage / GameHero.ReadBaseDataMessage: int count, then per hero int id, sbyte quality,
    // sbyte star, short level, int exp, int expedition hp, int expedition mp, bool death skill used,
    // sbyte equip count x (sbyte pos, short enchant point), sbyte skill count x (int skill id, short level).
    private static MessageWriter HeroProperty(Role role)
    {
        MessageWriter w = new MessageWriter();
        w.WriteInt(role.heroes.Count);
        foreach (Hero hero in role.heroes)
        {
            w.WriteInt(hero.id);
            w.WriteSbyte(hero.quality);
            w.WriteSbyte(hero.star);
            w.WriteShort(hero.level);
            w.WriteInt(hero.exp);
            w.WriteInt(hero.expeditionHp);
            w.WriteInt(hero.expeditionMp);
            w.WriteBool(hero.deathSkillUsed);
            w.WriteSbyte((sbyte)hero.equips.Count);
            foreach (Equip equip in hero.equips)
            {
                w.WriteSbyte(equip.pos);
                w.WriteShort(equip.enchantPoint);
            }
            w.WriteSbyte((sbyte)hero.skills.Count);
            foreach (Skill skill in hero.skills)
            {
                w.WriteInt(skill.id);
                w.WriteShort(skill.level);
            }
        }
        return w;
    }

    // LODItemManager.ProcessItemListMessage: short count, count x (int goods id, short number).
    private static MessageWriter ItemList(Role role)
    {
        MessageWriter w = new MessageWriter();
        w.WriteShort((short)role.items.Count);
        foreach (Item item in role.items)
        {
            w.WriteInt(item.id);
            w.WriteShort(item.count);
        }
        return w;
    }

    // GameChapterManager.ReadRolePlotList: int count, count x (int chapter id, int plot id, sbyte plot type,
    // sbyte stars, int join times, byte bought join times).
    private static MessageWriter PlotList(Role role)
    {
        MessageWriter w = new MessageWriter();
        w.WriteInt(role.plots.Count);
        foreach (Plot plot in role.plots)
        {
            w.WriteInt(plot.chapterId);
            w.WriteInt(plot.plotId);
            w.WriteSbyte(plot.plotType);
            w.WriteSbyte(plot.stars);
            w.WriteInt(plot.joinTimes);
            w.WriteByte(plot.boughtJoinTimes);
        }
        return w;
    }

    // ROLE_PROPERTY push, GameRolePlayer.ProcessRolePropertyUpdateMessage: byte count, count x (byte RolePropertyType, int value).
    private static void PushProperties(Connection connection, params int[] typeValues)
    {
        MessageWriter w = new MessageWriter();
        w.WriteByte((byte)(typeValues.Length / 2));
        for (int i = 0; i < typeValues.Length; i += 2)
        {
            w.WriteByte((byte)typeValues[i]);
            w.WriteInt(typeValues[i + 1]);
        }
        Send(connection, ROLE_PROPERTY, PUSH_SESSION, w);
    }

    // EXTRA_FUNCTION_UPDATE push, GameLogic.ProcessExtraFunctionUpdateMessage: int function id, sbyte state.
    private static void PushFunctionUpdate(Connection connection, int id, sbyte state)
    {
        MessageWriter w = new MessageWriter();
        w.WriteInt(id);
        w.WriteSbyte(state);
        Send(connection, EXTRA_FUNCTION_UPDATE, PUSH_SESSION, w);
    }

    // ITEM_LIST_UPDATE push, LODItemManager.ProcessItemUpdateMessage: byte count, count x (int goods id, short number held).
    private static void PushItems(Connection connection, List<Item> items)
    {
        MessageWriter w = new MessageWriter();
        w.WriteByte((byte)items.Count);
        foreach (Item item in items)
        {
            w.WriteInt(item.id);
            w.WriteShort(item.count);
        }
        Send(connection, ITEM_LIST_UPDATE, PUSH_SESSION, w);
    }

    // Adds goods to the role; returns the item with its new total (the number ITEM_LIST_UPDATE carries).
    private static Item AddGoods(Role role, int id, short count)
    {
        Item item = role.items.Find(i => i.id == id);
        if (item == null)
        {
            item = new Item();
            item.id = id;
            role.items.Add(item);
        }
        item.count += count;
        return item;
    }

    // Takes count of the role's goods id; a goods item none is left of leaves the bag.
    private static Item TakeGoods(Role role, int id, int count)
    {
        Item item = role.items.Find(i => i.id == id);
        item.count = (short)(item.count - count);
        if (item.count == 0)
        {
            role.items.Remove(item);
        }
        return item;
    }

    // The rows of a data table of the client.
    private static List<XmlElement> ClientRows(string file)
    {
        XmlDocument document = new XmlDocument();
        document.Load(Path.Combine(ClientData, file));
        List<XmlElement> rows = new List<XmlElement>();
        foreach (XmlNode node in document.DocumentElement.ChildNodes)
        {
            if (node is XmlElement)
            {
                rows.Add((XmlElement)node);
            }
        }
        return rows;
    }

    // The client's data tables: Assets/StreamingAssets/ClientData of the repository the server runs from.
    private static string FindClientData()
    {
        DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "Assets/StreamingAssets/ClientData")))
        {
            dir = dir.Parent;
        }
        return dir == null ? null : Path.Combine(dir.FullName, "Assets/StreamingAssets/ClientData");
    }

    private static void Send(Connection connection, short command, short session, MessageWriter body)
    {
        byte[] bytes = body.ToArray();
        MessageWriter frame = new MessageWriter();
        frame.WriteByte(0x24);
        frame.WriteByte(0x25);
        frame.WriteInt(bytes.Length + 10);
        frame.WriteShort(command);
        frame.WriteShort(session);
        byte[] head = frame.ToArray();
        try
        {
            connection.stream.Write(head, 0, head.Length);
            connection.stream.Write(bytes, 0, bytes.Length);
        }
        catch (Exception e) when (e is IOException || e is ObjectDisposedException)
        {
            Program.Log("tcp", "send " + command + " failed: " + e.Message);
        }
    }
}
