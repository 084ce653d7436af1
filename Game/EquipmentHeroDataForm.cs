/*
 * Loads the table that links an outfit id to the heroes allowed to equip it, each with a quality,
 * from the RES source into a map keyed by that id. Each row's heroList text holds comma-separated
 * pairs that are parsed into HeroSimpleData entries. InitAllData fills the map from LoadAll.
 * OutfitForm reads it through GetData while parsing outfit rows, so the map needs to be filled
 * before outfit rows are read.
 */
using System;
using System.Collections.Generic;


public class EquipmentHeroDataForm : ASteinDataForm
{
    private static EquipmentHeroDataForm _instance = null;

    private EquipmentHeroDataForm() { }

    protected Dictionary<int, EquipmentHeroData> _dataMap = new Dictionary<int, EquipmentHeroData>();


    public static EquipmentHeroDataForm GetInstance()
    {
        if(_instance == null)
        {
            _instance = new EquipmentHeroDataForm();
        }

        return _instance;
    }

    public override IClientData InternalGetClientData(String[] keyNames, String[] keyValues)
    {
        EquipmentHeroData data = new EquipmentHeroData();

        // The outfitId column serves both as the lookup key and as the stored heroId.
        data.heroId = data.key = this.ReadInt(this.ItemKeyName);

        List<HeroSimpleData> list = new List<HeroSimpleData>();
        String heroStr = this.ReadUTF8("heroList");
        String []s = SteinGeneralUtils.SpliteString(heroStr, ',');

        // Values are read in pairs, hero id then quality: "101,3,102,5" gives (101,3) and (102,5),
        // so the text must hold an even number of values.
        for(int i=0;i < s.Length;)
        {
            HeroSimpleData d = new HeroSimpleData();
            d.heroId = int.Parse(s[i++]);
            d.quality = sbyte.Parse(s[i++]);
            list.Add(d);
        }

        data.heroArry = list.ToArray();

        return data;
    }

    public override IClientData InternalProcessData()
    {
        EquipmentHeroData data = new EquipmentHeroData();

        data.heroId = data.key = this.ReadInt(this.ItemKeyName);

        List<HeroSimpleData> list = new List<HeroSimpleData>();
        String heroStr = this.ReadUTF8("heroList");
        // An empty or missing list skips parsing and leaves heroArry as an empty array.
        if(!String.IsNullOrEmpty(heroStr))
        {
            String []s = SteinGeneralUtils.SpliteString(heroStr, ',');
            for(int i=0;i < s.Length;)
            {
                HeroSimpleData d = new HeroSimpleData();
                d.heroId = int.Parse(s[i++]);
                d.quality = sbyte.Parse(s[i++]);
                list.Add(d);
            }
        }
        data.heroArry = list.ToArray();

        return data;
    }

    protected override void InitAllData()
    {
        List<IClientData> datas = this.LoadAll();
        // Keys must be unique, because Dictionary.Add throws on a repeated outfit id.
        foreach (EquipmentHeroData data in datas)
        {
            _dataMap.Add(data.key, data);
            
        }
    }

    public override void Unload()
    {
        _dataMap.Clear();
    }

    /// <summary>
    /// Throws KeyNotFoundException for an unknown id rather than returning null.
    /// </summary>
    public EquipmentHeroData GetData(int id)
    {
        return _dataMap[id];
    }

    public override SteinClientDataSource DataSource
    {
        get { return SteinClientDataSource.RES; }
    }

    public override string ItemKeyName
    {
        get
        {
            return "outfitId";
        }
    }

   
}
