/*
 * Singleton holding the VIP table. Construction loads every row, keyed by level, from
 * GameUserVipDataForm. Setting Level looks up and caches that row and raises OnVipDataUpdate.
 * Lookups return null or -1 when nothing matches.
 */
using System.Collections.Generic;

public class VIP{
    #region singleton
    private static VIP _instance;
    private VIP()
    {
        InitVipList();
    }
    public static VIP GetInstance()
    {
        if (_instance == null)
        {
            _instance = new VIP();
        }
        return _instance;
    }
    #endregion

    public event VipDataUpdateDele OnVipDataUpdate;
    protected void InvokeUpdateEvent(GameUserVipData vipData)
    {
        if (OnVipDataUpdate != null)
        {
            OnVipDataUpdate(vipData);
        }
    }

    #region public
    public Dictionary<int, GameUserVipData> VipList
    {
        get
        { return _vipList; }
    }

    public void InitVipList()
    {
        _vipList = GameUserVipDataForm.GetInstance().GetAll();
    }

    public GameUserVipData Find(int vipLevel)
    {
        GameUserVipData vipData;

        // TryGetValue leaves vipData null on a miss, so an unknown level returns null.
        _vipList.TryGetValue(vipLevel , out vipData);

        return vipData;
    }

    /// <summary>
    /// Returns the Level of the first row, in dictionary enumeration order, whose IsOkSate passes,
    /// or -1 when none does or the table is empty.
    /// </summary>
    public sbyte GetVipLevel_OkState(int funId ,sbyte state)
    {
        sbyte levelRetu = -1;
        foreach(GameUserVipData curData in _vipList.Values )
        {
            if(curData.IsOkSate(funId , state))
            {
                levelRetu = curData.Level;
                break;
            }
        }

        return levelRetu;
    }
    #endregion

    #region data 

    /// <summary>
    /// Field initializers run before the constructor body, so InitVipList replaces this empty
    /// dictionary.
    /// </summary>
    private Dictionary<int, GameUserVipData> _vipList = new Dictionary<int, GameUserVipData>();

    private GameUserVipData _curVipData;
    public GameUserVipData CurVipData
    {
        get
        {
            // A null result is not cached as a miss, so each read retries Find until a row exists.
            if (_curVipData == null)
            {
                _curVipData = Find(_level);
            }
            return _curVipData; 
        }
    }

    private sbyte _level;
    public sbyte Level
    {
        get { return _level; }
        set {
            // Setting the same level does nothing; a new level always refreshes the cached row,
            // but the event fires only when a row was found.
            if (_level != value)
            {
                _level = value;
                _curVipData = Find(_level);
                if (_curVipData != null)
                {
                    InvokeUpdateEvent(_curVipData);
                }
            }
        }
    }

    public sbyte MaxLevel
    {
        get { return (sbyte)_vipList.Count; }
    }

    public bool IsFull
    {
        // MaxLevel is the row count, so with 16 rows IsFull is true from level 15 up.
        get { return _level >= MaxLevel - 1; }
    }

    private int _vipExp;
    public int VipExp
    {
        get{ return _vipExp; }
        set{
            if (_vipExp != value)
            {
                _vipExp = value;
            }
        }
    }
    #endregion
}
