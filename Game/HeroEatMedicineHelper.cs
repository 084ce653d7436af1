/*
 * Keeps the state of one potion-feeding session. Init copies the player's summoned heroes into
 * lightweight DrugHero records, indexed by id and kept in a sorted list for display. UseDrug
 * spends one potion at a time locally: it adds the potion's experience to a DrugHero, whose
 * level-up loop raises events for the item views, and it tallies uses per hero in DrugUse entries.
 * SendDrugMessage later reports all tallies in one network message, and Release clears the session
 * so Init can run again. The helper is a lazily created singleton shared by the list UI and its
 * items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HeroEatMedicineHelper
{
    protected int _drugItemId = -1; 
    protected int _remainDrugNum; //药水总数量
    /// <summary>
    /// Lookup by heroId; it holds the same DrugHero objects as _heroList.
    /// </summary>
    protected Dictionary<int, DrugHero> _heroMap = new Dictionary<int, DrugHero>(); 
    /// <summary>
    /// Holds one DrugUse per hero fed at least once this session; its Count is what useHeroCount
    /// reports.
    /// </summary>
    protected Dictionary<int, DrugUse> _useMap = new Dictionary<int, DrugUse>();
    protected int _drugValue;     //药水所加的经验
    protected int _useHeroCount; //培养武将的个数
    protected List<DrugHero> _heroList = new List<DrugHero>();
    
    //单例
    static HeroEatMedicineHelper _instance;
    private HeroEatMedicineHelper() { }

    public static HeroEatMedicineHelper GetInstance()
    {
        if (_instance == null)
        {
            _instance = new HeroEatMedicineHelper();
        }
        return _instance;
    }

    public List<DrugHero> HeroList
    {
        get { return _heroList; }
    }
    public int drugNum
    {
        get { return _remainDrugNum; }
    }

    /// <summary>
    /// The getter reports the number of distinct heroes fed so far, taken from _useMap; a value
    /// stored through the setter is not what it returns.
    /// </summary>
    public int useHeroCount
    {
        get
        {
            return _useMap.Count;
        }
        set
        {
            _useHeroCount=value;
        }
    }

    public int drugValue 
    {
        get { return _drugValue; }
    }

    /// <summary>
    /// Dictionary.Add throws on a repeated heroId, so Init needs a Release between sessions. The
    /// heroes come from GetSummonenHeroList and are ordered with DrugHeroCompare.
    /// </summary>
    public void Init(int drugItemID)
    {
        SetDrug(drugItemID);
        List<RoleHero> herosList = GameRolePlayer.GetInstance().heroManager.GetSummonenHeroList();
        foreach (RoleHero hero in herosList)
        {
            DrugHero drugHero = new DrugHero(hero);
            _heroMap.Add(hero.heroId, drugHero);
            _heroList.Add(drugHero);
        }
        _heroList.Sort(new DrugHeroCompare());

     }

    /// <summary>
    /// Unhooks every DrugHero's event subscribers before dropping the maps, so item views stop
    /// receiving level and experience callbacks. _drugValue is left as it is and is overwritten by
    /// the next SetDrug.
    /// </summary>
    public void Release()
    {
        _drugItemId = -1;
        _remainDrugNum = 0;
        foreach (DrugHero hero in _heroMap.Values)
        {
            hero.Release();
        }
        _heroMap.Clear();
        _heroList.Clear();
        _useMap.Clear();
    }

    /// <summary>
    /// Spends one potion per call, only once the hero is known and below full level.
    /// </summary>
    public void UseDrug(int heroId)
    {
        if (_remainDrugNum <= 0)
        {
            AlertHelper.ShowTextAlert(ManualLangCommon.GetString(2909), 0.5f);
            return;
        }
        DrugHero drugHero = GetHero(heroId);
        if (drugHero == null)
        {
            UnityEngine.Debug.LogWarning("Invalid hero [" + heroId + "]\t");
            return;
        }
        if (drugHero.IsHeroFullLevel())
        {
            AlertHelper.ShowTextAlert(ManualLangCommon.GetString(2910), 0.5f);
            return;
        }
        // AddExp may raise several levels in one call, but the tally still counts one use per
        // call.
        _remainDrugNum--;
        drugHero.AddExp(_drugValue);
        AddDrugUse(heroId, _drugItemId);
    }

    public void SendDrugMessage()
    {
        // Request layout: the item id as int, the number of entries as short, then for each hero
        // its id as int and its use count as short.
        MessageBase msg = NetworkManager.GetInstance().GetMessage((short)7);
        msg.writeInt(_drugItemId);
        msg.writeShort((short)_useMap.Count);
        foreach (DrugUse useData in _useMap.Values)
        {
            msg.writeInt(useData.heroId);
            msg.writeShort(useData.num);
            // Counts are zeroed once written, but the entries stay in _useMap, so useHeroCount
            // keeps counting them until Release.
            useData.Reset();
         }
        NetworkManager.GetInstance().SendMessage(msg);
    }

    protected void SetDrug(int drugItemID)
    {
        _drugItemId = drugItemID;
        // Available potions come from the inventory count, and each potion's experience comes from
        // the consumable table's effectValue. The table entry must be a ConsumableData for
        // itemData to be non-null.
        _remainDrugNum = GameRolePlayer.GetInstance().itemManager.GetItemNum(_drugItemId);
        ConsumableData itemData = ItemDataForm.GetInstance().GetData(_drugItemId) as ConsumableData;
        _drugValue = itemData.effectValue;
    }

    protected DrugHero GetHero(int heroId)
    {
        if (_heroMap.ContainsKey(heroId))
        {
            return _heroMap[heroId];
        }
        else
        {
            return null;
        }
    }



    /// <summary>
    /// Creates the hero's entry on first use and then adds one, so feeding hero 5 three times
    /// leaves one entry with num 3.
    /// </summary>
    protected void AddDrugUse(int heroId,int itemId)
    {

        if (_useMap.Count >= 3)
        {
            _useHeroCount = 3;
        }
        if (!_useMap.ContainsKey(heroId))
        {
            _useMap.Add(heroId, new DrugUse(heroId,itemId));
        }
        _useMap[heroId].AddUse();
    }

    /// <summary>
    /// A return of -1 marks an id that is not part of this session.
    /// </summary>
    public int GetHeroLevel(int heroId)
    {
        if (_heroMap.ContainsKey(heroId))
        {
            return _heroMap[heroId].level;
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// A return of -1 marks an id that is not part of this session.
    /// </summary>
    public int GetHeroExp(int heroId)
    {
        if (_heroMap.ContainsKey(heroId))
        {
            return _heroMap[heroId].curExp;
        }
        else
        {
            return -1;
        }
    }

}


/// <summary>
/// Per-hero tally of potions of one item; SendDrugMessage writes heroId and num and then calls
/// Reset.
/// </summary>
public class DrugUse
{
    public int heroId;
    public int itemId;
    public short num;

    public DrugUse(int heroId, int itemId)
    {
        this.heroId = heroId;
        this.itemId = itemId;
    }

    public DrugUse(int heroId, int itemId, short num)
    {
        this.heroId = heroId;
        this.itemId = itemId;
        this.num = num;
    }

    public void AddUse()
    {
        num++;
    }


    public void Reset()
    {
        num = 0;
    }
}
#region simplest hero class

/// <summary>
/// Snapshot of a RoleHero that tracks level and experience locally during the session. MaxExp and
/// maxHeroLevel come from the table row for the hero's current level, and levelChangeValue counts
/// the levels gained since construction.
/// </summary>
public class DrugHero 
{
    public event IntChangeDele OnLevelChange;
    public event IntChangeDele OnExpChange;
    public int heroId;
    public int heroIconId;
    public string heroName;
    public int level;
    public int curExp;
    public int MaxExp;
    public sbyte quality;
    public int propertyType;
    public sbyte starLevel;
    public int useCount;
    public RoleHero.RoleHeroState state;
    public int maxHeroLevel;
    public int levelChangeValue;
    public DrugHero(RoleHero hero)
    {
        heroId = hero.heroId;
        heroIconId = hero.HeadId;
        heroName = hero.heroName;
        level = hero.Level;
        curExp = hero.CurExp;
        quality = hero.Quality;
        propertyType = hero.propertyType;
        starLevel = hero.StarLevel;
        useCount = 0;
        state = hero.State;
        UpdateMaxExp();
        levelChangeValue = 0;
     }

    /// <summary>
    /// Raises OnExpChange only after any level-ups, so a listener sees each OnLevelChange first.
    /// </summary>
    public void AddExp(int exp)
    {
        curExp += exp;
        levelUpForSometimes();
        if (OnExpChange != null)
        {
            OnExpChange(curExp);
        }
    }

    /// <summary>
    /// Carries overflow into the next level and recurses with the new MaxExp. Example: MaxExp 100,
    /// curExp 80 and a potion of 50 give 130, so curExp becomes 30, level and levelChangeValue each
    /// rise by one, and the check repeats against the next level's MaxExp. Experience exactly equal
    /// to MaxExp does not level up. The cap is heroMaxLevel for the player's level; at the cap the
    /// excess is dropped and curExp is pinned to MaxExp, which is the state IsHeroFullLevel tests.
    /// </summary>
    public void levelUpForSometimes()
    {
        CombatTeamLevelData roleData = CombatTeamLevelDataForm.GetInstance().GetData(GameRolePlayer.GetInstance().level);
        if (curExp > MaxExp)
        {
            if (level == roleData.heroMaxLevel)
            {
                curExp = MaxExp;
                return;
            }
             int tempCurExp = curExp - MaxExp;
             curExp = tempCurExp;
                levelChangeValue++;
                LevelUp();
                levelUpForSometimes();
        }
    }

    public void Release()
    {
        OnLevelChange = null;
        OnExpChange = null;
    }

    protected void LevelUp()
    {
        level += 1;
        UpdateMaxExp();
        if (OnLevelChange != null)
        {
            OnLevelChange(level);
        }
    }

    protected void UpdateMaxExp()
    {
        // Both values are read from the row for the hero's own level, while the cap checks in this
        // class use the row for the player's level.
        MaxExp = CombatTeamLevelDataForm.GetInstance().GetData(level).heroMaxExp;
        maxHeroLevel = CombatTeamLevelDataForm.GetInstance().GetData(level).heroMaxLevel;
    }

    /// <summary>
    /// A hero counts as full only when its level equals the cap from the player's level row and its
    /// experience equals MaxExp exactly, as levelUpForSometimes leaves it at the cap. Both branches
    /// test that same condition.
    /// </summary>
    public bool IsHeroFullLevel()
    {
        CombatTeamLevelData roleData = CombatTeamLevelDataForm.GetInstance().GetData(GameRolePlayer.GetInstance().level);
        if (GameRolePlayer.GetInstance().level < 20 && roleData.heroMaxLevel == level && curExp == MaxExp)
        {
            return true;
        }
        return (level == roleData.heroMaxLevel && curExp == MaxExp) ? true : false;
    }
    public int HeroMaxLevel()
    {
        CombatTeamLevelData roleData = CombatTeamLevelDataForm.GetInstance().GetData(GameRolePlayer.GetInstance().level);
        return roleData.heroMaxLevel;
    }
}

public class DrugHeroCompare : IComparer<DrugHero>
{

    /// <summary>
    /// Orders heroes by summon state (any unlisted state first, then CanNotSummon, CanSummon,
    /// Summoned), then by higher level, then by more stars, then by lower heroId. Example: two
    /// CanSummon heroes at level 30 with x at 3 stars and y at 5 stars give 5 - 3 = 2, which is
    /// positive, so the 5-star hero sorts first.
    /// </summary>
    public int Compare(DrugHero xHero, DrugHero yHero)
    {
        int stateCompareResult = GetSummonedStateValue(xHero.state) - GetSummonedStateValue(yHero.state);
        if (stateCompareResult == 0) //state equal
        {
            int levelCompareResult = yHero.level - xHero.level;//descending order
            if (levelCompareResult == 0) //level equal
            {
                int startLevelCompareResult = yHero.starLevel - xHero.starLevel;//descending order
                if (startLevelCompareResult == 0) //star level equal
                {
                    return xHero.heroId - yHero.heroId;//ascending order
                }
                else
                {
                    return startLevelCompareResult;
                }
            }
            else
            {
                return levelCompareResult;
            }
        }
        else
        {
            return stateCompareResult;
        }
    }


    private int GetSummonedStateValue(RoleHero.RoleHeroState state)
    {
        switch (state)
        {
            case RoleHero.RoleHeroState.CanNotSummon:
                return 1;
            case RoleHero.RoleHeroState.CanSummon:
                return 2;
            case RoleHero.RoleHeroState.Summoned:
                return 3;
            default:
                return 0;
        }
    }
}

#endregion
