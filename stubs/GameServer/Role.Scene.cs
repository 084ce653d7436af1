// Stand-in game server: the role's summon chests and arena (the city scene's buildings, client modules 19 and 18).
using System.Collections.Generic;

public partial class Role
{
    // By client ChestType: 0 bronze (paid in coins), 1 gold and 2 soul (paid in diamonds).
    public List<ChestState> chests = new List<ChestState>();
    public int arenaRank;
    public int arenaBestRank;
    public int arenaChallengesUsed;
    // The last challenge, milliseconds since 1970 (its countdown runs 600 s).
    public long arenaLastChallenge;
    public int arenaBoughtChallenges;
    // Defending heroes: ids of owned heroes.
    public List<int> arenaTeam = new List<int>();
    public List<ArenaOpponent> arenaOpponents = new List<ArenaOpponent>();
    // The role's arena fights, oldest first (done once the result came).
    public List<ArenaRecord> arenaHistory = new List<ArenaRecord>();
}

public class ChestState
{
    // Price of one draw; a ten-draw costs nine.
    public int cost;
    public int freeCount;
    public int maxFreeCount;
    // Seconds from a free draw to the next one; lastFreeDraw in milliseconds since 1970.
    public int freeCooldown;
    public long lastFreeDraw;
    // False once a paid draw was made.
    public bool first = true;
    public List<ChestPrize> prizes = new List<ChestPrize>();
}

// A prize a draw may give, picked by weight: goods of item.xml (rewardType the client's RewardID: 1 consumable,
// 2 outfit, 3 scroll, 4 soul stone, 5 fragment) or a hero of hero.xml (6), which becomes soulStones of its soul stone
// (soulStoneId) when already owned.
public class ChestPrize
{
    public sbyte rewardType;
    public int id;
    public short count;
    public int weight;
    public int soulStoneId;
    public short soulStones;
}

public class ArenaOpponent
{
    public int roleId;
    public string name;
    public int iconId;
    public short level;
    public int fightPower;
    public int rank;
    // "hero id,quality,star,level;..." as ArenaDataManager.ParseHeroList reads it.
    public string heroes;
}

public class ArenaRecord
{
    public int recordId;
    public bool done;
    // The challenger (the role) won.
    public bool win;
    public long time;
    public ArenaSide challenger;
    public ArenaSide defender;
}

public class ArenaSide
{
    public int roleId;
    public string name;
    public int iconId;
    public short level;
    public int rankBefore;
    public int rankAfter;
    public string heroes;
}
