/*
 * Keeps one RoleHero per playable hero from the static hero table, keyed by hero id, and tracks
 * which of them are in the summoned list. The map is built in the constructor and rebuilt by
 * Release. Server data then fills it through ReadFromMessage, and InitHerosPending must run after
 * that before HavePending is read. Summoning, item count changes, skill point changes and item
 * list updates on summoned heroes all lead to RefreshHeroListFlagData. Once StartGuideListner has
 * been called with true, that method recomputes the guide flags and notifies GuideSystem. Changes
 * in the summoned count reach GuideSystem only when the count actually differs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class GameHeroManager : IPending, IEnumerable<RoleHero>
{
    /// <summary>
    /// Set as the owner of every hero built from HeroData through AddHero(HeroData); heroes passed
    /// to AddHero(RoleHero) keep whatever owner they already had.
    /// </summary>
    protected GameRolePlayer _owner;
    protected Dictionary<int, RoleHero> _heroMap = new Dictionary<int, RoleHero>();
    //出战英雄
    protected List<RoleHero> _summonedHeroList = new List<RoleHero>();
    /// <summary>
    /// Static, so it is shared by every instance. It is true only while ReadFromMessage runs, and
    /// it is reset after the try/catch, so an exception that is caught and logged cannot leave it
    /// set.
    /// </summary>
    public static bool IsRefreshHeroList = false; //正在刷新英雄列表。

    /// <summary>
    /// Incremented once for each hero that InitHeroMap accepts into the map.
    /// </summary>
    private int roleHeroCount; //本地存储的team英雄数量
    #region Pending
    /// <summary>
    /// Created only by InitHerosPending and stays null until that call.
    /// </summary>
    protected PendingContainer heroPendingContainer;
    public event SteinBoolChangeDele OnPendingStateChange;
    #endregion

    public GameHeroManager(GameRolePlayer player)
    {
        // Guide flags stay off until StartGuideListner(true), so before that
        // RefreshHeroListFlagData returns at once, including during construction and the login
        // read.
        _StartGuideListner = false;
        _owner = player;
        InitHeroMap();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return _heroMap.Values.GetEnumerator();
    }

    //回到登陆界面时调用。
    public void Release()
    {
        _StartGuideListner = false;
        // Each hero is released before the map is cleared, then InitHeroMap builds new RoleHero
        // objects, so references kept elsewhere to the old heroes are no longer in the map.
        foreach (RoleHero hero in _heroMap.Values)
        {
            hero.Release();
        }
        _summonedHeroList.Clear();
        _heroMap.Clear();
        InitHeroMap();
    }

    public void InitHerosPending()
    {
        // A new container is made on every call, so calling this again registers every hero in a
        // fresh container instead of adding to the old one.
        heroPendingContainer = new PendingContainer();
        foreach (RoleHero hero in _heroMap.Values)
        {
            hero.InitPending();
            heroPendingContainer.RegistChildPending(hero);
        }
        heroPendingContainer.InitPending();
        // Container state changes are raised again through this manager's OnPendingStateChange,
        // via HandleOnPendingStateChange.
        heroPendingContainer.OnPendingStateChange += HandleOnPendingStateChange;
    }

    //登陆时收到英雄列表
    public void ReadFromMessage(MessageBase message)
    {
        // Message layout: an int count, then for each hero an int id followed by that hero's base
        // data, which ReadBaseDataMessage consumes.
        int heroCount = ((MessageIoBuffer)message).readInt();
        IsRefreshHeroList = true;
        try
        {
            int old_SummonedHeroListCount = _summonedHeroList.Count;
            // The summoned list is rebuilt from scratch and afterwards holds the listed ids found
            // in the map, in message order.
            _summonedHeroList.Clear();
            for (int i = 0; i < heroCount; i++)
            {
                int heroId = ((MessageIoBuffer)message).readInt();
                if (_heroMap.ContainsKey(heroId))
                {
                    _heroMap[heroId].ReadBaseDataMessage(message);
                    OnAddHeroToMyHeroList(_heroMap[heroId]);
                }
                else
                {
                    UnityEngine.Debug.LogError("ReadFromMessage: ======== heroId[" + heroId + "] Failed");

                    // An id that is missing from the map still has its base data read into a
                    // temporary hero, so the ids that follow line up in the buffer. That hero is
                    // not stored.
                    RoleHero hero = new RoleHero(GameHeroDataForm.GetInstance().GetData(heroId));
                    hero.ReadBaseDataMessage(message);
                }
            }
            RefreshHeroListFlagData();
            int new_SummonedHeroListCount = _summonedHeroList.Count;
            // Example: 3 heroes were summoned before and the message lists 5 known ids, so
            // GuideSystem gets (3, 5). If the count is unchanged, no call is made.
            OnSummonedHeroNumChanged(old_SummonedHeroListCount, new_SummonedHeroListCount);
        }
        catch (Exception e)
        {         
            Debug.LogError(e.ToString());        
        }
        IsRefreshHeroList = false;
    }

    #region  Hero Map
    protected void InitHeroMap()
    {
        List<HeroData> dataList = GameHeroDataForm.GetInstance().GetAll();
        foreach (HeroData data in dataList)
        {
            // Other entries never enter _heroMap, so GetHero returns null for their ids.
            if (data.heroType == 1 && data.viewFlag == 1)//策划要求隐藏不可用，没有技能的英雄
            {
                roleHeroCount++;
                AddHero(data);
            }
        }
    }

    protected void AddHero(HeroData data)
    {
        RoleHero hero = new RoleHero(data);
        hero.owner = _owner;
        AddHero(hero);
    }

    public RoleHero GetHero(int heroId)
    {
        RoleHero hero = null;
        if (_heroMap.TryGetValue(heroId, out hero))
        {
            return hero;
        }
        return hero;
    }

    public bool HaveHero(int heroId)
    {
        // Unlike GetHero, this indexes the map directly, so the id must be in the map. "Have" here
        // means the hero is summoned.
        return _heroMap[heroId].IsSummoned;
    }

    public List<RoleHero> GetSummonenHeroList()
    {
        // Built from each hero's IsSummoned flag rather than from _summonedHeroList. It returns a
        // new list, so callers may change it.
        List<RoleHero> summonedHeroList = new List<RoleHero>();
        foreach (RoleHero hero in _heroMap.Values)
        {
            if (hero.IsSummoned)
            {
                summonedHeroList.Add(hero);
            }
        }
        return summonedHeroList;
    }

    public void AddHero(RoleHero newHero)
    {
        // Dictionary.Add throws on a duplicate heroId.
        _heroMap.Add(newHero.heroId, newHero);
    }

    public int SummonedHeroNum
    {
        get { return _summonedHeroList.Count; }
    }

    //放英雄卡到出战列表
    public void AddToMyHeroList(int heroId)
    {
        // An id that is not in the map changes nothing, but the flag refresh and count comparison
        // still run.
        int old_SummonedHeroListCount = _summonedHeroList.Count;
        if (_heroMap.ContainsKey(heroId))
        {
            _heroMap[heroId].OnHeroSummon();
            OnAddHeroToMyHeroList(_heroMap[heroId]);
        }
        RefreshHeroListFlagData();
        int new_SummonedHeroListCount = _summonedHeroList.Count;
        OnSummonedHeroNumChanged(old_SummonedHeroListCount, new_SummonedHeroListCount);
    }

    private void OnAddHeroToMyHeroList(RoleHero hero)
    {
        _summonedHeroList.Add(hero);
        if (hero != null)
        {
            // Removing the handler before adding it keeps a single subscription when the same hero
            // is added again, for example on a second login read.
            hero.OnSteinCharacterModelEvent -= HandleOnSteinCharacterModelEvent;
            hero.OnSteinCharacterModelEvent += HandleOnSteinCharacterModelEvent;
        }
    }

    private void HandleOnSteinCharacterModelEvent(SteinCharacterModelEventType eventType, GameHero model, object param = null)
    {
        switch (eventType)
        {
            // Only item list updates trigger a refresh; other model events are ignored.
            case SteinCharacterModelEventType.ItemListUpdate:
                RefreshHeroListFlagData();
                break;
        }
    }

    #endregion
    #region Equipment
    public void UpdateEquipState()
    {
        foreach (RoleHero hero in _heroMap.Values)
        {
            // Only summoned heroes get their equipment state updated.
            if (hero != null && hero.IsSummoned)
            {
                hero.UpdateEquipState();
            }
        }
    }
    #endregion

    #region Filter
    public List<RoleHero> PositionFilter(HeroPostionFilterType positionFilter)
    {
        return PositionFilter(positionFilter, _heroMap.Values);
    }
    public static List<RoleHero> PositionFilter(HeroPostionFilterType positionFilter, ICollection<RoleHero> heros)
    {
        List<RoleHero> newHeros = new List<RoleHero>();
        foreach (RoleHero hero in heros)
        {
            // A hero is kept when its position bits are a subset of the filter. Example: with
            // filter 0b0110, a hero with 0b0010 ORs to 0b0110 and is kept, while 0b1000 ORs to
            // 0b1110 and is skipped. A hero with no bits set passes any filter.
            if ((hero.PositionFilterType | positionFilter) != positionFilter)
            {
                continue;
            }
            newHeros.Add(hero);
        }
        return newHeros;
    }

    public List<RoleHero> StateFilter(HeroStateFilterType stateFilter)
    {
        return StateFilter(stateFilter, _heroMap.Values);
    }
    public static List<RoleHero> StateFilter(HeroStateFilterType stateFilter, ICollection<RoleHero> heros)
    {
        List<RoleHero> newHeros = new List<RoleHero>();
        foreach (RoleHero hero in heros)
        {
            // Same subset rule as PositionFilter, applied to the state bits.
            if ((hero.StateFilterType | stateFilter) != stateFilter)
            {
                continue;
            }

            newHeros.Add(hero);
        }
        return newHeros;
    }
    #endregion

    public void UpdateHeroExp(int heroId, int level, int exp)
    {
        RoleHero hero = GetHero(heroId);
        if (hero == null)
        {
            Debug.LogError("Do NOT have hero[" + heroId + "]");
            return;
        }
        // Level and exp are stored as given; nothing here checks their range.
        hero.Level = level;
        hero.CurExp = exp;
    }

    public IEnumerator<RoleHero> GetEnumerator()
    {
        return _heroMap.Values.GetEnumerator();
    }

    #region IPending
    public bool HavePending
    {
        get
        {
            // Requires InitHerosPending to have run, since that call creates the container.
            return heroPendingContainer.HavePending;
        }
    }

    private void HandleOnPendingStateChange(bool curValue)
    {
        InvokePendingStateChangeEvent(curValue);
    }

    protected void InvokePendingStateChangeEvent(bool newState)
    {
        if (OnPendingStateChange != null)
        {
            OnPendingStateChange(newState);
        }
    }
    #endregion

    #region 用来表示英雄列表的标志，用于引导.在放英雄进我的英雄列表、升级、升级品质时刷新

    /// <summary>
    /// Gates the whole flag section; reset to false by the constructor and by Release.
    /// </summary>
    private bool _StartGuideListner;

    private bool _haveCanSummonHero;
    private bool _haveCanEquipHero;
    private bool _haveWayToGet;
    private bool _haveCanUpLevelSkillHero;
    private bool _haveCanUpQualityHero;

    //是否有英雄可召唤
    public bool HaveCanSummonHero { get { return _haveCanSummonHero; } }

    //是否有英雄可装备
    public bool HaveCanEquipHero { get { return _haveCanEquipHero; } }

    //是否有缺少玩法的英雄
    public bool HaveWayToGet { get { return _haveWayToGet; } }

    //是否有可升级技能的英雄
    public bool HaveCanUpLevelSkillHero { get { return _haveCanUpLevelSkillHero; } }

    //是否有可升级品质的英雄
    public bool HaveCanUpQualityHero { get { return _haveCanUpQualityHero; } }

    public void StartGuideListner(bool isStart)
    {
        // Acts only while the listener is off. Once it has been started, later calls with either
        // value are ignored until Release resets the gate.
        if (!_StartGuideListner)
        {
            _StartGuideListner = isStart;
            // With true, the flags are computed right away, so they are valid before any item or
            // point event arrives.
            if(isStart)
                RefreshHeroListFlagData();
            AddListner_AboutHeroList(isStart);
        }
    }

    public void RefreshHeroListFlagData()
    {
        if (!_StartGuideListner)
        {
            return;
        }
        // These flags are cleared and recomputed over every hero. Each flag notifies GuideSystem
        // once per refresh, at the first hero that meets it.
        _haveCanSummonHero = false;
        _haveCanEquipHero =false;
        _haveCanUpLevelSkillHero = false;
        _haveCanUpQualityHero = false;

        foreach (RoleHero hero in _heroMap.Values)
        {
            if (!_haveCanSummonHero)
            {
                if (!hero.IsSummoned && hero.IsCanSummon)
                {
                    _haveCanSummonHero = true;
                    GuideSystem.GetInstance().OnHaveCanSummonHero();
                }
            }
            if (!_haveCanEquipHero)
            {
                if (hero.IsSummoned)
                {
                    if (hero.FindCanEquip() != null)
                    {
                        _haveCanEquipHero = true;
                        GuideSystem.GetInstance().OnHaveCanEquipHero();
                    }
                }
            }

            if(!_haveWayToGet){
                if (hero.IsSummoned)
                {
                    if (hero.FindWayToGet() != null)
                    {
                        _haveWayToGet = true;
                        GuideSystem.GetInstance().OnWayToGet();
                    }
                }
            }

            if (!_haveCanUpQualityHero)
            {
                if (hero.IsSummoned)
                {
                    if (hero.CanUpLevelQuality)
                    {
                        _haveCanUpQualityHero = true;
                        GuideSystem.GetInstance().OnHaveCanUpQualityHero();
                    }
                }
            }

            if (!_haveCanUpLevelSkillHero)
            {
                if (hero.IsSummoned)
                {
                    if (hero.skillList.FindCanUpgradeSkill() != null)
                    {
                        _haveCanUpLevelSkillHero = true;
                        GuideSystem.GetInstance().OnHaveCanUpLvSkillHero();
                    }
                }
            }

            // The loop stops early once these four flags are all set.
            if (_haveCanSummonHero && _haveCanEquipHero && _haveCanUpQualityHero && _haveCanUpLevelSkillHero)
            {
                break;
            }
        }
    }


    #region  监听

    private void AddListner_AboutHeroList(bool isAdd)
    {
        if (isAdd)
        {
            // Both hooks are reached through GameRolePlayer.GetInstance() rather than through
            // _owner.
            GameRolePlayer.GetInstance().itemManager.OnItemNumChange += OnSoulNumChangedHandler;
            GameRolePlayer.GetInstance().skillPonitManager.OnPointChange += HandleOnPointChange;
        }
        else
        {
            GameRolePlayer.GetInstance().itemManager.OnItemNumChange -= OnSoulNumChangedHandler;
            GameRolePlayer.GetInstance().skillPonitManager.OnPointChange -= HandleOnPointChange;
        }
    }
    private void OnSoulNumChangedHandler(int itemId, int num)
    {
        // An item count change can alter what a summoned hero can equip, so equip state is updated
        // before the flags are recomputed.
        UpdateEquipState();
        RefreshHeroListFlagData();
    }
    private void HandleOnPointChange(sbyte evt, int curValue)
    {
        switch (evt)
        {
            // Only point updates and the full event trigger a refresh.
            case PointManager.Evt_UpdatePoint:
            case PointManager.Evt_Full:
                RefreshHeroListFlagData();
                break;
            default:
                break;            
        }
    }
    #endregion

    #endregion

    //引导
    public void OnSummonedHeroNumChanged(int oldValue, int newValue)
    {
        // Equal values are not reported.
        if (oldValue != newValue)
        {
            GuideSystem.GetInstance().OnSummonedHeroNumChanged(oldValue, newValue);
        }
    }

    public void ThrowGuideHeroInitNumEvt()
    {
        int newValue = _summonedHeroList.Count;
        // Reports the current summoned count as a change from 0, so a count of 0 sends nothing.
        OnSummonedHeroNumChanged(0, newValue);
    }

    public void PrintHeros()
    {
        StringBuilder sb = new StringBuilder();
        foreach(var hero in _heroMap.Values){
            // Debug output, one line per hero in map order.
            sb.AppendLine("HERO ["+hero.heroId+"]["+hero.heroName+"]");
        }
        UnityEngine.Debug.Log(sb.ToString());
    }
}
