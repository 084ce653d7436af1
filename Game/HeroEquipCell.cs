/*
 * Models one hero equipment slot that holds at most one item, whose goodsId must match a required
 * ItemData set beforehand with SetRequireItemData. After each add or remove, UpdateCellState
 * recomputes the slot state from the held item, the player's inventory, the assembly options and
 * the hero's level, the hero being set through SetOwnerHero. The state event fires only when that
 * state changes. Static helpers turn a maximum enchant level into per-level point costs and map
 * accumulated points to a level or a star count.
 */
using UnityEngine;
using System.Collections.Generic;

public enum EquipCellState
{
	NoEquip,
	HaveEquip_CanEquip,
	HaveEquip_CanNotEquip,
	CanAssemble_CanEquip,
	CanAssemble_CanNotEquip,
	Equiped,
	Opened = Equiped
}

public delegate void EquipCellStateChangeDele(EquipCellState state);

public class HeroEquipCell : ItemCell
{
	public event EquipCellStateChangeDele OnEquipCellChange;
	
	public event ItemNumChangeDele OnEnchantPointChange;

	/// <summary>
	/// Points needed for each successive enchant level, where index 0 is the first level;
	/// GetEnchantPointArr picks the table.
	/// </summary>
	private static int[] EnchantPoint_1 = new int[] { 20 };
	private static int[] EnchantPoint_3 = new int[] { 30, 50, 80 };
	private static int[] EnchantPoint_5 = new int[] { 60, 100, 160, 300, 500 };

	public HeroEquipCell()
	{
	}

	protected GameHero _hero; //如果计算归属于某一武将身上的装备肯定需要武将对象
	public void SetOwnerHero(GameHero hero)
	{
		_hero = hero;
	}

	/// <summary>
	/// Starts at NoEquip, the enum default, so a first update that also yields NoEquip raises no
	/// event.
	/// </summary>
	protected EquipCellState _prevState;
	protected EquipCellState _state;
	public EquipCellState State
	{
		get
		{ 
			return _state;
		}
	}
	public void UpdateCellState()
	{
		// Branches are checked in priority order: a held item beats an inventory copy, which beats
		// being assemblable. The two middle cases are then split by the hero's level against the
		// item's level limit.
		if (IsEquiped)
		{//已装备
			_state = EquipCellState.Equiped;
		}
		else if (GameRolePlayer.GetInstance().itemManager.HaveItem(_data.goodsId) > 0)//有装备
		{
			if(CanEquip())
			{
				_state = EquipCellState.HaveEquip_CanEquip;
			}
			else
			{
				_state = EquipCellState.HaveEquip_CanNotEquip;
			}
		}
		else if (GameRolePlayer.GetInstance().itemManager.CanAssemble(_data.goodsId))//能合成
		{
			if(CanEquip())
			{
				_state = EquipCellState.CanAssemble_CanEquip;
			}
			else
			{
				_state = EquipCellState.CanAssemble_CanNotEquip;
			}
		}
		else//无装备
		{
			_state = EquipCellState.NoEquip;
		}
		//调用事件
        if (_prevState != _state)
        {
            if (OnEquipCellChange != null)
            {
                OnEquipCellChange(_state);
            }
            _prevState = _state;
        }
	}
	public bool CanEquip()
	{
		// Needs SetOwnerHero first; an equal level passes, e.g. limit 20 with hero level 20.
		return _data.levelLimit <= _hero.Level;
	}

	public void SetRequireItemData(int itemId) {
		SetRequireItemData (ItemDataForm.GetInstance ().GetData(itemId));
	}
	public void SetRequireItemData(ItemData data)
	{
		_data = data;
	}

	//这两个方法是用以在装备合成界面显示玩家已有的装备，装备佩戴后要清除这里的信息
	public override ItemData Data {
		get {
			// Falls back to the held item's data only when no required data was set, which assumes
			// an item is present.
			if (_data == null) {
				_data = items [0].Data;
			}
			return _data;
		}
	}
	public override bool AddItem (AItem newItem)
	{
		if (_data == null) {
			Debug.LogError("HeroItemCell do not have target require itemData");
			return false;
		}
		// Accepts only an item matching the required goodsId, and only into an empty cell; it then
		// raises the count event before refreshing the state.
		if (_data.goodsId != newItem.Data.goodsId) {
			Debug.LogWarning("Try to Add invalid Item to HeroItemCell");
			return false;
		}
		if (items.Count >= 1) {
			Debug.LogWarning("HeroEquipCell is occupaid");
			return false;
		}
        items.Add(newItem);
        InvokeOnItemNumChange(items.Count);
        UpdateCellState();
        return true;
	}
	public void ClearData()
	{
		// Empties the list without raising events or refreshing state, and keeps the required
		// data.
		items.Clear();
	}

	public override void RemoveItem (AItem toRemove)
	{
		if (toRemove.goodsId != GoodsId) {
			return;
		}
		// The base call clears _data once the cell empties, so the required data must be set again
		// before AddItem will accept an item.
		base.RemoveItem (toRemove);
		UpdateCellState ();
	}

	public override void RemoveItem (int num)
	{
		if (num <= 0) {
			return;
		}
		if (num > items.Count) {
			throw new ItemManagerException("Item Cell DO NOT have sufficient Item");
		}
		base.RemoveItem (num);
		UpdateCellState ();
	}

    

    public bool IsEquiped
    {
        get
        {
            return items.Count > 0;
        }
    }

    protected void InvokeOnEnchantPointChange(int num)
    {
        if (OnEnchantPointChange != null)
        {
            OnEnchantPointChange(GoodsId, num);
        }
    }


    //强化相关，只有装备合成界面用
    public int maxEnchantPoint
    {
        get
        {
            if (ItemNum < 1)
            {
                return 0;
            }
            // Sums the cost table for the held equipment's max level, e.g. max level 3 gives
            // 30+50+80 = 160.
            return GetMaxEnchantPoint(MaxEnchantLv);
        }
    }

    //当前强化点数
    public int curEnchantPoint
    {
        get
        {
            if (ItemNum < 1)
            {
                return 0;
            }
            Equipment equip = items[0] as Equipment;
            return equip == null ? 0 : equip.curEnchantPoint;
        }
        set
        {
            if (ItemNum < 1)
            {
                return;
            }
            Equipment equip = items[0] as Equipment;
            // Writes through to the held Equipment and raises OnEnchantPointChange only when the
            // value changes; with no item, or a non-Equipment item, nothing happens.
            if (equip != null && equip.curEnchantPoint != value)
            {
                equip.curEnchantPoint = value;
                InvokeOnEnchantPointChange(value);
            }
        }
    }

    //最大强化等级
    public sbyte MaxEnchantLv
    {
        get
        {
            if (ItemNum < 1)
            {
                return 0;
            }
            Equipment equip = items[0] as Equipment;
            return (sbyte)(equip == null ? 0 : equip.maxEnchantLevel);
        }
    }

    //取得当前强化等级
    public sbyte CurEnchantLv
    {
        get
        {
            return GetCurEnchantLv(MaxEnchantLv, curEnchantPoint);
        }
    }

    //是否已经强化到顶级
    public bool IsEnchantFull
    {
        get
        {
            // With no item both sides are 0, so an empty cell counts as full.
            return curEnchantPoint >= maxEnchantPoint;
        }
    }


    //根据装备的基础属性取得改装备的强化点
    public static int[] GetEnchantPointArr(int maxLv)
    {
        // The default covers any max level other than 1 or 3, so levels outside these cases get
        // the five-step table.
        int[] arr = EnchantPoint_5;
        switch (maxLv)
        {
            case 1:
                arr = EnchantPoint_1;
                break;
            case 3:
                arr = EnchantPoint_3;
                break;
            case 5:
                arr = EnchantPoint_5;
                break;
        }
        return arr;
    }

    //取得总强化点数上限
    public static int GetMaxEnchantPoint(int maxLv)
    {
        int[] arr = GetEnchantPointArr(maxLv);
        int result = 0;
        for (int i = 0; i < arr.Length; i++)
        {
            result += arr[i];
        }
        return result;
    }


    //取得强化的星星数目
    public static int GetEnchantStarNum(int enchantPoint, int maxLevel)
    {
        int result = 0;
        int reachPoint = 0;
        int[] arr = HeroEquipCell.GetEnchantPointArr(maxLevel);
        // Counts the cumulative thresholds that the points reach. Max level 3 with 100 points
        // reaches 30 and 80 but not 160, giving 2. Points come first here, unlike in
        // GetCurEnchantLv.
        for (int i = 0; i < arr.Length; i++)
        {
            reachPoint += arr[i];
            if (enchantPoint < reachPoint)
            {
                break;
            }
            result = i + 1;
        }
        return result;
    }


    //根据当前强化点取得当前强化等级
    public static sbyte GetCurEnchantLv(int maxLv, int curPoint)
    {
        int[] arr = GetEnchantPointArr(maxLv);
        int reachPoint = 0;
        sbyte enchantIndex = 0;
        // Same cumulative rule as GetEnchantStarNum, with the arguments in the other order; on the
        // five-step table, 1120 or more points returns 5.
        for (sbyte i = 0; i < arr.Length; i++)
        {
            reachPoint += arr[i];
            if (curPoint >= reachPoint)
            {
                enchantIndex = (sbyte)(i + 1);
            }
            else if (curPoint < reachPoint)
            {
                break;
            }
        }
        return enchantIndex;
    }


    //是否有达成可能
    public bool IsHaveWayToGet()
    {
        // False for a slot that is held, in inventory or assemblable, and for items with assemble
        // info; otherwise true as soon as any drop-source plot reports IsOpened.
        if (State != EquipCellState.NoEquip || Data.GetAssembleInfo() != null)
        { 
            return false;
        }

        List<int> dropFromList = Data.dropFromList;
        List<LoopPlotData> plotList = new List<LoopPlotData>();
        foreach (int plotId in dropFromList)
        {
            LoopPlotData plotData = GameChapterManager.GetInstance().GetLoopPlotData(plotId);
            if (plotData.IsOpened)
            { 
                return true;
            }
        }
        return false;
    }


}
