// Stand-in game server: the accounts, each with its role, as a JSON file in its data folder (accounts.json), saved on
// each change. An account's role is made on its first entry into the game from newrole.json in the data folder when
// that file exists, else from the new player's role below.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public class Account
{
    public string uid;
    public string name;
    public string password;
    public byte loginType;
    public string deviceUID;
    // Made on the first entry into the game (server list flag "haveRole").
    public Role role;
}

public partial class Role
{
    public int roleId;
    public string name;
    public int iconId;
    public short level;
    public int exp;
    public int coins;
    public int diamonds;
    public int energy;
    public int skillPoints;
    public short vipLevel;
    public int vipExp;
    public int arenaMoney;
    public int expeditionMoney;
    public int changeNameCount;
    public int payEnergyTimes;
    public int paySkillPointTimes;
    public int payCoinTimes;
    public byte signInTimes;
    public byte signInState;
    public int expeditionResetTimes;
    // Chapter progress: the last open chapter and plot of each kind (elite chapters start at 1001, 0 = none open).
    public int commonChapterId;
    public int commonPlotId;
    public int eliteChapterId;
    public int elitePlotId;
    // Unlock prices sent with the function states.
    public int goblinShopUnlockMoney;
    public int blackMarketUnlockMoney;
    public List<Hero> heroes = new List<Hero>();
    public List<Item> items = new List<Item>();
    public List<Plot> plots = new List<Plot>();
    public List<Function> functions = new List<Function>();
}

public class Hero
{
    public int id;
    public sbyte quality;
    public sbyte star;
    public short level;
    public int exp;
    // -1 = full health outside an expedition.
    public int expeditionHp = -1;
    public int expeditionMp;
    public bool deathSkillUsed;
    public List<Equip> equips = new List<Equip>();
    public List<Skill> skills = new List<Skill>();
}

public class Equip
{
    public sbyte pos;
    public short enchantPoint;
}

public class Skill
{
    public int id;
    public short level;
}

public class Item
{
    public int id;
    public short count;
}

public class Plot
{
    public int chapterId;
    public int plotId;
    public sbyte plotType;
    public sbyte stars;
    public int joinTimes;
    public byte boughtJoinTimes;
}

public class Function
{
    public int id;
    // 0 locked, 1 visible, 2 usable.
    public sbyte state;
}

public class RoleStore
{
    private static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

    private readonly string _newRolePath;
    private readonly string _accountsPath;

    public List<Account> accounts;

    private RoleStore(string dataDir)
    {
        _newRolePath = Path.Combine(dataDir, "newrole.json");
        _accountsPath = Path.Combine(dataDir, "accounts.json");
    }

    public static RoleStore Load(string dataDir)
    {
        Directory.CreateDirectory(dataDir);
        RoleStore store = new RoleStore(dataDir);
        store.accounts = File.Exists(store._accountsPath)
            ? JsonSerializer.Deserialize<List<Account>>(File.ReadAllText(store._accountsPath), Json)
            : new List<Account>();
        store.Save();
        return store;
    }

    public string AccountsPath
    {
        get { return _accountsPath; }
    }

    // The role an account gets on its first entry; role ids follow the accounts' order.
    public Role NewRole(Account account)
    {
        Role role = File.Exists(_newRolePath)
            ? JsonSerializer.Deserialize<Role>(File.ReadAllText(_newRolePath), Json)
            : DefaultRole();
        role.roleId = 10001 + accounts.IndexOf(account);
        return role;
    }

    public Account FindAccount(string uid)
    {
        return accounts.Find(a => a.uid == uid);
    }

    public void Save()
    {
        File.WriteAllText(_accountsPath, JsonSerializer.Serialize(accounts, Json));
    }

    // A new player's role. Its ids are rows of the client's data files (Assets/StreamingAssets/ClientData): hero 101 of
    // hero.xml with its skills (skillIdStr), quality 1 of heroquality.xml and star 1 of herostar.xml; goods of item.xml;
    // chapter (story.xml) 1 with plot 1 of plot.xml open; level 1 of level.xml; functions of levelfunction.xml; VIP level
    // 0 of vip.xml.
    private static Role DefaultRole()
    {
        Role role = new Role();
        role.name = "Wanderer";
        role.iconId = 1000191;
        role.level = 1;
        role.coins = 1000;
        role.diamonds = 100;
        role.energy = 62;
        role.skillPoints = 1;
        role.commonChapterId = 1;
        role.commonPlotId = 1;
        role.goblinShopUnlockMoney = 500;
        role.blackMarketUnlockMoney = 1000;
        role.heroes.Add(NewHero(101, 1011, 1012, 1013));
        role.functions.Add(NewFunction(2000, 2));
        // The goblin shop and the black market, locked until bought for goblinShopUnlockMoney / blackMarketUnlockMoney.
        role.functions.Add(NewFunction(2500, 0));
        role.functions.Add(NewFunction(2501, 0));
        // A mail with coins and goods of item.xml; quests of quest.xml and daily quests of dailyQuest.xml with their progress.
        role.mails.Add(Role.NewMail("1", "Welcome", "A gift for the road ahead.", "The Keep", Role.NewMailGoods(7, 0, 1000), Role.NewMailGoods(1, 1001, 2)));
        role.quests.Add(Role.NewQuest(1, 1, 0));
        role.quests.Add(Role.NewQuest(3, 1, 0));
        role.dailyQuests.Add(Role.NewQuest(1, 1, 1));
        role.dailyQuests.Add(Role.NewQuest(2, 2, 2));
        // Summon chests (bronze, gold, soul) with prizes of item.xml and hero.xml; the arena: defending heroes, opponents.
        role.chests.Add(NewChest(100, 0, 1, 600, NewPrize(1, 1001, 2, 5, 0, 0), NewPrize(1, 1003, 1, 3, 0, 0), NewPrize(5, 5001, 3, 2, 0, 0)));
        role.chests.Add(NewChest(280, 1, 1, 86400, NewPrize(2, 2002, 1, 4, 0, 0), NewPrize(3, 3001, 1, 3, 0, 0), NewPrize(6, 101, 0, 1, 4101, 10)));
        role.chests.Add(NewChest(400, 0, 0, 0, NewPrize(6, 110, 0, 1, 4110, 10), NewPrize(6, 191, 0, 1, 4191, 10), NewPrize(4, 4101, 5, 2, 0, 0)));
        role.arenaRank = 120;
        role.arenaBestRank = 96;
        role.arenaTeam.Add(101);
        role.arenaOpponents.Add(NewOpponent(2, "Brannoc", 1000101, 12, 340, 110, "101,2,1,12;110,1,1,11"));
        role.arenaOpponents.Add(NewOpponent(3, "Selwyn", 1000110, 11, 320, 115, "110,1,2,11;191,1,1,10"));
        role.arenaOpponents.Add(NewOpponent(4, "Odrin", 1000191, 10, 290, 125, "191,1,1,10"));
        return role;
    }

    public static Hero NewHero(int id, params int[] skillIds)
    {
        Hero hero = new Hero();
        hero.id = id;
        hero.quality = 1;
        hero.star = 1;
        hero.level = 1;
        foreach (int skillId in skillIds)
        {
            Skill skill = new Skill();
            skill.id = skillId;
            skill.level = 1;
            hero.skills.Add(skill);
        }
        return hero;
    }

    private static ChestState NewChest(int cost, int freeCount, int maxFreeCount, int freeCooldown, params ChestPrize[] prizes)
    {
        ChestState chest = new ChestState();
        chest.cost = cost;
        chest.freeCount = freeCount;
        chest.maxFreeCount = maxFreeCount;
        chest.freeCooldown = freeCooldown;
        chest.prizes.AddRange(prizes);
        return chest;
    }

    private static ChestPrize NewPrize(sbyte rewardType, int id, short count, int weight, int soulStoneId, short soulStones)
    {
        ChestPrize prize = new ChestPrize();
        prize.rewardType = rewardType;
        prize.id = id;
        prize.count = count;
        prize.weight = weight;
        prize.soulStoneId = soulStoneId;
        prize.soulStones = soulStones;
        return prize;
    }

    private static ArenaOpponent NewOpponent(int roleId, string name, int iconId, short level, int fightPower, int rank, string heroes)
    {
        ArenaOpponent opponent = new ArenaOpponent();
        opponent.roleId = roleId;
        opponent.name = name;
        opponent.iconId = iconId;
        opponent.level = level;
        opponent.fightPower = fightPower;
        opponent.rank = rank;
        opponent.heroes = heroes;
        return opponent;
    }

    private static Function NewFunction(int id, sbyte state)
    {
        Function function = new Function();
        function.id = id;
        function.state = state;
        return function;
    }
}
