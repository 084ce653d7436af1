using UnityEngine;

/// <summary>
/// Prices for one purchase count. key and times are both set from the same "count" column.
/// </summary>
public class CommonPriceData : IClientData
{
    public int key { get; set; }
    public int times;

    //金币
    public int coinPrice;
    //共鸣结晶
    public int bossPlotPrice;
    //体力
    public int powerPrice;
    //技能点
    public int skillPointPrice;
    //竞技场
    public int PVPShopPrice;
    //竞技点
    public int arenaBuyChallengeTimesPrice;
    //征服币
    public int shopPrice;
    //远征币
    public int yuanzhenShopPrice;
    //勘探
    public int MineFindPrice;

    //冒险
    public int goblinShopPrice;

    //黑暗市场
    public int blackMarketPrice;
}
