/*
 * Keeps the player's inventory on the client as one ItemCell per goods id, filled and reconciled
 * from server messages, and sends use, assemble and sell requests. Every cell sits in itemCellDic
 * and, by the item's table type, in either _itemCellDic or _fragmentCellDic; EnsureCell and
 * RemoveCell keep these maps in step. Cells report count changes through HandleOnItemNumChange,
 * which drops a cell whose count reaches zero before forwarding the change to OnItemNumChange
 * listeners. Local checks such as CanAssemble and IsItemEnough only gate the requests, while
 * ProcessItemListMessage and ProcessItemUpdateMessage apply the counts read from the network.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LODItemManager
{
    /// <summary>
    /// 物品装配结果
    /// </summary>
    public enum ItemAssembleResult
    {
        /// <summary>
        /// 装配成功
        /// </summary>
        Scuess = 0,
        /// <summary>
        /// 无目标物品信息
        /// </summary>
        NoAssembleTargetItem = 1,
        /// <summary>
        /// 目标物品无法装配
        /// </summary>
        AssembleTargetInvalid = 2,
        /// <summary>
        /// 材料不足
        /// </summary>
        NotEnoughResItem = 3
    }

    #region 属性相关

    protected GameRolePlayer _owner;

    /// <summary>
    /// Master map from goods id to cell; the two maps below hold the same cells split by item type,
    /// so together their keys match this one unless a table lookup failed in EnsureCell.
    /// </summary>
    protected Dictionary<int, ItemCell> itemCellDic = new Dictionary<int, ItemCell>();//item
    protected Dictionary<int, ItemCell> _itemCellDic = new Dictionary<int, ItemCell>();//仅物品
    protected Dictionary<int, ItemCell> _fragmentCellDic = new Dictionary<int, ItemCell>();//仅碎片

    /// <summary>
    /// Raised with the goods id and new count whenever a cell's count changes, after an emptied
    /// cell has already been removed.
    /// </summary>
    public event ItemNumChangeDele OnItemNumChange;
    /// <summary>
    /// 合成成功事件
    /// </summary>
    public event SteinSimpleDele OnComposeScuess;

    #endregion

    #region 构造函数&公开方法

    public LODItemManager(GameRolePlayer player)
    {
        _owner = player;
    }    

    #endregion

    #region 虚方法&静态方法

    protected void InvokeOnItemNumChange(int itemId,int num)
    {
        if (OnItemNumChange != null)
        {
            OnItemNumChange(itemId, num);
        }
    }

    /// <summary>
    /// Each cell is subscribed here and unsubscribed in RemoveCell, so a released cell no longer
    /// forwards changes.
    /// </summary>
    protected ItemCell CreateCell()
    {
        ItemCell newCell = new ItemCell();
        newCell.OnItemNumChange += HandleOnItemNumChange;
        return newCell;
    }

    /// <summary>
    /// Removes the cell at zero or below before notifying, so a listener calling GetCell or
    /// GetItemNum for that id gets null or 0.
    /// </summary>
    private void HandleOnItemNumChange(int itemId, int num)
    {
        if (num <= 0)
        {
            RemoveCell(itemId);
        }
        InvokeOnItemNumChange(itemId, num);
    }

    /// <summary>
    /// Returns the existing cell or creates one; a new cell goes into itemCellDic before the table
    /// lookup, so if the lookup throws, the error is logged and the cell stays only in the master
    /// map, absent from GetAllItem and GetAllFragment.
    /// </summary>
    protected ItemCell EnsureCell(int goodsId)
    {
        ItemCell itemCell = null;
        if (!itemCellDic.ContainsKey(goodsId))
        {
            itemCell = CreateCell();
            itemCellDic.Add(goodsId, itemCell);
            try
            {
                ItemData temp = ItemDataForm.GetInstance().GetData(goodsId);
                if (temp.type == ItemData.ItemType_Fragment)
                    _fragmentCellDic.Add(goodsId, itemCell);
                else
                {
                    _itemCellDic.Add(goodsId, itemCell);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("EnsureCell [" + goodsId + "]" + e.ToString());
                
            }
        }
        else
        {
            itemCell = itemCellDic[goodsId]; 
        }       
        return itemCell;
    }

    /// <summary>
    /// Does nothing for an unknown id; otherwise it detaches and releases the cell, then removes it
    /// from its type map and from the master map.
    /// </summary>
    protected void RemoveCell(int goodsId)
    {
        if (itemCellDic.ContainsKey(goodsId))
        {
            ItemCell itemCell = itemCellDic[goodsId];
            itemCell.OnItemNumChange -= HandleOnItemNumChange;
            itemCell.Release();
            ItemData temp = ItemDataForm.GetInstance().GetData(goodsId);
            if (temp.type == ItemData.ItemType_Fragment)
                _fragmentCellDic.Remove(goodsId);
            else
                _itemCellDic.Remove(goodsId);
            itemCellDic.Remove(goodsId);
        }
    }

    /// <summary>
    /// 是否物品足够
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="num"></param>
    /// <returns></returns>
    protected bool IsItemEnough(int itemId, int num)
    {
        // An id with no cell is never enough, even for num 0; for a held item, a num of 0 or below
        // is always enough.
        if (itemCellDic.ContainsKey(itemId))
        {
            return itemCellDic[itemId].ItemNum >= num;
        }
        return false;
    }

    /// <summary>
    /// 根据配表信息，创建一个物品
    /// </summary>
    /// <param name="goodsId"></param>
    /// <returns></returns>
    protected AItem CreateItem(int goodsId)
    {
        // Looks the goods id up in the item table and lets AItem.GetItem build the item object
        // from that data.
        ItemData goodsData = ItemDataForm.GetInstance().GetData(goodsId);
        AItem newItem = AItem.GetItem(goodsData);
        return newItem;
    }

    #endregion

    /// <summary>
    /// 增加物品【通过配表信息】
    /// </summary>
    /// <param name="newItem"></param>
    public void AddItem(AItem newItem)
    {
        // Goes through EnsureCell, so adding an item whose cell was removed recreates the cell.
        ItemCell itemCell = EnsureCell(newItem.goodsId);
        itemCell.AddItem(newItem);
    }

    /// <summary>
    /// 增加物品【通过配表信息】
    /// </summary>
    /// <param name="goodsId">商品id</param>
    public void AddItem(int goodsId,int num)
    {
        // The cell is created even when num is 0 or negative; the loop then adds nothing and an
        // empty cell remains.
        ItemCell itemCell = EnsureCell(goodsId);

        for(int index = 0; index < num; index ++)
        {
            // Builds one new item object per unit, so adding 3 creates 3 items and adds them one
            // at a time.
            itemCell.AddItem(CreateItem(goodsId));
        }
    }

    /// <summary>
    /// 删除物品
    /// </summary>
    /// <param name="toRemove"></param>
    public void RemoveItem(AItem toRemove)
    {
        // Throws NoItemCellException when no cell exists for the item's goods id.
        if (itemCellDic.ContainsKey(toRemove.goodsId))
        {
            itemCellDic[toRemove.goodsId].RemoveItem(toRemove);
        }
        else
        {
            throw new NoItemCellException(toRemove.goodsId);
        }
    }

    /// <summary>
    /// 移除物品根据类型
    /// </summary>
    /// <param name="goodsId"></param>
    /// <param name="num"></param>
    public void RemoveItem(int goodsId, int num)
    {
        if (itemCellDic.ContainsKey(goodsId))
        {
            ItemCell itemCell = itemCellDic[goodsId];
            // When fewer than num are held, the call returns without removing anything and without
            // an error; only a missing cell throws.
            if (IsItemEnough(goodsId, num))
            {
                itemCell.RemoveItem(num);
            }
        }
        else
        {
            throw new NoItemCellException(goodsId);
        }
    }

    public void RemoveItems(Dictionary<int , int> toRemoveParam)
    {
        // This local has the method's name and hides it inside this method, which is why the check
        // below calls the method through this.
        bool IsItemEnough = true;

        foreach (var item in toRemoveParam)
        {
            // Every entry is checked before any removal, and the first shortfall throws
            // InsufficientItemException, so either all removals run or none do; a passing check
            // also implies the cell exists, so the removal loop does not reach
            // NoItemCellException.
            IsItemEnough &= IsItemEnough = this.IsItemEnough(item.Key, item.Value);
            if (IsItemEnough == false)
            {
                throw new InsufficientItemException(item.Key , item.Value);
            }
        }

        if (IsItemEnough == true)
        {
            foreach (var item in toRemoveParam)
            {
                RemoveItem(item.Key , item.Value);
            }
        }
    }

    /// <summary>
    /// 清空物品
    /// </summary>
    public void Clear()
    {
        // Keys are copied first because RemoveCell deletes from itemCellDic, and changing a
        // Dictionary while enumerating it throws InvalidOperationException.
        List<int> removeKeyList = new List<int>();
        foreach (int key in itemCellDic.Keys)
        {
            removeKeyList.Add(key);
        }

        foreach (int key in removeKeyList)
        {
            RemoveCell(key);
        }

        removeKeyList.Clear();
    }

    /// <summary>
    /// 根据物品Id获得物品格子
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public ItemCell GetCell(int itemId)
    {
        ItemCell temp = null;
        if (itemCellDic.TryGetValue(itemId, out temp))
        {
            return temp;
        }
        return null;
    }

    /// <summary>
    /// 根据物品id获得当前拥有的该物品数量
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public int GetItemNum(int itemId)
    {
        ItemCell cell = GetCell(itemId);
        if (cell == null)
        { 
            return 0;
        }
        return cell.ItemNum;
    }

    /// <summary>
    /// 根据物品ID，检测玩家当前拥有的数量
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public int HaveItem(int itemId)
    {
        // Gives the same result as GetItemNum: 0 when no cell exists, otherwise the cell's count.
        ItemCell cell = GetCell(itemId);
        if (cell == null)
        {
            return 0;
        }
        return cell.ItemNum;
    }

    #region 合成相关

    /// <summary>
    /// 判断物品是否可以进行装配
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public bool CanAssemble(int itemId)
    {
        // Dispatches on table type to the overloads below; any type other than outfit or scroll
        // cannot be assembled.
        ItemData item = ItemDataForm.GetInstance().GetData(itemId);
        switch (item.type)
        {
            case ItemData.ItemType_Outfit:
                return CanAssemble(item as OutfitData);
            case ItemData.ItemType_Scroll:
                return CanAssemble(item as ScrollData);
            default:
                return false;
        }
    }
    
    /// <summary>
    /// 判断卷轴是否可以装配
    /// </summary>
    /// <param name="scrollData"></param>
    /// <returns></returns>
    protected bool CanAssemble(ScrollData scrollData)
    {
        bool baseResult = true;
        // A missing recipe means the scroll cannot be assembled, while an empty recipe passes
        // because the loop never sets result to false.
        if (scrollData.assembleByInfo == null)
        { 
            return false;
        }

        bool result = true;
        // Each ingredient must be held in full; baseResult is always true, so the &= leaves result
        // unchanged and only a shortfall turns it false.
        foreach (var item in scrollData.assembleByInfo)
        {
            if (IsItemEnough(item.Key, item.Value))
            {
                result &= baseResult;
            }
            else
            {
                result = false;
            }
        }

        return result;
    }

    /// <summary>
    /// 判断装备是否可以装配
    /// </summary>
    /// <param name="outfitData"></param>
    /// <returns></returns>
    protected bool CanAssemble(OutfitData outfitData)
    {
        bool baseResult = true;
        if (outfitData.assembleByInfo == null)
        {
            return false;
        }

        bool result = true;
        foreach (var item in outfitData.assembleByInfo)
        {
            if (IsItemEnough(item.Key, item.Value))
            {
                result &= baseResult;
            }
            else 
            {
                // A shortfall of an outfit or scroll ingredient is accepted when that ingredient
                // can itself be assembled from what is held, checked recursively. A fragment
                // shortfall fails because the same IsItemEnough test is repeated, and other types
                // leave result as it is. For example, needing 2 of a scroll while holding 1 still
                // passes if every material of that scroll is held in full.
                ItemData needItemData = ItemDataForm.GetInstance().GetData(item.Key);
                switch (needItemData.type)
                { 
                    case ItemData.ItemType_Outfit:
                        result &= CanAssemble(needItemData as OutfitData);
                        break;
                    case ItemData.ItemType_Scroll:
                        result &= CanAssemble(needItemData as ScrollData);
                        break;
                    case ItemData.ItemType_Fragment:
                        result &= IsItemEnough(item.Key, item.Value);
                        break;
                }
            }
        }
        return result;
    }


    /// <summary>
    /// 客户端进行装配
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public ItemAssembleResult AssembleItem(int itemId)
    {
        // Checks run in order: unknown id, no assemble info, then materials. Request 8 is sent
        // only after all of them pass, so Scuess means the request went out, and the outcome is
        // handled in ProcessAssembleItemMessage.
        ItemData target = null;
        target = ItemDataForm.GetInstance().GetData(itemId);

        if (target == null)
        {
            return ItemAssembleResult.NoAssembleTargetItem;
        }

        if (target.GetAssembleInfo() == null)
        {
            return ItemAssembleResult.AssembleTargetInvalid;
        }

        if (!CanAssemble(itemId))
        {
            return ItemAssembleResult.NotEnoughResItem;
        }

        //发送合成请求
        SendAssembleItemMessage(itemId);

        return ItemAssembleResult.Scuess;
    }

    /// <summary>
    /// 获取装配过程中，引起装配失败的提示
    /// </summary>
    /// <returns></returns>
    public string GetAssembleItemAlert(ItemAssembleResult result)
    {
        string alert = string.Empty;

        switch (result)
        {
            case ItemAssembleResult.NoAssembleTargetItem:
                break;
            case ItemAssembleResult.AssembleTargetInvalid:
                break;
            case ItemAssembleResult.NotEnoughResItem:
                break;
        }

        return alert;
    }

    #endregion

    #region 使用

    /// <summary>
    /// 请求使用物品,服务器决定是否真正使用物品
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns>客户端使用物品请求是否成功</returns>
    public bool UseItem(int itemId,int num, int heroId)
    {
        //不存在
        if(!IsItemEnough(itemId, num))
        {
            return false;
        }

        // 不是普通物品
        if (itemCellDic[itemId].Data.type != ItemData.ItemType_Normal)
        {
            return false;
        }

        // Takes one item out of the cell whatever num is, while num is what the request carries.
        // On each failure path below, the popped item goes back through AddItem, which recreates
        // the cell through EnsureCell if needed.
        AItem popped = itemCellDic[itemId].PopItem();
        Consumable toUse = popped as Consumable;
        //使用物品
        RoleHero useHero = _owner.heroManager.GetHero(heroId);
        if (useHero != null)
        {
            if (useHero.CanUseItem(toUse))
            {
                //使用物品
                SendUseItemMessage(itemId, num, heroId);
                // On success the popped item is not put back, and the held count stays one lower
                // until ProcessItemUpdateMessage or ProcessItemListMessage overwrites it.
                return true;
            }
            else
            {
                AddItem(popped);
                return false;
            }
            
        }
        AddItem(popped);
        return false;
    }
    #endregion

    #region 出售

    public void SellItem(int itemId, int num)
    {
        SendSellItemMessage(itemId, num);

        _itemID = itemId;
        _itemCount = num;
    }

    public void SellItems(Dictionary<int, int> sellItems)
    {
        SendSellItemMessage(sellItems);
    }

    #endregion

    #region 响应网络消息

    /// <summary>
    /// 响应物品列表
    /// </summary>
    /// <param name="message"></param>
    public void ProcessItemListMessage(MessageBase message)
    {
        // Clearing first makes the message a full replacement of the inventory rather than an
        // addition. The layout is a short entry count, then an int goods id and a short count for
        // each entry.
        this.Clear();

        short size = ((MessageIoBuffer)message).readShort();
        for (int index = 0; index < size; index++)
        {
            AddItem(((MessageIoBuffer)message).readInt(), ((MessageIoBuffer)message).readShort());
        }

        // The bag module command is issued only after every entry has been added.
        SteinModuleManager.GetInstance().CallModule(new CustomModuleCommand(SteinModuleId.RoleBag));
    }

   /// <summary>
    /// 物品属性更新
   /// </summary>
   /// <param name="message"></param>
    public void ProcessItemUpdateMessage(MessageBase message)
    {
        // Counts are absolute targets, not deltas. The layout is a byte entry count, so at most
        // 255 entries, then an int id and a short target count for each. Holding 5 with a target
        // of 3 removes 2, holding 2 with a target of 5 adds 3, and equal counts change nothing.
        byte size = ((MessageIoBuffer)message).readByte();
        for (int index = 0; index < size; index++)
        {
            int itemId = ((MessageIoBuffer)message).readInt();
            short num = ((MessageIoBuffer)message).readShort();

            int hasNum = HaveItem(itemId);

            if (hasNum > num)//移除
            {
                RemoveItem(itemId, hasNum - num);
            }
            else if (hasNum < num)//增加
            {
                AddItem(itemId, num - hasNum);
            }
        }
    }

    /// <summary>
    /// 使用物品响应
    /// </summary>
    /// <param name="message"></param>
    public void ProcessUseItemMessage(MessageBase message)
    {
        // Only the result byte is read, and no inventory state changes here.
        byte result = ((MessageIoBuffer)message).readByte();
    }

    /// <summary>
    /// 发送使用物品请求[协议号 : 7]
    /// </summary>
    public void SendUseItemMessage(int itemId, int num, int heroId)
    {
        // Request 7 layout: int item id, short target type fixed at 1, int hero id, then short
        // count; the cast narrows counts outside the short range.
        MessageBase message = NetworkManager.GetInstance().GetMessage(7);
        ((MessageIoBuffer)message).writeInt(itemId);
        ((MessageIoBuffer)message).writeShort(1);//目标类型
        ((MessageIoBuffer)message).writeInt(heroId);
        ((MessageIoBuffer)message).writeShort((short)num);
        NetworkManager.GetInstance().SendMessage(message);
    }

    /// <summary>
    /// 装配物品的响应信息
    /// </summary>
    /// <param name="message"></param>
    public void ProcessAssembleItemMessage(MessageBase message)
    {
        byte result = ((MessageIoBuffer)message).readByte();
        // Result 1 shows the text with id 8698 and raises OnComposeScuess; any other result is
        // followed by an int text id, which is read and shown instead.
        if (result == 1)
        {
            AlertHelper.ShowTextAlert(ManualLangCommon.GetString(8698), 2.0f);
            if (OnComposeScuess != null)
            {
                OnComposeScuess();
            }
        }
        else
        {
            Int32 noticeStringId = ((MessageIoBuffer)message).readInt();
            string alert = ManualLangCommon.GetString(noticeStringId);
            AlertHelper.ShowTextAlert(alert, 2.0f);
        }
    }

    /// <summary>
    /// 发送装配物品的请求
    /// [协议号 : 8]
    /// </summary>
    /// <param name="itemId"></param>
    public void SendAssembleItemMessage(int itemId)
    {
        MessageBase message = NetworkManager.GetInstance().GetMessage(8);
        ((MessageIoBuffer)message).writeInt(itemId);
        NetworkManager.GetInstance().SendMessage(message);
    }

    /// <summary>
    /// 物品出售响应
    /// </summary>
    /// <param name="message"></param>
    public void ProcessSellItemMessage(MessageBase message)
    {
        // Result 0 is followed by an int read into sellMoney; any other result is followed by an
        // int that is formatted into text 5000 and shown.
        byte result = ((MessageIoBuffer)message).readByte();
        if (result == 0)
        {
            Int32 sellMoney = ((MessageIoBuffer)message).readInt();
        }
        else
        {
            AlertHelper.ShowTextAlert(string.Format(ManualLangCommon.GetString(5000), ((MessageIoBuffer)message).readInt()), 1.0f);
        }
    }

    private int _itemID;
    private int _itemCount;

    /// <summary>
    /// 出售物品请求
    /// </summary>
    /// <param name="sellItems"></param>
    /// <returns></returns>
    public void SendSellItemMessage(Dictionary<int,int> sellItems)
    {
        // Request 28 layout: a byte entry count, then an int id and a short count for each entry;
        // the count is cast to byte, so more than 255 entries wrap around.
        MessageBase message = NetworkManager.GetInstance().GetMessage(28);
        ((MessageIoBuffer)message).writeByte((byte)sellItems.Count);
        foreach (var item in sellItems)
        {
            ((MessageIoBuffer)message).writeInt(item.Key);
            ((MessageIoBuffer)message).writeShort((short)item.Value);
        }
        NetworkManager.GetInstance().SendMessage(message);
    }

    public void SendSellItemMessage(int itemId, int num)
    {
        // Writes the same request 28 layout as the batch overload, with a single entry.
        MessageBase message = NetworkManager.GetInstance().GetMessage(28);
        ((MessageIoBuffer)message).writeByte(1);
        ((MessageIoBuffer)message).writeInt(itemId);
        ((MessageIoBuffer)message).writeShort((short)num);
        NetworkManager.GetInstance().SendMessage(message);
    }

    #endregion

    #region 外部功能接口

    /// <summary>
    /// 得到所有物品
    /// </summary>
    /// <returns></returns>
    public List<ItemCell> GetAllItem()
    {
        // Returns a copy of the non-fragment cells, so callers can change the list without
        // touching the manager's map; the cells themselves are shared.
        return new List<ItemCell>(_itemCellDic.Values);
    }

    /// <summary>
    /// 物品 类型分类
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public List<ItemCell> GetItemByItemType(SteinItemType type)
    { 
        List<ItemCell> arr = new List<ItemCell>();
        // Fragments live only in _fragmentCellDic, so asking for SteinItemType.Fragment returns an
        // empty list; other types compare each cell's type byte with the enum value.
        if (type != SteinItemType.Fragment)// 不能是碎片
        {
            foreach (ItemCell item in _itemCellDic.Values)
            {
                if (item.Data.type == (byte)type)
                {
                    arr.Add(item);
                }
            }
        }
        return arr;
    }

    /// <summary>
    /// 得到所有碎片
    /// </summary>
    /// <returns></returns>
    public List<ItemCell> GetAllFragment()
    {
        return new List<ItemCell>(_fragmentCellDic.Values);
    }

    /// <summary>
    /// 碎片分类
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public List<ItemCell> GetFragmentByFragmentType(FragmentData.FragmentType type)
    {
        List<ItemCell> arr = new List<ItemCell>();
        foreach (ItemCell item in _fragmentCellDic.Values)
        {
            // Cells whose data is not FragmentData are skipped instead of failing the cast.
            FragmentData fragmentData = item.Data as FragmentData;
            if (fragmentData != null)
            {
                if (fragmentData.fragmentType == type)
                {
                    arr.Add(item);
                }
            }
        }
        return arr;
    }

    /// <summary>
    /// 得到所有可以出售的物品
    /// </summary>
    /// <returns></returns>
    public List<ItemCell> GetAllSellable()
    {
        List<ItemCell> arr = new List<ItemCell>();

        foreach (ItemCell item in _itemCellDic.Values)
        {
            ConsumableData temp = item.Data as ConsumableData;
            if (temp != null)
            {
                // Only ConsumableData cells whose type and subType are both 0 are listed.
                if (temp.type == 0 && temp.subType == 0)
                {
                    arr.Add(item);
                }
            }
        }

        return arr;
    }


    /// <summary>
    /// 打印
    /// </summary>
    public void PrintItem()
    {
        foreach (KeyValuePair<int, ItemCell> key in itemCellDic)
        {
            Debug.Log("item[" + key.Key + "][" + key.Value.Data.goodsName + "]num[" + key.Value.ItemNum + "]");
        }
    }


    #endregion
}
