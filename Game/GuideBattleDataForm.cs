/*
 * Loads guide battle hero rows from a CFG source into a map keyed by hero id, and serves them one
 * at a time or as a list. Both row builders read hero id, camp, quality, star level, level and the
 * raw propertyAddition text, and set key and heroId from the same column. GetData and GetAll read
 * only the map, so InitAllData has to run before either of them returns data.
 */
using System.Collections.Generic;

public class GuideBattleDataForm : ASteinDataForm
{
    private static GuideBattleDataForm _instance;
    protected Dictionary<int, GuideBattleData> _dataMap = new Dictionary<int, GuideBattleData>();

    private GuideBattleDataForm() { }

    public override string ItemKeyName
    {
        get { return "heroId"; }
    }

    public override SteinClientDataSource DataSource
    {
        get { return SteinClientDataSource.CFG; }
    }

    public static GuideBattleDataForm GetInstance()
    {
        if (null == _instance)
        {
            _instance = new GuideBattleDataForm();
        }
        return _instance;
    }

    public override IClientData InternalGetClientData(string[] keyNames, string[] keyValues)
    {
        GuideBattleData data = new GuideBattleData();

        data.key = data.heroId = ReadInt("heroId");
        data.camp = (CharacterCampType)ReadByte("camp");
        data.quality = ReadByte("quality");
        data.starLevel = ReadByte("starLevel");
        data.propertyAddition = ReadUTF8("propertyAddition");
        data.level = ReadByte("level");

        return data;
    }

    public override IClientData InternalProcessData()
    {
        GuideBattleData data = new GuideBattleData();

        data.key = data.heroId = ReadInt("heroId");
        data.camp = (CharacterCampType)ReadByte("camp");
        data.quality = ReadByte("quality");
        data.starLevel = ReadByte("starLevel");
        data.propertyAddition = ReadUTF8("propertyAddition");
        data.level = ReadByte("level");

        return data;
    }

    public List<GuideBattleData> GetAll()
    {
        // Returns a new list copied from the map's values, so callers can change the list without
        // touching the map; the order is the dictionary's enumeration order.
        List<GuideBattleData> result = new List<GuideBattleData>(_dataMap.Values);
        return result;
    }

    protected override void InitAllData()
    {
        List<IClientData> tempDataList = LoadAll();
        {
            foreach (IClientData data in tempDataList)
            {
                // A repeated hero id makes Add throw.
                _dataMap.Add(data.key, data as GuideBattleData);
            }
        }
    }

    public override void Unload()
    {
        _dataMap.Clear();
    }

    public GuideBattleData GetData(int id)
    {
        if (_dataMap.ContainsKey(id))
        {
            return _dataMap[id];
        }
        // A miss is logged as a plain message, not as an error, and returns null.
        UnityEngine.Debug.Log("Get guide battle data [" + id + "] Failed");

        return null;
    }
}
