/*
 * Holds one battle's outcome for the result screen: win and completion flags, star count, reward
 * item cells, per-sprite damage totals, and hero levels and experience captured before the fight.
 * Goods and drop lists are parsed from the same comma-separated id string in two different
 * groupings. Subclasses supply the per-mode coin, experience and restart values and fill the level
 * and experience maps.
 */
using UnityEngine;
using System.Collections.Generic;
public abstract class ABattleResult
{
    public bool isWin;
    public bool isBattleComplete;
    public int star { get { return _star; } set { _star = value; } }
    protected List<ItemCell> goodsList = new List<ItemCell>();
    
    protected Dictionary<int, int> damageMap = new Dictionary<int, int>();
    public Dictionary<int, int> DamageMap
    {
        get
        {
            return damageMap;
        }
    }
    /// <summary>
    /// Only sprite ids already present in damageMap accumulate; an unknown spriteId is ignored
    /// rather than added.
    /// </summary>
    public void UpdateDamage(int spriteId, int value)
    {
        if (!damageMap.ContainsKey(spriteId)) return;
        int curVal = damageMap[spriteId];
        damageMap[spriteId] = curVal + value;
    }

    /// <summary>
    /// Groups repeated ids into one cell per distinct id, e.g. "3,3,5" gives a cell with two copies
    /// of item 3 and a cell with one copy of item 5. An empty or unparsable string leaves the list
    /// empty.
    /// </summary>
    public void InitGoodsList(string str)
    {
        goodsList.Clear();
        int[] ids = SteinGeneralUtils.ParseIdList(str, ',');
        if (ids == null || ids.Length == 0) return;
        Dictionary<int, int> dic = new Dictionary<int, int>();
        foreach (int id in ids)
        {
            if (dic.ContainsKey(id))
                dic[id] = dic[id] + 1;
            else
                dic.Add(id, 1);
        }
        foreach (int key in dic.Keys)
        {
            ItemData data = ItemDataForm.GetInstance().GetData(key);
            AItem item = AItem.GetItem(data);
            ItemCell itemCell = new ItemCell();
            for (int i = 0; i < dic[key]; i++)
                itemCell.AddItem(item);
            goodsList.Add(itemCell);
        }
    }
    public List<ItemCell> GoodsList { get { return goodsList; } }

    protected List<ItemCell> dropList = new List<ItemCell>();
    /// <summary>
    /// Unlike the goods list, each id occurrence gets its own single-item cell, so "3,3,5" yields
    /// three cells.
    /// </summary>
    public void InitDropList(string str)
    {
        dropList.Clear();
        int[] ids = SteinGeneralUtils.ParseIdList(str, ',');
        if (ids == null || ids.Length == 0) return;
        foreach (int id in ids)
        {
            ItemData data = ItemDataForm.GetInstance().GetData(id);
            AItem item = AItem.GetItem(data);
            ItemCell itemCell = new ItemCell();
            itemCell.AddItem(item);
            dropList.Add(itemCell);
        }
    }
    public List<ItemCell> DropList { get { return dropList; } }

    protected Dictionary<int, int> _levelMap = new Dictionary<int, int>();
    protected Dictionary<int, int> _expMap = new Dictionary<int, int>();
    public Dictionary<int, int> LevelMap { get { return _levelMap; } }
    /// <summary>
    /// Returns -1 when the hero was not captured by InitLevelMap; GetExp below does the same for
    /// experience.
    /// </summary>
    public int GetLevel(int heroId)
    {
        if (_levelMap.ContainsKey(heroId))
        {
            return _levelMap[heroId];
        }
        return -1;
    }
    public int GetExp(int heroId)
    {
        if (_expMap.ContainsKey(heroId))
        {
            return _expMap[heroId];
        }
        return -1;
    }
    public abstract void InitLevelMap();
    public abstract void InitExpMap();

    protected int _star;
    public void AddRewardCoin(int number)
    {
        _coin += number;
    }

    protected int _coin;
    public abstract BattleType battleType { get; }
    public abstract int coin { get; }
    public abstract int battleExp { get; }
    public abstract int heroExp { get; }
    public abstract bool canRestart { get; }
    /// <summary>
    /// Lets the object be reused between battles; the PVE result reports an error if its level map
    /// is still filled when InitLevelMap runs.
    /// </summary>
    public void Reset()
    {
        damageMap.Clear();
        goodsList.Clear();
        _levelMap.Clear();
    }
}
