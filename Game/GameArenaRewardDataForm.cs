/*
 * Loads arena reward rows from a CFG source into a map keyed by id; each row holds a rank range
 * and a parsed list of rewards. Both row builders read id, minRank and maxRank, then hand the
 * rewardInfo text to ReadReward, which turns it into typed reward entries. InitAllData fills the
 * map from LoadAll. GetAll hands out the map itself, so callers see and share its live contents.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameArenaRewardDataForm : ASteinDataForm
{
    private static GameArenaRewardDataForm _instance;

    protected Dictionary<int, ArenaRewardData> _dataMap = new Dictionary<int, ArenaRewardData>();

    private GameArenaRewardDataForm()
    { }

    public override string ItemKeyName
    {
        get { return "id"; }
    }

    public override SteinClientDataSource DataSource
    {
        get { return SteinClientDataSource.CFG; }
    }

    public static GameArenaRewardDataForm GetInstance()
    {
        if (null == _instance)
        {
            _instance = new GameArenaRewardDataForm();
        }
        return _instance;
    }

    public override IClientData InternalGetClientData(string[] keyNames, string[] keyValues)
    {
        ArenaRewardData data = new ArenaRewardData();
        data.id = ReadInt("id");
        data.minRank = ReadInt("minRank");
        data.maxRank = ReadInt("maxRank");

        data.rewardArr = ReadReward("rewardInfo");

        return data;
    }

    public override IClientData InternalProcessData()
    {
        ArenaRewardData data = new ArenaRewardData();
        data.id = ReadInt("id");
        data.minRank = ReadInt("minRank");
        data.maxRank = ReadInt("maxRank");

        data.rewardArr = ReadReward("rewardInfo");

        return data;
    }

    protected override void InitAllData()
    {
        List<IClientData> rawDataList = LoadAll();
        foreach (IClientData data in rawDataList)
        {
            ArenaRewardData arenaReward = data as ArenaRewardData;

            // A repeated id replaces the earlier row instead of throwing, so the last row read for
            // an id wins.
            if (_dataMap.ContainsKey(arenaReward.id))
            {
                _dataMap[arenaReward.id] = arenaReward;
            }
            else
            {
                _dataMap.Add(arenaReward.id, arenaReward);
            }
        }
    }

    public override void Unload()
    {
        _dataMap.Clear();
    }

    public Dictionary<int, ArenaRewardData> GetAll()
    {
        return _dataMap;
    }

    public ArenaRewardData GetData(int key)
    {
        if (_dataMap.ContainsKey(key))
        {
            return _dataMap[key];
        }
        Debug.LogError("ArenaRewardData: have no data key[" + key + "]");
        return null; 
    }

    /// <summary>
    /// Parses text such as "1,100,5;2,200,1" into one entry per ';' piece, reading each piece as
    /// reward type, id and count in that order.
    /// </summary>
    private ArenaRewardItemData[] ReadReward(string str)
    {
        string rewardStr = ReadUTF8(str);

        // Empty entries, such as after a trailing ';', are skipped; an empty field gives no entries.
        string[] rewards = rewardStr.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);

        // A field with no pieces gives null rather than an empty array, so callers get null when
        // there are no rewards.
        if (rewards == null 
            || rewards.Length < 1)
            return null;

        ArenaRewardItemData[] dataArr = new ArenaRewardItemData[rewards.Length];

        for (int i = 0; i < rewards.Length; i++)
        {
            string[] reward = rewards[i].Split(new char[] { ',' });

            ArenaRewardItemData data = new ArenaRewardItemData();
            // The type text must parse as a byte (0 to 255) and is narrowed to sbyte before the
            // enum cast, so values up to 127 keep their number.
            data.rewardType = (RewardID)(sbyte)byte.Parse(reward[0]);
            // A piece with fewer than three comma parts throws IndexOutOfRangeException, and
            // non-numeric text throws FormatException; neither is caught in this method.
            data.id = int.Parse(reward[1]);
            data.number = int.Parse(reward[2]);

            dataArr[i] = data;
        }

        return dataArr;
    }
}
