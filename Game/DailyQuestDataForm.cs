/*
 * Reads the daily quest table into an int-keyed dictionary behind one lazily created shared
 * instance. Both reader overrides build the same DailyQuestData. Text ids are resolved through
 * GameUILangDataForm, and the "goTolink" text is parsed into a navigation node by Navigation while
 * the row loads. InitAllData copies the rows from LoadAll into _dataMap, GetAll and GetData read
 * from that map, and Unload clears it, so lookups return null until the map is filled.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads daily quests keyed by "id"; the reward string is kept raw for parsing later.
/// </summary>
public class DailyQuestDataForm : ASteinDataForm
{
    /// <summary>
    /// Private, so instances come only from GetInstance.
    /// </summary>
    private DailyQuestDataForm()
    { }

    private static DailyQuestDataForm _instance = null;
    /// <summary>
    /// The only state shared by the load, lookup and unload methods.
    /// </summary>
    protected Dictionary<int, DailyQuestData> _dataMap = new Dictionary<int, DailyQuestData>();

    // data key name
    public override string ItemKeyName
    { get { return "id"; } }

    public override SteinClientDataSource DataSource
    { get { return SteinClientDataSource.file_eastren; } }

    public static DailyQuestDataForm GetInstance()
    {
        // Created on first use with no locking, so the first call should come from one thread.
        if( _instance == null )
        {
            _instance = new DailyQuestDataForm();
        }
        return _instance;
    }

    /// <summary>
    /// This mirrors InternalProcessData field for field, so a change to one reader must be copied
    /// to the other.
    /// </summary>
    public override IClientData InternalGetClientData( string[] keyNames, string[] keyValues )
    {
        // MaxTimes comes from the "count" column read as a signed byte, and the navigation link is
        // parsed now rather than when the quest is used.
        DailyQuestData tempData =  new DailyQuestData()
        { 
            Id = ReadInt("id"),
            Name = GameUILangDataForm.GetInstance().GetString( ReadInt("name") ),
            Des = GameUILangDataForm.GetInstance().GetString( ReadInt("description") ),
            RewardStr = ReadUTF8("rewardInfo"),
            MaxTimes = ReadSByte("count"),
            IconId = ReadInt( "iconId" ),
            link = Navigation.GetInstance().ParseNavigationNode(ReadUTF8("goTolink")),
        };
        return tempData;
    }
    
    public override IClientData InternalProcessData()
    {
        DailyQuestData tempData =  new DailyQuestData()
        { 
            Id = ReadInt("id"),
            Name = GameUILangDataForm.GetInstance().GetString( ReadInt("name") ),
            Des = GameUILangDataForm.GetInstance().GetString( ReadInt("description") ),
            RewardStr = ReadUTF8("rewardInfo"),
            MaxTimes = ReadSByte("count"),
            IconId = ReadInt( "iconId" ),
            link = Navigation.GetInstance().ParseNavigationNode(ReadUTF8("goTolink")),
        };
        return tempData;
    }

    protected override void InitAllData()
    {
        // If this runs again without Unload, existing entries are kept and rows with matching keys
        // replace them.
        List<IClientData> dataList = LoadAll();

        for (int i = 0; i < dataList.Count; ++i)
        {
            DailyQuestData tempData = dataList[i] as DailyQuestData;

            // Repeated keys do not throw; the last row read is the one kept.
            if( _dataMap.ContainsKey(tempData.key) )
            {
                _dataMap[tempData.key] = tempData;
            }
            else
            {
                _dataMap.Add( tempData.key, tempData );
            }
        }
    }

    public override void Unload()
    {
        // Only the data is cleared, so the instance can be filled again.
        _dataMap.Clear();
    }
	
	/// <summary>
	/// Returns the live map; callers should not change it.
	/// </summary>
	public Dictionary<int, DailyQuestData> GetAll()
	{
		return _dataMap;
	}

    /// <summary>
    /// Returns null for a missing key, so callers must check for null.
    /// </summary>
    public DailyQuestData GetData( int key )
    {
        // Checking first means an unknown key logs an error instead of throwing
        // KeyNotFoundException.
        if( _dataMap.ContainsKey(key) )
        {
            return _dataMap[key];
        }
        else
        {
            Debug.LogError("DailyQuestData: have no data key[" + key + "]");
            return null;
        }
    }
}
