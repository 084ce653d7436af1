/*
 * Reads the activity table into an int-keyed dictionary that is reached through one lazily created
 * shared instance. Both reader overrides build the same ActivityData from the current row. They
 * resolve the name and description ids to text and split the difficulty list. InitAllData copies
 * the rows from LoadAll into _dataMap, GetAll and GetData read from that map, and Unload empties
 * it. The map is the only state these calls share, so GetData returns null for every key until
 * InitAllData has filled it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads activities keyed by the "logictype" column, which is read as an sbyte. Texts come from
/// GameUILangDataForm.
/// </summary>
public class ActivityDataForm : ASteinDataForm
{
    /// <summary>
    /// Private, so the only instance is the one GetInstance creates.
    /// </summary>
    private ActivityDataForm()
    { }

    private static ActivityDataForm _instance = null;
    /// <summary>
    /// Filled by InitAllData, emptied by Unload and read by GetAll and GetData.
    /// </summary>
    protected Dictionary<int, ActivityData> _dataMap = new Dictionary<int, ActivityData>();

    // data key name
    public override string ItemKeyName
    { get { return "logictype"; } }

    public override SteinClientDataSource DataSource
    { get { return SteinClientDataSource.file_eastren; } }

    public static ActivityDataForm GetInstance()
    {
        // There is no locking, so the first call should happen on a single thread.
        if( _instance == null )
        {
            _instance = new ActivityDataForm();
        }
        return _instance;
    }

    /// <summary>
    /// This fills the same fields as InternalProcessData, so a column change made here must also be
    /// made there or the two read paths will disagree.
    /// </summary>
    public override IClientData InternalGetClientData( string[] keyNames, string[] keyValues )
    {
        // "name" and "description" hold text ids that are resolved at load time, so
        // GameUILangDataForm must be able to answer while rows are read.
        ActivityData tempData =  new ActivityData()
        { 
            logicType = ReadSByte("logictype"),
            Name = GameUILangDataForm.GetInstance().GetString( ReadInt("name") ),
            Des =  GameUILangDataForm.GetInstance().GetString( ReadInt("description") ),
            RewardStr = ReadUTF8("rewardlist"),
            plotIdList = ReadIdList("difficultylist", ','),
            cdtime = ReadInt("cdtime"),
            consumption = ReadInt("usestamina"),
            plottype = ReadSByte("plottype"),
            maxJoinTimes = ReadInt("jointimes"),
        };
        return tempData;
    }
    
    public override IClientData InternalProcessData()
    {
        ActivityData tempData =  new ActivityData()
        { 
            logicType = ReadSByte("logictype"),
            Name =  GameUILangDataForm.GetInstance().GetString( ReadInt("name") ),
            Des =  GameUILangDataForm.GetInstance().GetString( ReadInt("description") ),
            RewardStr = ReadUTF8("rewardlist"),
            plotIdList = ReadIdList("difficultylist", ','),
            cdtime = ReadInt("cdtime"),
            consumption = ReadInt("usestamina"),
            plottype = ReadSByte("plottype"),
            maxJoinTimes = ReadInt("jointimes"),
        };
        return tempData;
    }

    protected override void InitAllData()
    {
        // If this runs again without Unload, old entries stay and rows with matching keys
        // overwrite them.
        List<IClientData> dataList = LoadAll();

        for (int i = 0; i < dataList.Count; ++i)
        {
            ActivityData tempData = dataList[i] as ActivityData;

            // For a repeated key the last row wins.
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
        // This clears the data but keeps the instance, so the same object can be filled again.
        _dataMap.Clear();
    }
	
	/// <summary>
	/// Returns the live map rather than a copy.
	/// </summary>
	public Dictionary<int, ActivityData> GetAll()
	{
		return _dataMap;
	}

    public ActivityData GetData( int key )
    {
        // The ContainsKey check turns a missing key into a logged error and a null result instead
        // of a KeyNotFoundException.
        if( _dataMap.ContainsKey(key) )
        {
            return _dataMap[key];
        }
        else
        {
            // Returns null for an unknown key; the log text names a different type.
            Debug.LogError("GameUserVipData: have no data key[" + key + "]");
            return null;
        }
    }
}
