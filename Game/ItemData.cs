/*
 * Abstract base for item records: it holds the fields shared by every item kind and a drop-source
 * list exposed as a comma-separated string. Subclasses supply assemble info and write their own
 * extra fields into a network message.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 物品数据信息（碎片，饰品，卷轴）
/// </summary>
public abstract class ItemData : IClientData, IItem
{
    public List<int> dropFromList;
    public const byte ItemType_Normal = (byte)ItemType.CONSUMABLE;
    public const byte ItemType_Outfit = (byte)ItemType.EQUIPMENT;
    public const byte ItemType_Scroll = (byte)ItemType.SCROLL;
    public const byte ItemType_Fragment = (byte)ItemType.FRAGMENT;

    public int key { get; set; }
    public byte type { get; set; }
    public int goodsId { get; set; }
    public String goodsName { get; set; }
    public int icon { get; set; }

    //品质1-5 白兰紫橙金
    public sbyte quality { get; set; }
    public int enchantPoint { get; set; }
    public int sellPrice { get; set; }

    /// <summary>
    /// The getter joins the ids with commas, e.g. [3, 7] gives "3,7", and returns an empty string
    /// when the list is null. The setter parses through SteinGeneralUtils.ParseIdList and stores an
    /// empty list when that returns null, so after any set the list is non-null.
    /// </summary>
    public string dropFrom
    {
        get
        {
            if (this.dropFromList == null)
            {
                return string.Empty;
            }
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            for (int i = 0; i < this.dropFromList.Count; ++i)
            {
                builder.Append(this.dropFromList[i]);
                if (i < this.dropFromList.Count - 1)
                {
                    builder.Append(',');
                }
            }
            return builder.ToString();
        }
        set
        {
            int[] dropFromArr = SteinGeneralUtils.ParseIdList(value, ',');
            if (dropFromArr == null)
            {
                this.dropFromList = new List<int>();
                return;
            }
            this.dropFromList = new List<int>(dropFromArr);
        }
    }

    public int levelLimit { get; set; }
    public string desc { get; set; }

    public abstract Dictionary<int, int> GetAssembleInfo();

    public abstract void WritePropertyToMessage(MessageBase message);
}
