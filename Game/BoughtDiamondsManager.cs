/*
 * Holds the recharge products the server sends, keyed by product id, in one shared instance.
 * ProcessRechargeListMessage rebuilds the whole table from a list message.
 * ProcessBoughtDiamondResultMessage inserts or overwrites one entry after a purchase result, then
 * sends the VIP module a command with operation 0, which refreshes an opened BuyDiamondsUI.
 * BuyDiamondsUI reads a copy of the table through RechargeList and sorts it with
 * BoughtInfoCompare.
 */
using System.Collections.Generic;

/// <summary>
/// Orders recharge entries by diamondCount, largest first: Compare(100-diamond entry, 500-diamond
/// entry) returns 400, so the 500-diamond entry sorts ahead.
/// </summary>
public class BoughtInfoCompare : IComparer<RechargeData>
{
    public int Compare(RechargeData xData, RechargeData yData)
    {
        return yData.diamondCount - xData.diamondCount;
    }
}

public class RechargeDiamondManager
{
    private static RechargeDiamondManager _instance;

    protected Dictionary<string, RechargeData> rechargeData = new Dictionary<string, RechargeData>();

    /// <summary>
    /// Created on the first call and shared by every caller after that.
    /// </summary>
    public static RechargeDiamondManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new RechargeDiamondManager();
        }
        return _instance;
    }

    /// <summary>
    /// Returns a new list on each read, so callers can sort it without touching the table;
    /// Dictionary value order is not defined, which is why the UI sorts it.
    /// </summary>
    public List<RechargeData> RechargeList
    {
        get
        {
            return new List<RechargeData>(rechargeData.Values);
        }
    }

    public void ProcessRechargeListMessage(MessageBase message)
    {
        // Old entries are dropped before reading, so the table holds only this message's products;
        // a zero or negative count leaves it empty.
        rechargeData.Clear();

        short count = message.readShort();
        for (int i = 0; i < count; i++)
        {
            RechargeData item = new RechargeData();
            item.productID = message.readUTF();
            item.payMoney = message.readUTF();
            item.productGoogleValue = message.readFloat();
            item.iconID = message.readInt();
            item.isHot = message.readByte();
            item.isLimited = message.readByte();
            // limitedCount is on the wire only when isLimited is nonzero, so reading it in every
            // case would shift each later field.
            if (item.isLimited != 0)
            {
                item.limitedCount = message.readInt();
            }
            else
            {
                item.limitedCount = 0;
            }
            item.diamondCount = message.readInt();
            item.extraGoodsType = message.readByte();
            item.goodsID = message.readInt();
            item.goodsCount = message.readInt();
            // Add throws if one message repeats a productID.
            rechargeData.Add(item.productID, item);
        }
    }

    public void ProcessBoughtDiamondResultMessage(MessageBase message)
    { 
        RechargeData item = new RechargeData();
        item.productID = message.readUTF();
        byte isSucceed = message.readByte();
        if (isSucceed == 1)
        {
            item.productID = message.readUTF();
            item.payMoney = message.readUTF();
            item.iconID = message.readInt();
            item.isHot = message.readByte();
            item.isLimited = message.readByte();
            if (item.isLimited != 0)
            {
                item.limitedCount = message.readInt();
            }
            else
            {
                item.limitedCount = 0;
            }
        
            item.diamondCount = message.readInt();
            item.extraGoodsType = message.readByte();
            item.goodsID = message.readInt();
            item.goodsCount = message.readInt();
        }
        
        // Insert-or-overwrite keyed by productID, so a result for a product already in the table
        // replaces its entry.
        if (rechargeData.ContainsKey(item.productID))
        {
            rechargeData[item.productID] = item;
        }
        else
        {
            rechargeData.Add(item.productID, item);
        }
        
        //re enter to refresh bought info

        SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.VIP, 0, null));
    }
}

/// <summary>
/// Plain record that the manager's message handlers fill field by field in wire order.
/// </summary>
public class RechargeData{
    public string productID;
    public string payMoney;
    public int iconID;
    public byte isHot;
    public byte isLimited;
    public int limitedCount;
    public int diamondCount;
    public byte extraGoodsType;
    public int goodsID;
    public int goodsCount;
    public float productGoogleValue;//谷歌U3D插件配置的, SDK调扣费的时候需要
}
