// Stand-in game server: the arena's requests (ArenaModule, TeamUI, PVPManager, PVPBattle): the opponents, the defence
// team, the ranking, the fight history, buying challenges and skipping the countdown, and the PVP fight.
// Fight power is computed as the client's SkillUtils.CalcFightPower counts skills: 4 per level of each skill of the
// hero's quality skill list (heroquality.xml skillListStr). A challenge uses one of the day's challenges and starts the
// 600 s countdown; a won fight against a better-ranked opponent swaps the two ranks. The stand-in reads no battle log.
using System;
using System.Collections.Generic;
using System.Xml;

public partial class TcpServer
{
    public const short ARENA_PLAYERS = 45;
    public const short ARENA_TEAM = 46;
    public const short ARENA_BUY_CHALLENGES = 50;
    public const short ARENA_RESET_TIME = 51;
    public const short ARENA_RANK_LIST = 52;
    public const short ARENA_HISTORY = 63;
    public const short ARENA_CHALLENGE = 74;
    public const short ARENA_RESULT = 75;

    // ArenaDataManager.MaxTimes: challenges a round.
    private const int ARENA_MAX_CHALLENGES = 5;
    // VIP functions (vip.xml): buying challenges, skipping the countdown.
    private const int ARENA_VIP_BUY = 504;
    private const int ARENA_VIP_RESET = 2;

    // Alert text ids (ManualLangCommon): not enough diamonds, no challenges left (also: none to buy at the role's VIP
    // level), still counting down, no team, challenges left (no need to buy), countdown already over.
    private const int ARENA_ERROR_DIAMONDS = 203;
    private const int ARENA_ERROR_NO_TIMES = 33007;
    private const int ARENA_ERROR_COUNTDOWN = 33009;
    private const int ARENA_ERROR_NO_TEAM = 33008;
    private const int ARENA_ERROR_TIMES_LEFT = 33006;
    private const int ARENA_ERROR_NO_COUNTDOWN = 33005;

    // ARENA_RESULT's first byte for a result the server does not certify.
    private const byte ARENA_NOT_CERTIFIED = 2;

    private static readonly Random ArenaRandom = new Random();

    // Milliseconds since the role's last challenge (ArenaDataManager: 600 s minus this is the countdown left).
    private static long ArenaElapsed(Role role)
    {
        return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - role.arenaLastChallenge;
    }

    // "id,quality,star,level;..." of the role's heroes with these ids.
    private static string ArenaHeroes(Role role, List<int> heroIds)
    {
        List<string> team = new List<string>();
        foreach (int heroId in heroIds)
        {
            Hero hero = role.heroes.Find(h => h.id == heroId);
            if (hero != null)
            {
                team.Add(hero.id + "," + hero.quality + "," + hero.star + "," + hero.level);
            }
        }
        return string.Join(";", team);
    }

    // The defence team's fight power.
    private static int ArenaFightPower(Role role)
    {
        int power = 0;
        foreach (int heroId in role.arenaTeam)
        {
            Hero hero = role.heroes.Find(h => h.id == heroId);
            if (hero == null)
            {
                continue;
            }
            XmlElement quality = ClientRows("heroquality.xml").Find(row => row.GetAttribute("heroId") == hero.id.ToString()
                && row.GetAttribute("quality") == hero.quality.ToString());
            string[] skillIds = quality == null ? new string[0] : quality.GetAttribute("skillListStr").Split(',');
            foreach (Skill skill in hero.skills)
            {
                if (Array.IndexOf(skillIds, skill.id.ToString()) >= 0)
                {
                    power += skill.level * 4;
                }
            }
        }
        return power;
    }

    // ArenaPlayerData.Init: int role id, UTF name, int icon, short level, int fight power, int rank, UTF heroes.
    private static void WriteArenaPlayer(MessageWriter w, ArenaOpponent player)
    {
        w.WriteInt(player.roleId);
        w.WriteUTF(player.name);
        w.WriteInt(player.iconId);
        w.WriteShort(player.level);
        w.WriteInt(player.fightPower);
        w.WriteInt(player.rank);
        w.WriteUTF(player.heroes);
    }

    // The role itself as an arena player.
    private static ArenaOpponent ArenaSelf(Role role)
    {
        ArenaOpponent self = new ArenaOpponent();
        self.roleId = role.roleId;
        self.name = role.name;
        self.iconId = role.iconId;
        self.level = role.level;
        self.fightPower = ArenaFightPower(role);
        self.rank = role.arenaRank;
        self.heroes = ArenaHeroes(role, role.arenaTeam);
        return self;
    }

    // ARENA_PLAYERS (empty body), ArenaDataManager.UpdatePlayerList: bool true, int count, count x ArenaPlayerData.
    private void ArenaPlayers(Connection connection, short session)
    {
        Role role = RoleOf(connection);
        MessageWriter w = new MessageWriter();
        w.WriteBool(true);
        w.WriteInt(role.arenaOpponents.Count);
        foreach (ArenaOpponent opponent in role.arenaOpponents)
        {
            WriteArenaPlayer(w, opponent);
        }
        Send(connection, ARENA_PLAYERS, session, w);
        Program.Log("tcp", "arena players: " + role.arenaOpponents.Count + " opponents");
    }

    // In: UTF hero ids "id,id,...". ArenaDataManager.UpdateHeroList: bool true, int fight power, UTF heroes
    // "id,quality,star,level;..."; or bool false, int alert id.
    private void ArenaTeam(Connection connection, short session, MessageReader request)
    {
        string heroIds = request.ReadUTF();
        Role role = RoleOf(connection);
        List<int> team = new List<int>();
        foreach (string id in heroIds.Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            if (role.heroes.Exists(h => h.id == int.Parse(id)) && !team.Contains(int.Parse(id)))
            {
                team.Add(int.Parse(id));
            }
        }
        MessageWriter w = new MessageWriter();
        if (team.Count == 0)
        {
            w.WriteBool(false);
            w.WriteInt(ARENA_ERROR_NO_TEAM);
            Send(connection, ARENA_TEAM, session, w);
            return;
        }
        role.arenaTeam = team;
        _store.Save();
        w.WriteBool(true);
        w.WriteInt(ArenaFightPower(role));
        w.WriteUTF(ArenaHeroes(role, team));
        Send(connection, ARENA_TEAM, session, w);
        Program.Log("tcp", "arena team: " + ArenaHeroes(role, team) + ", fight power " + ArenaFightPower(role));
    }

    // ARENA_RANK_LIST (empty body), ArenaDataManager.InitRankList: bool true, int count, count x ArenaPlayerData,
    // the role and its opponents by rank.
    private void ArenaRankList(Connection connection, short session)
    {
        Role role = RoleOf(connection);
        List<ArenaOpponent> players = new List<ArenaOpponent>(role.arenaOpponents);
        players.Add(ArenaSelf(role));
        players.Sort((a, b) => a.rank.CompareTo(b.rank));
        MessageWriter w = new MessageWriter();
        w.WriteBool(true);
        w.WriteInt(players.Count);
        foreach (ArenaOpponent player in players)
        {
            WriteArenaPlayer(w, player);
        }
        Send(connection, ARENA_RANK_LIST, session, w);
        Program.Log("tcp", "arena rank list: " + players.Count + " players");
    }

    // ARENA_HISTORY (empty body), ArenaDataManager.InitArenaFightHistory: bool true, int count, newest first count x
    // (int record id, bool challenger won, long fight time, long now, challenger, defender), each side
    // (ArenaFightHistoryData.Init) int role id, int rank before, int rank after, short level, int icon, UTF name,
    // UTF heroes.
    private void ArenaHistory(Connection connection, short session)
    {
        Role role = RoleOf(connection);
        List<ArenaRecord> records = role.arenaHistory.FindAll(r => r.done);
        MessageWriter w = new MessageWriter();
        w.WriteBool(true);
        w.WriteInt(records.Count);
        for (int i = records.Count - 1; i >= 0; i--)
        {
            ArenaRecord record = records[i];
            w.WriteInt(record.recordId);
            w.WriteBool(record.win);
            w.WriteLong(record.time);
            w.WriteLong(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
            foreach (ArenaSide side in new ArenaSide[] { record.challenger, record.defender })
            {
                w.WriteInt(side.roleId);
                w.WriteInt(side.rankBefore);
                w.WriteInt(side.rankAfter);
                w.WriteShort(side.level);
                w.WriteInt(side.iconId);
                w.WriteUTF(side.name);
                w.WriteUTF(side.heroes);
            }
        }
        Send(connection, ARENA_HISTORY, session, w);
        Program.Log("tcp", "arena history: " + records.Count + " fights");
    }

    // In: int challenges bought, int cost shown. For VIP function 504 (usable, fewer bought than its count), when no
    // challenge is left, for diamonds (commonprice.xml pvpBuyNumPrice of row "bought + 1"): a new round of challenges.
    // ArenaDataManager.BuyChallengeTimesResult: bool true, int bought, int used; or bool false, int alert id.
    private void ArenaBuyChallenges(Connection connection, short session, MessageReader request)
    {
        request.ReadInt();
        request.ReadInt();
        Role role = RoleOf(connection);
        int cost = BuyPrice("pvpBuyNumPrice", role.arenaBoughtChallenges + 1);
        int error = 0;
        if (VipState(role.vipLevel, ARENA_VIP_BUY) < 2 || role.arenaBoughtChallenges >= BuyVipCount(role.vipLevel, ARENA_VIP_BUY))
        {
            error = ARENA_ERROR_NO_TIMES;
        }
        else if (role.arenaChallengesUsed < ARENA_MAX_CHALLENGES)
        {
            error = ARENA_ERROR_TIMES_LEFT;
        }
        else if (role.diamonds < cost)
        {
            error = ARENA_ERROR_DIAMONDS;
        }
        MessageWriter w = new MessageWriter();
        if (error != 0)
        {
            Program.Log("tcp", "arena buy challenges refused: " + error);
            w.WriteBool(false);
            w.WriteInt(error);
            Send(connection, ARENA_BUY_CHALLENGES, session, w);
            return;
        }
        role.diamonds -= cost;
        role.arenaBoughtChallenges++;
        role.arenaChallengesUsed = 0;
        _store.Save();
        PushProperties(connection, PROPERTY_GOLD, role.diamonds);
        w.WriteBool(true);
        w.WriteInt(role.arenaBoughtChallenges);
        w.WriteInt(role.arenaChallengesUsed);
        Send(connection, ARENA_BUY_CHALLENGES, session, w);
        Program.Log("tcp", "arena buy challenges: -" + cost + " diamonds = " + role.diamonds + ", bought " + role.arenaBoughtChallenges);
    }

    // ARENA_RESET_TIME (empty body): for VIP function 2 and diamonds (ArenaUI.CalcResetTimeNeedDiamond: 10 for each
    // started two minutes left, at most 50) the countdown ends. ArenaDataManager.ResetTime: bool true, long milliseconds
    // since the last challenge; or bool false, int alert id.
    private void ArenaResetTime(Connection connection, short session)
    {
        Role role = RoleOf(connection);
        long left = Math.Max(0, ARENA_COOLDOWN_MS - ArenaElapsed(role));
        int cost = (int)Math.Min(50, Math.Max(1, (left + 119999) / 120000) * 10);
        int error = VipState(role.vipLevel, ARENA_VIP_RESET) < 2 ? ARENA_ERROR_COUNTDOWN
            : left == 0 ? ARENA_ERROR_NO_COUNTDOWN : role.diamonds < cost ? ARENA_ERROR_DIAMONDS : 0;
        MessageWriter w = new MessageWriter();
        if (error != 0)
        {
            Program.Log("tcp", "arena reset time refused: " + error);
            w.WriteBool(false);
            w.WriteInt(error);
            Send(connection, ARENA_RESET_TIME, session, w);
            return;
        }
        role.diamonds -= cost;
        role.arenaLastChallenge = 0;
        _store.Save();
        PushProperties(connection, PROPERTY_GOLD, role.diamonds);
        w.WriteBool(true);
        w.WriteLong(ArenaElapsed(role));
        Send(connection, ARENA_RESET_TIME, session, w);
        Program.Log("tcp", "arena reset time: -" + cost + " diamonds = " + role.diamonds);
    }

    // In: UTF "roleId,heroId;..." (the challenging heroes), int opponent role id. Out (ARENA_CHALLENGE): byte 1,
    // int record id, the challenger's and the defender's team (PVPManager.InitTeam: int count, count x (int hero id,
    // byte scene place, int seed, byte star, byte quality, short level, sbyte skills x (int id, short level),
    // int changed properties (none))), int challenges used, long milliseconds since this challenge; or byte 0,
    // int text id.
    private void ArenaChallenge(Connection connection, short session, MessageReader request)
    {
        string heroInfo = request.ReadUTF();
        int opponentId = request.ReadInt();
        Role role = RoleOf(connection);
        ArenaOpponent opponent = role.arenaOpponents.Find(o => o.roleId == opponentId);
        List<int> team = new List<int>();
        foreach (string pair in heroInfo.Split(';', StringSplitOptions.RemoveEmptyEntries))
        {
            int heroId = int.Parse(pair.Split(',')[1]);
            if (role.heroes.Exists(h => h.id == heroId) && !team.Contains(heroId))
            {
                team.Add(heroId);
            }
        }
        int error = role.arenaChallengesUsed >= ARENA_MAX_CHALLENGES ? ARENA_ERROR_NO_TIMES
            : ArenaElapsed(role) < ARENA_COOLDOWN_MS ? ARENA_ERROR_COUNTDOWN
            : opponent == null || team.Count == 0 ? ARENA_ERROR_NO_TEAM : 0;
        MessageWriter w = new MessageWriter();
        if (error != 0)
        {
            Program.Log("tcp", "arena challenge " + opponentId + " refused: " + error);
            w.WriteByte(0);
            w.WriteInt(error);
            Send(connection, ARENA_CHALLENGE, session, w);
            return;
        }
        role.arenaChallengesUsed++;
        role.arenaLastChallenge = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        ArenaRecord record = new ArenaRecord();
        record.recordId = role.arenaHistory.Count + 1;
        record.time = role.arenaLastChallenge;
        record.challenger = ArenaSideOf(ArenaSelf(role));
        record.challenger.heroes = ArenaHeroes(role, team);
        record.defender = ArenaSideOf(opponent);
        role.arenaHistory.Add(record);
        _store.Save();

        w.WriteByte(1);
        w.WriteInt(record.recordId);
        w.WriteInt(team.Count);
        for (int i = 0; i < team.Count; i++)
        {
            Hero hero = role.heroes.Find(h => h.id == team[i]);
            WriteArenaFighter(w, hero.id, i, hero.star, hero.quality, hero.level, hero.skills);
        }
        string[] defenders = opponent.heroes.Split(';', StringSplitOptions.RemoveEmptyEntries);
        w.WriteInt(defenders.Length);
        for (int i = 0; i < defenders.Length; i++)
        {
            // An opponent's hero has the skills of hero.xml (skillIdStr) at level 1.
            string[] values = defenders[i].Split(',');
            int heroId = int.Parse(values[0]);
            List<Skill> skills = new List<Skill>();
            foreach (string skillId in ChapterRow("hero.xml", "heroId", heroId).GetAttribute("skillIdStr").Split(','))
            {
                Skill skill = new Skill();
                skill.id = int.Parse(skillId);
                skill.level = 1;
                skills.Add(skill);
            }
            WriteArenaFighter(w, heroId, i, sbyte.Parse(values[2]), sbyte.Parse(values[1]), short.Parse(values[3]), skills);
        }
        w.WriteInt(role.arenaChallengesUsed);
        w.WriteLong(ArenaElapsed(role));
        Send(connection, ARENA_CHALLENGE, session, w);
        Program.Log("tcp", "arena challenge " + opponent.name + " (rank " + opponent.rank + "): record " + record.recordId
            + ", heroes " + record.challenger.heroes + " against " + opponent.heroes + ", used " + role.arenaChallengesUsed);
    }

    private static void WriteArenaFighter(MessageWriter w, int heroId, int index, sbyte star, sbyte quality, short level, List<Skill> skills)
    {
        w.WriteInt(heroId);
        // GameCombat.SetupTeam's places: 1 to 5 in team order.
        w.WriteByte((byte)(index + 1));
        w.WriteInt(ArenaRandom.Next());
        w.WriteByte((byte)star);
        w.WriteByte((byte)quality);
        // PVPManager reads it as "maxLife" and passes it to GameHero as the level.
        w.WriteShort(level);
        w.WriteSbyte((sbyte)skills.Count);
        foreach (Skill skill in skills)
        {
            w.WriteInt(skill.id);
            w.WriteShort(skill.level);
        }
        w.WriteInt(0);
    }

    private static ArenaSide ArenaSideOf(ArenaOpponent player)
    {
        ArenaSide side = new ArenaSide();
        side.roleId = player.roleId;
        side.name = player.name;
        side.iconId = player.iconId;
        side.level = player.level;
        side.heroes = player.heroes;
        side.rankBefore = player.rank;
        side.rankAfter = player.rank;
        return side;
    }

    // In: int record id, byte win (then, for a win, the battle log, not read). Out (ARENA_RESULT,
    // ArenaDataManager.ArenaBattleCertificationResultMsg): byte 1, int challenges left, bool win, for a win
    // int rank, int best rank; or byte 0, int alert id; or byte 2 (ARENA_NOT_CERTIFIED).
    private void ArenaResult(Connection connection, short session, MessageReader request)
    {
        int recordId = request.ReadInt();
        bool win = request.ReadByte() == 1;
        Role role = RoleOf(connection);
        ArenaRecord record = role.arenaHistory.Find(r => r.recordId == recordId && !r.done);
        MessageWriter w = new MessageWriter();
        if (record == null)
        {
            // Not certified (no fight of the role with this record id): the client shows nothing.
            Program.Log("tcp", "arena result " + recordId + " refused: no such fight");
            w.WriteByte(ARENA_NOT_CERTIFIED);
            Send(connection, ARENA_RESULT, session, w);
            return;
        }
        record.done = true;
        record.win = win;
        ArenaOpponent opponent = role.arenaOpponents.Find(o => o.roleId == record.defender.roleId);
        if (win && opponent != null && opponent.rank < role.arenaRank)
        {
            int rank = opponent.rank;
            opponent.rank = role.arenaRank;
            role.arenaRank = rank;
            role.arenaBestRank = Math.Min(role.arenaBestRank, rank);
        }
        record.challenger.rankAfter = role.arenaRank;
        record.defender.rankAfter = opponent == null ? record.defender.rankBefore : opponent.rank;
        _store.Save();
        w.WriteByte(1);
        w.WriteInt(ARENA_MAX_CHALLENGES - role.arenaChallengesUsed);
        w.WriteBool(win);
        if (win)
        {
            w.WriteInt(role.arenaRank);
            w.WriteInt(role.arenaBestRank);
        }
        Send(connection, ARENA_RESULT, session, w);
        Program.Log("tcp", "arena result " + recordId + ": " + (win ? "won" : "lost") + ", rank " + role.arenaRank
            + ", best " + role.arenaBestRank + ", left " + (ARENA_MAX_CHALLENGES - role.arenaChallengesUsed));
    }

    // The state of a VIP function at the given VIP level (vip.xml vipFunctionStr "id,state,count;..."), 0 if not listed.
    private static int VipState(short vipLevel, int function)
    {
        return VipFunction(vipLevel, function, 1);
    }
}
