/*
 * Reads task rows into TaskData, looking up name and description text in GameUILangDataForm and
 * keeping rewards and navigation as raw strings. It stores the records by key in one lazily
 * created instance. InitAllData fills _dataMap from LoadAll, with later rows replacing earlier
 * ones that share a key; GetData and GetAll read the map and Unload clears it.
 */
using System.Collections.Generic;
using UnityEngine;

public class TaskDataForm : ASteinDataForm
{
    private TaskDataForm()
    { }

    private static TaskDataForm _instance = null;
    protected Dictionary<int, TaskData> _dataMap = new Dictionary<int, TaskData>();

    // data key name
    public override string ItemKeyName
    { get { return "id"; } }

    public override SteinClientDataSource DataSource
    { get { return SteinClientDataSource.file_eastren; } }

    public static TaskDataForm GetInstance()
    {
        if( _instance == null )
        {
            _instance = new TaskDataForm();
        }
        return _instance;
    }

    public override IClientData InternalGetClientData( string[] keyNames, string[] keyValues )
    {
        TaskData tempData =  new TaskData();
        tempData.Id = ReadInt("id");
        tempData.Name =  GameUILangDataForm.GetInstance().GetString( ReadInt("name") );
        tempData.Des = GameUILangDataForm.GetInstance().GetString( ReadInt("description") );
        tempData.RewardStr = ReadUTF8("rewardlist");
        // The navigation text is stored unparsed, unlike in the quest form, so whoever reads
        // nivigateStr has to interpret it.
        tempData.nivigateStr = ReadUTF8("navigation");
        // Logs every row as it is read, on both paths, so the load output grows with the size of
        // the table.
        Debug.Log("ActivityData: ======= Id["+tempData.Id+"] Name["+tempData.Name+"] RewardStr["+tempData.RewardStr+"] difficultyList["+tempData.nivigateStr +"]");
        return tempData;
    }
    
    public override IClientData InternalProcessData()
    {
        TaskData tempData =  new TaskData();
        tempData.Id = ReadInt("id");
        tempData.Name =  GameUILangDataForm.GetInstance().GetString( ReadInt("name") );
        tempData.Des = GameUILangDataForm.GetInstance().GetString( ReadInt("description") );
        tempData.RewardStr = ReadUTF8("rewardlist");
        tempData.nivigateStr = ReadUTF8("navigation");
        Debug.Log("ActivityData: ======= Id["+tempData.Id+"] Name["+tempData.Name+"] RewardStr["+tempData.RewardStr+"] difficultyList["+tempData.nivigateStr +"]");
        return tempData;
    }

    protected override void InitAllData()
    {
        List<IClientData> dataList = LoadAll();

        for (int i = 0; i < dataList.Count; ++i)
        {
            TaskData tempData = dataList[i] as TaskData;

            // The last row read with a given key wins.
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
        _dataMap.Clear();
    }
	
	/// <summary>
	/// Returns the live map rather than a copy.
	/// </summary>
	public Dictionary<int, TaskData> GetAll()
	{
		return _dataMap;
	}

    public TaskData GetData( int key )
    {
        if( _dataMap.ContainsKey(key) )
        {
            return _dataMap[key];
        }
        else
        {
            // An unknown key logs an error and returns null, so callers must check the result.
            Debug.LogError("GameUserVipData: have no data key[" + key + "]");
            return null;
        }
    }
}
