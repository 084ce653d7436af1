/*
 * Loads per-item enchant stat rows, drops items that cannot be enchanted, and keeps the rest by
 * key in one lazily created instance. Both row readers delegate to ReadProperty, so the field
 * mapping lives in one place. InitAllData filters and stores LoadAll's records, GetData and GetAll
 * read the stored map, and Unload clears it.
 */
using System.Collections.Generic;

public class OutFitEnchantForm : ASteinDataForm
{
    private OutFitEnchantForm()
    { }

    private static OutFitEnchantForm _instance = null;
    protected Dictionary<int, OutFitEnchantData> _dataMap = new Dictionary<int, OutFitEnchantData>();

    // data key name
    public override string ItemKeyName
    { get { return "goodsId"; } }

    public override SteinClientDataSource DataSource
    { get { return SteinClientDataSource.file_eastren; } }

    public static OutFitEnchantForm GetInstance()
    {
        if( _instance == null )
        {
            _instance = new OutFitEnchantForm();
        }
        return _instance;
    }

    public override IClientData InternalGetClientData( string[] keyNames, string[] keyValues )
    {
        OutFitEnchantData tempData =  new OutFitEnchantData();
        ReadProperty(tempData);
        return tempData;
    }

    public override IClientData InternalProcessData()
    {
        OutFitEnchantData tempData =  new OutFitEnchantData();
        ReadProperty(tempData);
        return tempData;
    }

  
    /// <summary>
    /// Fills every stat on the given record from the current row. Several fields are named
    /// differently from their columns (physicalArmor comes from PreventPhiDef, for example), so
    /// renaming a column means editing the string here, not the field.
    /// </summary>
    private void ReadProperty(OutFitEnchantData outfitData)
    {
        outfitData.goodsId = ReadInt("goodsId");
        outfitData.maxEnchantLevel = ReadInt("maxEnchantLevel");
        outfitData.basicPower = ReadFloat("Power");
        outfitData.basicAgility = ReadFloat("Agility");
        outfitData.basicBrains = ReadFloat("Brains");
        outfitData.maxHp = ReadFloat("MaxHp");
        outfitData.physicalAtk = ReadFloat("PhiAtt");
        outfitData.magicAtt = ReadFloat("MagAtt");
        outfitData.physicialDef = ReadFloat("PhiDef");
        outfitData.magicDef = ReadFloat("MagDef");
        outfitData.hpRecover = ReadFloat("HpRecover");
        outfitData.mpRecover = ReadFloat("MpRecover");
        outfitData.evade = ReadFloat("Evade");
        outfitData.physicalCrit = ReadFloat("PhiCrit");
        outfitData.magicCrit = ReadFloat("MagCrit");
        outfitData.physicalArmor = ReadFloat("PreventPhiDef");
        outfitData.magicResistance = ReadFloat("PreventMagDef");
        outfitData.magReduceRate = ReadFloat("MagReduceRate");
        outfitData.damageReductionRate = ReadFloat("DamageReduceRate");
        outfitData.magReduce = ReadFloat("MagReduce");
        outfitData.damageReduction = ReadFloat("DamageReduce");
        outfitData.heal = ReadFloat("Heal");
        outfitData.mpDecrease = ReadFloat("MpDec");
        outfitData.speed = ReadFloat("Speed");
        outfitData.attackIntervalModifier = ReadFloat("AttSpeedAddRate");
        outfitData.vampire = ReadFloat("XiXue");
        outfitData.hit = ReadFloat("Hit");
    }

    protected override void InitAllData()
    {
        List<IClientData> dataList = LoadAll();

        for (int i = 0; i < dataList.Count; ++i) {
            OutFitEnchantData tempData = dataList[i] as OutFitEnchantData;
            // Rows with maxEnchantLevel of 0 or below are skipped entirely. GetData for such an
            // item therefore logs an error and returns null rather than a zero-level record.
            if (tempData.maxEnchantLevel <= 0) {
                continue;
            }

            // A repeated key overwrites the earlier row, so the last row read wins.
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
    /// Returns the live map, not a copy, so changes the caller makes show up in GetData.
    /// </summary>
    public Dictionary<int, OutFitEnchantData> GetAll()
    {
        return _dataMap;
    }

    public OutFitEnchantData GetData( int key )
    {
        if( _dataMap.ContainsKey(key) )
        {
            return _dataMap[key];
        }
        else
        {
            UnityEngine.Debug.LogError("OutFitEnchantForm: have no data key[" + key + "]");
            return null;
        }
    }

}
