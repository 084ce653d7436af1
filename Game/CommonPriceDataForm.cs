/*
 * Loads price rows into a singleton dictionary keyed by each row's count column, with one price
 * field per column. Both parsing overrides build the same CommonPriceData from the current row.
 * InitAllData takes the records from LoadAll and files each one under its times value, and Unload
 * empties the map again.
 */
using System.Collections.Generic;
using UnityEngine;

public class CommonPriceDataForm : ASteinDataForm
{
    public const int MaxPayTimes = 30; //最大付费购买次数

    private static CommonPriceDataForm _instance;
    protected Dictionary<int, CommonPriceData> _dataMap = new Dictionary<int, CommonPriceData>();

    private CommonPriceDataForm()
    {
    }

    public override string ItemKeyName
    {
        get
        {
            return "count";
        }
    }

    public override SteinClientDataSource DataSource
    {
        get
        {
            return SteinClientDataSource.Game;
        }
    }

    public static CommonPriceDataForm GetInstance()
    {
        if (_instance == null)
        {
            _instance = new CommonPriceDataForm();
        }
        return _instance;
    }

    /// <summary>
    /// Reads the current row. The count column feeds both key and times, so the record's key and
    /// the dictionary key agree. The coinsPrice and pvpBuyNumPrice columns land in coinPrice and
    /// arenaBuyChallengeTimesPrice.
    /// </summary>
    public override IClientData InternalGetClientData(string[] keyNames, string[] keyValues)
    {
        CommonPriceData data = new CommonPriceData();
        data.key = data.times = base.ReadInt("count");
        data.coinPrice =base.ReadInt("coinsPrice");
        data.bossPlotPrice =base.ReadInt("bossPlotPrice");
        data.powerPrice =base.ReadInt("powerPrice");
        data.skillPointPrice =base.ReadInt("skillPointPrice");
        data.PVPShopPrice =base.ReadInt("pvpShopPrice");
        data.arenaBuyChallengeTimesPrice =base.ReadInt("pvpBuyNumPrice");
        data.shopPrice =base.ReadInt("shopPrice");
        data.yuanzhenShopPrice =base.ReadInt("yuanzhenShopPrice");
        data.MineFindPrice =base.ReadInt("mineFindPrice");
        data.goblinShopPrice =base.ReadInt("goblinShopPrice");
        data.blackMarketPrice =base.ReadInt("blackMarketPrice");

        return data;
    }

    /// <summary>
    /// Builds exactly the same record as InternalGetClientData, so the two stay interchangeable
    /// only while their column lists match.
    /// </summary>
    public override IClientData InternalProcessData()
    {
        CommonPriceData data = new CommonPriceData();
        data.key = data.times = base.ReadInt("count");
        data.coinPrice =base.ReadInt("coinsPrice");
        data.bossPlotPrice =base.ReadInt("bossPlotPrice");
        data.powerPrice =base.ReadInt("powerPrice");
        data.skillPointPrice =base.ReadInt("skillPointPrice");
        data.PVPShopPrice =base.ReadInt("pvpShopPrice");
        data.arenaBuyChallengeTimesPrice =base.ReadInt("pvpBuyNumPrice");
        data.shopPrice =base.ReadInt("shopPrice");
        data.yuanzhenShopPrice =base.ReadInt("yuanzhenShopPrice");
        data.MineFindPrice =base.ReadInt("mineFindPrice");
        data.goblinShopPrice =base.ReadInt("goblinShopPrice");
        data.blackMarketPrice =base.ReadInt("blackMarketPrice");
        return data;
    }

    /// <summary>
    /// Duplicate counts do not throw: a later row with the same times replaces the earlier one.
    /// Every loaded item must be a CommonPriceData, because the as cast gives null for any other
    /// type.
    /// </summary>
    protected override void InitAllData()
    {
        List<IClientData> list = LoadAll();
        foreach (IClientData item in list)
        {
            var data = item as CommonPriceData;
            if (_dataMap.ContainsKey(data.times))
                _dataMap[data.times] = data;
            else
                _dataMap.Add(data.times, data);
        }
    }

    public override void Unload()
    {
        _dataMap.Clear();
    }


    /// <summary>
    /// Returns the live map, not a copy, so changes made by the caller alter what GetData sees.
    /// </summary>
    public Dictionary<int, CommonPriceData> GetAll()
    {
        return _dataMap;
    }

    /// <summary>
    /// A missing key logs an error and yields null rather than throwing, so callers must check the
    /// result.
    /// </summary>
    public CommonPriceData GetData(int key)
    {
        if (_dataMap.ContainsKey(key))
        {
            return _dataMap[key];
        }
        else
        {
            Debug.LogError("CommonPriceData: have no data key[" + key + "]");
            return null;
        }
    }
}
