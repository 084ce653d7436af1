/*
 * Builds quest records from rows, resolving text ids through GameUILangDataForm, the go-to link
 * through Navigation and the completion rule through ParseFinishCondition. It keeps them by key in
 * one lazily created instance. Both readers use the same initializer, so a new column must go into
 * both. InitAllData stores LoadAll's records with the last duplicate winning, GetData and GetAll
 * read the map, and Unload clears it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class QuestDataForm : ASteinDataForm
{
    private QuestDataForm()
    { }

    private static QuestDataForm _instance = null;
    protected Dictionary<int, QuestData> _dataMap = new Dictionary<int, QuestData>();

    // data key name
    public override string ItemKeyName
    { get { return "id"; } }

    public override SteinClientDataSource DataSource
    { get { return SteinClientDataSource.file_eastren; } }

    public static QuestDataForm GetInstance()
    {
        if( _instance == null )
        {
            _instance = new QuestDataForm();
        }
        return _instance;
    }

    public override IClientData InternalGetClientData( string[] keyNames, string[] keyValues )
    {
        QuestData tempData =  new QuestData()
        { 
            Id = ReadInt("id"),
            groupId = ReadInt("groupId"),
            Name = GameUILangDataForm.GetInstance().GetString( ReadInt("questName") ),
            Des =  GameUILangDataForm.GetInstance().GetString( ReadInt("description") ),
            RewardStr = ReadUTF8("rewardId"),
            link = Navigation.GetInstance().ParseNavigationNode(ReadUTF8("goTolink")),
            NextId = ReadInt("nextQuestId"),
            IconId = ReadInt( "iconId" ),
            condition = ParseFinishCondition(ReadUTF8("conditionInfo")),
        };
        return tempData;
    }
    
    public override IClientData InternalProcessData()
    {
        QuestData tempData =  new QuestData()
        { 
            Id = ReadInt("id"),
            groupId = ReadInt("groupId"),
            Name = GameUILangDataForm.GetInstance().GetString( ReadInt("questName") ),
            Des =  GameUILangDataForm.GetInstance().GetString( ReadInt("description") ),
            RewardStr = ReadUTF8("rewardId"),
            link = Navigation.GetInstance().ParseNavigationNode(ReadUTF8("goTolink")),
            NextId = ReadInt("nextQuestId"),
            IconId = ReadInt( "iconId" ),
            condition = ParseFinishCondition(ReadUTF8("conditionInfo")),
        };
        return tempData;
    }

    /// <summary>
    /// The format is a ConditionType member name followed by integer arguments. A name followed by
    /// ",3,5" gives args [3, 5], and a name alone gives an empty array. Null or empty text means no
    /// condition and returns null.
    /// </summary>
    private FinishCondition ParseFinishCondition(string str)
    {
        if( string.IsNullOrEmpty(str) )
        {
            return null;
        }
        string[] strArray = str.Split(',');
        // Enum.Parse is case-sensitive here and throws ArgumentException for an unknown name; it
        // also accepts a numeric string.
        ConditionType type = (ConditionType)Enum.Parse(typeof(ConditionType), strArray[0]);
        int[] args = new int[strArray.Length - 1];
        for ( int i = 1, len = strArray.Length; i < len ; i++ )
        {
            // int.Parse throws FormatException on a blank argument, so an empty slot between two
            // commas stops loading.
            args[i-1] = int.Parse(strArray[i]);
        }
        return new FinishCondition( type, args );
    }

    protected override void InitAllData()
    {
        List<IClientData> dataList = LoadAll();

        for (int i = 0; i < dataList.Count; ++i)
        {
            QuestData tempData = dataList[i] as QuestData;

            // A repeated key replaces the earlier quest.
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
	/// Returns the live map, so caller edits change what GetData sees.
	/// </summary>
	public Dictionary<int, QuestData> GetAll()
	{
		return _dataMap;
	}

    public QuestData GetData( int key )
    {
        if( _dataMap.ContainsKey(key) )
        {
            return _dataMap[key];
        }
        else
        {
            Debug.LogError("QuestDataForm: have no data key[" + key + "]");
            return null;
        }
    }
}
