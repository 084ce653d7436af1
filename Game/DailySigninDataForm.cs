/*
 * Loads daily sign-in rows keyed by day and serves them through one lazily created instance. Both
 * row readers build the same DailySigninData from the current row. InitAllData collects LoadAll's
 * records into _dataMap, GetData and GetAll read that map, and Unload empties it while keeping the
 * instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailySigninDataForm : ASteinDataForm
{
    private DailySigninDataForm()
    { }

    private static DailySigninDataForm _instance = null;
    /// <summary>
    /// InitAllData fills this cache and Unload empties it. GetAll hands out this same object, so
    /// edits a caller makes to it change what GetData returns.
    /// </summary>
    protected Dictionary<int, DailySigninData> _dataMap = new Dictionary<int, DailySigninData>();

    // data key name
    public override string ItemKeyName
    { get { return "day"; } }

    public override SteinClientDataSource DataSource
    { get { return SteinClientDataSource.file_eastren; } }

    public static DailySigninDataForm GetInstance()
    {
        if( _instance == null )
        {
            _instance = new DailySigninDataForm();
        }
        return _instance;
    }

    public override IClientData InternalGetClientData( string[] keyNames, string[] keyValues )
    {
        DailySigninData tempData = new DailySigninData(); 
        tempData.key = tempData.day = ReadInt("day");
        tempData.dailyRewards = ReadIdList("rewardInfo", ',');
        tempData.isDoubleRewards = ReadInt("multiple");
        tempData.vipLevelRequest = ReadInt("needVipLevel");
        
        return tempData;
    }
    
    public override IClientData InternalProcessData()
    {
        DailySigninData tempData = new DailySigninData(); 
        tempData.key = tempData.day = ReadInt("day");
        tempData.dailyRewards = ReadIdList("rewardInfo", ',');
        tempData.isDoubleRewards = ReadInt("multiple");
        tempData.vipLevelRequest = ReadInt("needVipLevel");
        return tempData;
    }

    protected override void InitAllData()
    {
        List<IClientData> dataList = LoadAll();

        for (int i = 0; i < dataList.Count; ++i)
        {
            DailySigninData tempData = dataList[i] as DailySigninData;

            // key and day are set from the same "day" column, so checking key and writing day
            // address one entry. A repeated day replaces the earlier row, so the last row read
            // wins.
            if( _dataMap.ContainsKey(tempData.key) )
            {
                _dataMap[tempData.day] = tempData;
            }
            else
            {
                _dataMap.Add( tempData.day, tempData );
            }
        }
    }

    public override void Unload()
    {
        _dataMap.Clear();
    }

    public Dictionary<int, DailySigninData> GetAll()
    {
        return _dataMap;
    }

    public DailySigninData GetData(int key)
    {
        if (_dataMap.ContainsKey(key))
        {
            return _dataMap[key];
        }
        else
        {
            // An unknown day logs an error and yields null, so callers must check the result
            // before using it.
            Debug.LogError("DailySigninData: have no data key[" + key + "]");
            return null;
        }
    }
}
