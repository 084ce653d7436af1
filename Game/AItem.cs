/*
 * Wraps an ItemData record as a game item. GetItem picks a subclass from the record's type byte,
 * and SetGoodsData then stores the record. The read-only properties read straight through to that
 * record, and subclasses such as Consumable cast the same stored record to their own data type.
 * ownerCell is left for the holding cell to assign.
 */
using System.Collections.Generic;

public abstract class AItem
{
	protected int _instanceId;
	protected ItemData _data;
	//由itemCell对象自己设置
	public ItemCell ownerCell;
	protected AItem()
	{
	}
	public ItemData Data
	{
		get
		{
			return _data;
		}
	}
	public int itemInstanceId
	{
		get
		{
			return _instanceId;
		}
	}
	public byte type
	{
		get
		{
			return _data.type;
		}
	}
	public int goodsId
	{
		get
		{
			return _data.goodsId;
		}
	}
	public string goodsName
	{
		get
		{
			return _data.goodsName;
		}
	}
	public int icon
	{
		get
		{
			return _data.icon;
		}
	}
	public int quality
	{
		get
		{
			return _data.quality;
		}
	}
	/// <summary>
	/// Returns int.MaxValue whatever the data holds, so a cell stacking these items gets no
	/// practical count cap from them.
	/// </summary>
	public int maxNum
	{
		get
		{
			return int.MaxValue;
		}
	}
	public int enchantPoint
	{
		get
		{
			return _data.enchantPoint;
		}
	}
	public int sellPrice
	{
		get
		{
			return _data.sellPrice;
		}
	}
	public string dropFrom
	{
		get
		{
			return _data.dropFrom;
		}
	}
    public List<int> dropFromList
    {
        get
        {
            return _data.dropFromList;
        }
    }
	public int levelLimit
	{
		get
		{
			return _data.levelLimit;
		}
	}
	public string desc
	{
		get
		{
			return _data.desc;
		}
	}
	public virtual void SetGoodsData(ItemData data)
	{
		this._data = data;
	}
	public static AItem GetItem(ItemData itemData)
	{
		AItem item = null;
		// Only CONSUMABLE, EQUIPMENT, SCROLL, SOUL_STONE and FRAGMENT have a case here; each case
		// creates an empty subclass instance that SetGoodsData fills below.
		switch (itemData.type)
		{
		case (byte)ItemType.CONSUMABLE:
			item = new Consumable();
			break;
		case (byte)ItemType.EQUIPMENT:
			item = new Equipment();
			break;
		case (byte)ItemType.SCROLL:
			item = new Scroll();
			break;
		case (byte)ItemType.SOUL_STONE:
			item = new SoulStone();
			break;
		case (byte)ItemType.FRAGMENT:
			item = new Fragment();
			break;
		}
		item.SetGoodsData(itemData);
		return item;
	}
}
