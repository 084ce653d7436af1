/*
 * Holds a stack of items sharing one goodsId and caches the first item's ItemData. After each add
 * or remove it raises OnItemNumChange with the goods id and the new count. Removing the last item
 * by reference also clears the cached data.
 */
using System.Collections.Generic;

public delegate void ItemNumChangeDele(int goodsId, int num);
public class ItemCell
{
    public event ItemNumChangeDele OnItemNumChange;
	protected ItemData _data;
	private int _gridId = -1;
	
	protected List<AItem> items = new List<AItem>();
	protected void InvokeOnItemNumChange(int num)
	{
		if (OnItemNumChange != null)
		{
			OnItemNumChange(GoodsId, num);
		}
	}

	public virtual int MaxNum
	{
		get
		{
			if (IsEmpty)
			{
				return int.MaxValue;
			}
			else
			{
				return items[0].maxNum;
			}
		}
	}
	public int ItemNum
	{
		get
		{
			return items.Count;
		}
	}
	public int GoodsId
	{
		get
		{
			return _data.goodsId;
		}
	}
	public int GridId
	{
	    get
	    {
	        return _gridId;
		}
		set
		{
			_gridId = value;
		}
	}
	public bool IsEmpty
	{
		get
		{
			return items.Count == 0;
		}
	}
	
	public virtual ItemData Data
	{ 
		get
		{
			if (IsEmpty)
			{
				return null;
			}
			if (_data == null)
			{
				_data = items[0].Data;
			}
			return _data;
		}
	}

	public virtual bool AddItem(AItem newItem)
	{
		if (IsEmpty)
		{
			// On an empty cell the new item's data becomes the cell's identity, so any goodsId is
			// accepted.
			_data = newItem.Data;
		}
		else if (newItem.goodsId != GoodsId)
		{
			return false;
		}
		items.Add(newItem);
		InvokeOnItemNumChange(items.Count);
		return true;
	}

	public virtual void RemoveItem(AItem toRemove)
	{
		if (toRemove.goodsId != GoodsId)
		{
			return;
		}
		items.Remove(toRemove);
		InvokeOnItemNumChange(items.Count);
		if (items.Count == 0)
		{
			_data = null;
		}
	}
	public AItem PopItem()
	{
		if (items.Count > 0)
		{
			AItem result = items[0];
			RemoveItem(result);
			return result;
		}
		return null;
	}
	
	public AItem GetItem()
	{
		// Peeks at the first item without removing it or raising OnItemNumChange.
		if (items.Count > 0)
		{
			AItem result = items[0];
			//弹出不通知对象更新
			return result;
		}
		return null;
	}

	public virtual void RemoveItem(int num)
	{
		if (num <= 0)
		{
			return;
		}
		if (num > items.Count)
		{
			throw new ItemManagerException("Item Cell DO NOT have sufficient Item");
		}
		// Removes from the front, oldest first: with 3 held, num 2 leaves only the third.
		items.RemoveRange(0, num);
		InvokeOnItemNumChange(ItemNum);
	}
	public void Release()
	{
		// Drops the items and every subscriber without raising an event.
		items.Clear();
		this.OnItemNumChange = null;
	}
}
