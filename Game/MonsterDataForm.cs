/*
 * Reads monster rows whose hero line-up is packed into one text column, keeps them by id, and
 * serves them from one lazily created instance. InternalProcessData also reads dropNumArray, which
 * InternalGetClientData leaves at its default. Both readers hand heroListStr to ParseHeroList,
 * which splits it into per-hero entries for ParseHeroData.
 */
using System;
using System.Collections.Generic;

public class MonsterDataForm : ASteinDataForm
{
    private MonsterDataForm()
    { }

    private static MonsterDataForm _instance = null;
    protected Dictionary<int, IClientData> _dataMap = new Dictionary<int, IClientData>();

    public static MonsterDataForm GetInstance()
    {
        if( _instance == null )
        {
            _instance = new MonsterDataForm();
        }
        return _instance;
    }

    // data key name
    public override string ItemKeyName
    { get { return "id"; } }

    public override SteinClientDataSource DataSource
    { get { return SteinClientDataSource.file_southern; } }

    public override IClientData InternalGetClientData( string[] keyNames, string[] keyValues )
    {
        // ItemKeyName is "id", so key and monsterId are read from the same column and hold the
        // same number.
        MonsterData tmpData =  new MonsterData()
        {
            key = ReadInt(ItemKeyName),
            monsterId = ReadInt("id"),
            monsterName = ReadUTF8("monsterName"),
            heroList = ParseHeroList(ReadUTF8("heroListStr")),
            propertyIncreaseValue = ReadFloat("propertyIncrease"),
            initEnergy = ReadInt("initialEnergy"),
        };
        return tmpData;
    }

    public override IClientData InternalProcessData()
    {
        MonsterData tmpData =  new MonsterData()
        {
            key = ReadInt(ItemKeyName),
            monsterId = ReadInt("id"),
            monsterName = ReadUTF8("monsterName"),
            heroList = ParseHeroList(ReadUTF8("heroListStr")),
            dropNumArray = ReadIdList("dropNumArray", ','),
            propertyIncreaseValue = ReadFloat("propertyIncrease"),
            initEnergy = ReadInt("initialEnergy"),
        };
        return tmpData;
    }

    protected override void InitAllData()
    {
        List<IClientData> dataList = LoadAll();

        for( int i = 0; i < dataList.Count; ++i )
        {
            _dataMap.Add( dataList[i].key, dataList[i] );
        }
    }

    public override void Unload()
    {
        _dataMap.Clear();
    }

    public MonsterData GetData( int id )
    {
        // There is no presence check: an unknown id throws KeyNotFoundException, and a stored
        // record that is not MonsterData comes back as null.
        return _dataMap[id] as MonsterData;
    }

    protected HeroSimpleData[] ParseHeroList( string heroListStr )
    {
        List<HeroSimpleData> heroList = new List<HeroSimpleData>();
        // Expects entries such as "101,3,5,40;102,2,4,38", which gives two heroes. An empty string
        // or a trailing ';' yields an empty segment, and int.Parse in ParseHeroData then throws
        // FormatException.
        string[] heroDataStrs = heroListStr.Split(';');
        foreach( string heroDataStr in heroDataStrs )
        {
            heroList.Add( ParseHeroData( heroDataStr ));
        }

        return heroList.ToArray();
    }

    protected HeroSimpleData ParseHeroData( string heroDataStr )
    {
        // The fields are heroId, quality, starLevel and level, in that order. Fewer than four
        // fields throws IndexOutOfRangeException, and a quality or star above 127 throws
        // OverflowException from sbyte.Parse.
        string[] heroDataNumStrArray = heroDataStr.Split(',');
        return new HeroSimpleData { heroId = int.Parse(heroDataNumStrArray[0]),
            quality = sbyte.Parse(heroDataNumStrArray[1]), 
            starLevel = sbyte.Parse(heroDataNumStrArray[2]), 
            level = short.Parse(heroDataNumStrArray[3]) };
    }
}
