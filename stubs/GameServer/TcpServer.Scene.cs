// Stand-in game server: the summon chests (TreasureChestDataManager) and the arena (ArenaDataManager) of the city scene.
using System;
using System.Collections.Generic;

public partial class TcpServer
{
    public const short ARENA_DATA = 44;
    public const short DRAW = 56;
    public const short DRAW_INIT = 57;

    // Client RewardID and ChestType values.
    private const sbyte REWARD_HERO = 6;
    private const int CHEST_BRONZE = 0;
    private const int CHEST_SOUL = 2;
    // Prizes of one soul chest draw: TreasureChestUI puts the first among five cells (index 0-4).
    private const int SOUL_DRAW_PRIZES = 5;

    // Sent with a refused draw: the client shows it as an alert.
    public const int ERROR_DRAW_REFUSED = 1000;

    // ArenaDataManager.RESET_TIME: the cooldown after an arena challenge.
    private const long ARENA_COOLDOWN_MS = 600000;

    private static readonly Random DrawRandom = new Random();

    // NormalChestData.InitByMessage for bronze and gold (byte first, byte free draws left, int seconds to the next free
    // draw, byte free draws a day, int cost), SoulChestData.InitByMessage for soul (int hero of the week, byte count,
    // count x int hero of the day, int cost).
    private static MessageWriter DrawInit(Role role)
    {
        MessageWriter w = new MessageWriter();
        for (int type = 0; type < CHEST_SOUL; type++)
        {
            ChestState chest = role.chests[type];
            w.WriteBool(chest.first);
            w.WriteByte((byte)chest.freeCount);
            w.WriteInt(FreeCountDown(chest));
            w.WriteByte((byte)chest.maxFreeCount);
            w.WriteInt(chest.cost);
        }
        ChestState soul = role.chests[CHEST_SOUL];
        List<int> heroes = new List<int>();
        foreach (ChestPrize prize in soul.prizes)
        {
            if (prize.rewardType == REWARD_HERO)
            {
                heroes.Add(prize.id);
            }
        }
        w.WriteInt(heroes.Count > 0 ? heroes[0] : 0);
        w.WriteByte((byte)Math.Max(0, heroes.Count - 1));
        for (int i = 1; i < heroes.Count; i++)
        {
            w.WriteInt(heroes[i]);
        }
        w.WriteInt(soul.cost);
        return w;
    }

    private static int FreeCountDown(ChestState chest)
    {
        long passed = (DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - chest.lastFreeDraw) / 1000;
        return (int)Math.Max(0, chest.freeCooldown - passed);
    }

    // TreasureChestDataManager.BuyChest: byte chest type, byte draws, byte free (1 = use a free draw).
    // Out: the role's changed money (22), goods (18) and new heroes (60), then DRAW: byte 1, byte chest type,
    // for bronze and gold byte free used (then byte free draws left, int seconds to the next), byte count (a draw's
    // prize, SOUL_DRAW_PRIZES for the soul chest), count x (byte reward type, int id, short number: for a hero, 0 when new, else its soul stones);
    // or byte 0, int alert id.
    private void DrawChest(Connection connection, short session, MessageReader request)
    {
        int type = request.ReadByte();
        int draws = request.ReadByte();
        bool free = request.ReadByte() == 1;
        Role role = RoleOf(connection);
        MessageWriter reply = new MessageWriter();
        if (type >= role.chests.Count || draws < 1)
        {
            Program.Log("tcp", "draw refused: chest " + type + " x" + draws);
            reply.WriteByte(0);
            reply.WriteInt(ERROR_DRAW_REFUSED);
            Send(connection, DRAW, session, reply);
            return;
        }
        ChestState chest = role.chests[type];
        bool freeUsed = free && draws == 1 && type != CHEST_SOUL && chest.freeCount > 0 && FreeCountDown(chest) == 0;
        int cost = freeUsed ? 0 : (draws > 1 ? chest.cost * 9 : chest.cost);
        bool coins = type == CHEST_BRONZE;
        if ((coins ? role.coins : role.diamonds) < cost)
        {
            Program.Log("tcp", "draw refused: chest " + type + " x" + draws + " costs " + cost);
            reply.WriteByte(0);
            reply.WriteInt(ERROR_DRAW_REFUSED);
            Send(connection, DRAW, session, reply);
            return;
        }
        if (coins)
        {
            role.coins -= cost;
        }
        else
        {
            role.diamonds -= cost;
        }
        if (freeUsed)
        {
            chest.freeCount--;
            chest.lastFreeDraw = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
        else
        {
            chest.first = false;
        }

        reply.WriteByte(1);
        reply.WriteByte((byte)type);
        if (type != CHEST_SOUL)
        {
            reply.WriteBool(freeUsed);
            if (freeUsed)
            {
                reply.WriteByte((byte)chest.freeCount);
                reply.WriteInt(FreeCountDown(chest));
            }
        }
        int prizes = type == CHEST_SOUL ? draws * SOUL_DRAW_PRIZES : draws;
        reply.WriteByte((byte)prizes);
        List<Item> changedItems = new List<Item>();
        List<int> newHeroes = new List<int>();
        List<string> drawn = new List<string>();
        for (int i = 0; i < prizes; i++)
        {
            ChestPrize prize = PickPrize(chest);
            short number = prize.count;
            if (prize.rewardType == REWARD_HERO)
            {
                if (role.heroes.Exists(h => h.id == prize.id))
                {
                    number = prize.soulStones;
                    changedItems.Add(AddGoods(role, prize.soulStoneId, number));
                }
                else
                {
                    number = 0;
                    role.heroes.Add(RoleStore.NewHero(prize.id));
                    newHeroes.Add(prize.id);
                }
            }
            else
            {
                changedItems.Add(AddGoods(role, prize.id, number));
            }
            reply.WriteSbyte(prize.rewardType);
            reply.WriteInt(prize.id);
            reply.WriteShort(number);
            drawn.Add(prize.rewardType + ":" + prize.id + "x" + number);
        }
        QuestsRecount(connection, role);
        _store.Save();

        PushProperties(connection, coins ? PROPERTY_COINS : PROPERTY_GOLD, coins ? role.coins : role.diamonds);
        if (changedItems.Count > 0)
        {
            PushItems(connection, changedItems);
        }
        foreach (int heroId in newHeroes)
        {
            MessageWriter hero = new MessageWriter();
            hero.WriteInt(heroId);
            Send(connection, ADD_HERO, PUSH_SESSION, hero);
            PushIconUpdate(connection, heroId);
        }
        Send(connection, DRAW, session, reply);
        Program.Log("tcp", "draw chest " + type + " x" + draws + (freeUsed ? " free" : " for " + cost + (coins ? " coins" : " diamonds"))
            + ": " + string.Join(", ", drawn) + "; coins " + role.coins + ", diamonds " + role.diamonds);
    }

    private static ChestPrize PickPrize(ChestState chest)
    {
        int total = 0;
        foreach (ChestPrize prize in chest.prizes)
        {
            total += prize.weight;
        }
        int roll = DrawRandom.Next(total);
        foreach (ChestPrize prize in chest.prizes)
        {
            roll -= prize.weight;
            if (roll < 0)
            {
                return prize;
            }
        }
        return chest.prizes[chest.prizes.Count - 1];
    }

    // ARENA_DATA (empty body), ArenaDataManager.Init: bool true, int fight power, int rank, int best rank,
    // UTF defending heroes "id,quality,star,level;...", int challenges used, long milliseconds since the last challenge
    // (ARENA_COOLDOWN_MS or more: its 600 s cooldown is over), int challenges bought,
    // int count, count x (int role id, UTF name, int icon, short level, int fight power, int rank, UTF heroes).
    private void ArenaData(Connection connection, short session)
    {
        Role role = RoleOf(connection);
        MessageWriter w = new MessageWriter();
        w.WriteBool(true);
        w.WriteInt(ArenaFightPower(role));
        w.WriteInt(role.arenaRank);
        w.WriteInt(role.arenaBestRank);
        w.WriteUTF(ArenaHeroes(role, role.arenaTeam));
        w.WriteInt(role.arenaChallengesUsed);
        w.WriteLong(ArenaElapsed(role));
        w.WriteInt(role.arenaBoughtChallenges);
        w.WriteInt(role.arenaOpponents.Count);
        foreach (ArenaOpponent opponent in role.arenaOpponents)
        {
            WriteArenaPlayer(w, opponent);
        }
        Send(connection, ARENA_DATA, session, w);
        Program.Log("tcp", "arena data: rank " + role.arenaRank + ", " + role.arenaOpponents.Count + " opponents");
    }
}
