/*
 * Keeps the client-side state of the enchant screen in one lazily created instance: the selected
 * hero, wrappers of its gear slots, the gear piece being enchanted, and the bag items picked as
 * materials, with a running preview of points. InitEquipList must run before
 * ChangeCurEnchantEquip, and InitBagMatList before RequestUpdateMat, which steps material counts
 * and the preview together. UI code hears of changes through three delegate fields that receive
 * the int event codes below. Send methods write enchant requests; process methods read the reply,
 * store the new points on the current hero and clear the materials. The rest builds colored
 * property text.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
public class EnchantManager
{
    #region 属性

    /// <summary>
    /// Event codes passed as the first argument of OnUpdateCellData by RequestUpdateMat and
    /// OnEnchantOK; handlers tell the cases apart by these values.
    /// </summary>
    public const int Mat_Full = 0; //材料满了
    public const int Mat_NoneMat = 1; //没有材料
    public const int Mat_NumChange_Add = 2; //增加材料数量
    public const int Mat_NumChange_Remove = 3; //移除材料数量
    public const int EnchantOK = 4; //附魔成功

    /// <summary>
    /// Event codes for OnChangeCurEquipListner; they reuse the values 0 and 1 of the material
    /// codes, but they go through a separate delegate.
    /// </summary>
    public const int Equip_Changed = 0; //当前装备变化
    public const int Equip_Clear = 1; //清空当前装备
    #endregion
    #region 单例
    /// <summary>
    /// Marked volatile so that the unlocked first null check in GetInstance reads a fully written
    /// instance made on another thread.
    /// </summary>
    private static volatile EnchantManager _instance = null;
    private static readonly object _lockHelper = new object();
    #endregion

    #region 事件监听
    /// <summary>
    /// Handler signatures for the three public delegate fields; each Invoke method checks its field
    /// for null first, so having no handler is allowed.
    /// </summary>
    public delegate void ChangeHeroDele(GameHero hero);
    public delegate void UpdateCellDataDele(int eventOp, EnchantBagItemCellData data);
    public delegate void ChangeCurEquipDele(int eventOp, EnchantEquipCellData data);
    #endregion

    #region
    protected SteinPlayer _owner;
    //
    private GameHero _curHero; //选择tab，一进来就是主角
    /// <summary>
    /// Public field, so UI code can assign or combine handlers with +=; it fires only after
    /// _curHero has been set.
    /// </summary>
    public ChangeHeroDele OnChangeHeroListner;

    public UpdateCellDataDele OnUpdateCellData;
    /// <summary>
    /// Bag materials keyed by item ID; each entry carries its own SelectedNum, so this dictionary
    /// is both the material list and the current selection. InitBagMat fills it and ClearBagMat
    /// empties it.
    /// </summary>
    private Dictionary<int, EnchantBagItemCellData> _BagMatList;
    public ChangeCurEquipDele OnChangeCurEquipListner;

    #region 当前装备属性相关
    /// <summary>
    /// Preview total: the current gear's stored curEnchantPoint plus the enchantPoint of each
    /// selected unit, changed one unit at a time by RequestUpdateMat. Example: gear at 30 with two
    /// 10-point units selected gives 50.
    /// </summary>
    private int _tempCurEnchantPoint;
    #endregion
    /// <summary>
    /// One wrapper per slot of the current hero, in the same order as hero.EquipmentArr; built by
    /// InitEquipList and set to null by ClearCurEnchantEquip.
    /// </summary>
    private EnchantEquipCellData[] _EquipList;
    /// <summary>
    /// The entry of _EquipList being enchanted, or null; most getters below return false or 0 while
    /// it is null.
    /// </summary>
    private EnchantEquipCellData _curEnchantEquip;

    //附魔花费
	private Dictionary<int, int> _EnchantCost = new Dictionary<int, int>()
        {
            // 橙色 
            { 1, 120 }, 
            // 紫色
            { 2, 150 },
            // 金色
            { 3, 180},
            // 粉色
            { 4, 180},
            // 彩色
            { 5, 180}
        };

    #endregion
    #region 构造函数
    /// <summary>
    /// Private, so GetInstance is the only way to create the object; the owner is fetched once, at
    /// creation.
    /// </summary>
    private EnchantManager()
    {
        _BagMatList = new Dictionary<int, EnchantBagItemCellData>();
        _owner = GameRolePlayer.GetInstance();
    }
    #endregion

    #region 实例接口
    /// <summary>
    /// Double-checked locking: the lock is taken only while no instance exists, and the second
    /// check inside it stops two threads that both passed the first check from each creating one.
    /// </summary>
    public static EnchantManager GetInstance()
    {
        if (_instance == null)
        {
            lock (_lockHelper)
            {
                if (_instance == null)
                    _instance = new EnchantManager();
            }
        }
        return _instance;
    }
    #endregion

    #region HeroSelect
    /// <summary>
    /// Null until OnSelectedHero has run.
    /// </summary>
    public GameHero CurHero
    {
        get { return _curHero; }
    }
    /// <summary>
    /// 当前选择的战士
    /// </summary>
    /// <param name="hero"></param>
    public void OnSelectedHero(GameHero hero)
    {
        //清空背包中的材料
        ClearBagMat();
        //清空当前装备
        ClearCurEnchantEquip();

        // Both clears run before _curHero changes, so the Equip_Clear event reaches listeners
        // while CurHero is still the previous hero; ClearBagMat also runs while the old gear is
        // still current, so the preview takes that gear's stored points.
        _curHero = hero;
        InvokeChangeHeroEvt(_curHero);
    }

    protected void InvokeChangeHeroEvt(GameHero hero)
    {
        if (OnChangeHeroListner != null)
            OnChangeHeroListner(hero);
    }

    /// <summary>
    /// 刷新返回装备的附魔档次
    /// </summary>
    /// <param name="heroId"></param>
    /// <param name="posId"></param>
    /// <param name="enchantPoint"></param>
    public void UpdateHeroEquipEnchantPoint(int heroId, sbyte posId, short enchantPoint)
    {
        // Writes to slot posId of whichever hero is current when this runs; heroId is not read
        // here, and _curHero must not be null.
        _curHero.SetEnchantPoint(posId, enchantPoint);
    }

    #endregion

    #region  算魔材料相关
    protected void InvokeUpdateCellDataEvt(int eventOp, EnchantBagItemCellData data)
    {
        if (OnUpdateCellData != null)
            OnUpdateCellData(eventOp, data);
    }


    /// <summary>
    /// 取得背包中的材料，key是id value是可数量
    /// </summary>
    private Dictionary<int, EnchantBagItemCellData> InitBagMat()
    {
        // Rebuilt from scratch on each call with new entries, so any SelectedNum counts chosen
        // earlier are lost.
        _BagMatList.Clear();
        List<ItemCell> itemCells = GameRolePlayer.GetInstance().itemManager.GetAllItem();
        foreach (ItemCell cell in itemCells)
        {
            // Only items whose enchantPoint is above 0 count as materials; null cells are skipped.
            if (cell == null || cell.Data.enchantPoint <= 0)//不满足摸魔条件的去掉
                continue;
            EnchantBagItemCellData data = new EnchantBagItemCellData(cell);
            // If two cells share an ID, the later one replaces the earlier, so exactly one entry
            // per ID remains.
            if (_BagMatList.ContainsKey(data.ID))
                _BagMatList[data.ID] = data;
            else
                _BagMatList.Add(data.ID, data);
        }
        // Returns the field itself, not a copy.
        return _BagMatList;
    }

    /// <summary>
    /// 初始化背包中的材料
    /// </summary>
    /// <returns></returns>
    public List<EnchantBagItemCellData> InitBagMatList()
    {
        // The values go into a new list, so callers can reorder it without touching the
        // dictionary, though its entries are the same objects.
        Dictionary<int, EnchantBagItemCellData> bag = InitBagMat();
        List<EnchantBagItemCellData> list = new List<EnchantBagItemCellData>();
        list.AddRange(bag.Values);
        return list;
    }

    /// <summary>
    /// 取得所有选中的附魔材料
    /// </summary>
    /// <returns></returns>
    public List<EnchantBagItemCellData> GetUsedEnchantMatList()
    {
        // Keeps entries with SelectedNum above 0; their ID and SelectedNum are what
        // SendEnchorMessage writes.
        List<EnchantBagItemCellData> usedList = new List<EnchantBagItemCellData>();
        foreach (EnchantBagItemCellData cell in _BagMatList.Values)
        {
            if (cell != null && cell.SelectedNum > 0 )
                usedList.Add(cell);
        }
        return usedList;
    }

    /// <summary>
    /// Adds or removes one unit of a material and moves the preview by that material's
    /// enchantPoint. The entry is looked up by ID in _BagMatList, so the passed object only
    /// supplies the ID.
    /// </summary>
    public void RequestUpdateMat(bool isAdd, EnchantBagItemCellData itemCell)
    {
        //得到EnchantBagItemCellData 
        int id = itemCell.ID;
        EnchantBagItemCellData cellData ;
        _BagMatList.TryGetValue(id, out cellData);
        // An ID not in the bag list returns with no event.
        if (cellData == null)
            return;
        //选择材料
        if (isAdd)
        {
            //满了
            if (IsEnchantFull_Temp)
            {
                // The full check runs before the add, so one unit may push the preview past the
                // maximum. Example: max 100, preview 95, a 10-point unit gives 105, and the next
                // add is refused. With no current gear this check never blocks.
                InvokeUpdateCellDataEvt(EnchantManager.Mat_Full, cellData);
                return;
            }
            //附魔材料都选完了
            if (cellData.SelectedNum >= cellData.MaxNum)
            {
                // SelectedNum may not exceed the entry's MaxNum.
                InvokeUpdateCellDataEvt(EnchantManager.Mat_NoneMat, cellData);
                return;
            }
            
            cellData.SelectedNum++;
            _tempCurEnchantPoint += cellData.CellData.Data.enchantPoint;
            InvokeUpdateCellDataEvt(EnchantManager.Mat_NumChange_Add, cellData);
        }
        else
        {
            // Removing at zero clamps to 0 and returns without an event, so the preview is never
            // lowered for a unit that was not added.
            if (cellData.SelectedNum <= 0)
            {
                cellData.SelectedNum = 0;
                return;
            }

            cellData.SelectedNum--;
            _tempCurEnchantPoint -= cellData.CellData.Data.enchantPoint;
            InvokeUpdateCellDataEvt(EnchantManager.Mat_NumChange_Remove, cellData);
        }
        
    }
    /// <summary>
    ///清空背包材料
    /// </summary>
    public void ClearBagMat()
    {
        //如果当前装备为空
        if (_curEnchantEquip == null)
        {
            _tempCurEnchantPoint = 0;
            // Both branches empty the dictionary, so InitBagMatList must run again before
            // materials can be picked.
            _BagMatList.Clear();
        }
        else
        {
            // With gear current, the preview resets to that gear's stored points rather than 0.
            _tempCurEnchantPoint = _curEnchantEquip.CellData.curEnchantPoint;
            _BagMatList.Clear();
        }
    }

    public int GetCurAddEnchantNum()
    {
        // Recounts the selection as the sum of SelectedNum × enchantPoint, leaving out the gear's
        // stored points. Example: 3 units of a 10-point item and 1 of a 25-point one give 55.
        int tempAddEnchantNum = 0;
        foreach (EnchantBagItemCellData cell in _BagMatList.Values)
        {
            if (cell.SelectedNum > 0)
                tempAddEnchantNum += cell.SelectedNum * cell.CellData.Data.enchantPoint;
        }
        return tempAddEnchantNum;
    }

    /// <summary>
    /// 附魔成功，清空当前装备和材料选中信息
    /// </summary>
    private void OnEnchantOK()
    {
        //清空背包材料
        ClearBagMat();
        // Sends EnchantOK with null data, so OnUpdateCellData handlers must accept a null second
        // argument.
        InvokeUpdateCellDataEvt(EnchantManager.EnchantOK, null);
    }
    #endregion

    #region 当前装备
    protected void InvokeChangeCurEquipEvt(int eventOp, EnchantEquipCellData data)
    {
        if (OnChangeCurEquipListner != null)
        {
            OnChangeCurEquipListner(eventOp, data);
        }
    }
    #region get function
    /// <summary>
    /// 玩家选中材料后，修改客户端显示的信息
    /// </summary>
    public int TempCurEnchantPoint
    {
        get { return _tempCurEnchantPoint; }
    }

    public float EnchantProgress
    {
        get
        {
            // Share of the maximum reached by the preview, clamped to 0 to 1. Example: 50 of 200
            // gives 0.25, and 260 of 200 gives 1. Needs a current gear, since it is read without a
            // null check.
            return Mathf.Clamp01((float)_tempCurEnchantPoint / (float)_curEnchantEquip.CellData.maxEnchantPoint);
        }
    }

    public int TempCurEnchantLv
    {
        get 
        {
            // Level that the preview points would reach, worked out by
            // HeroEquipCell.GetCurEnchantLv; also needs a current gear.
            return HeroEquipCell.GetCurEnchantLv(_curEnchantEquip.CellData.MaxEnchantLv, _tempCurEnchantPoint);
        }
    }

    #region  判断是否满档次
    public bool IsEnchantFull_Temp
    {
        get
        {
            if (_curEnchantEquip == null)
                return false;
            // Uses >=, so reaching the maximum exactly already counts as full.
            return _tempCurEnchantPoint >= _curEnchantEquip.CellData.maxEnchantPoint;
        }
    }

    public bool IsEnchantFull
    {
        get
        {
            if (_curEnchantEquip == null)
                return false;
            // Reads the gear's stored state and ignores the selected materials, unlike
            // IsEnchantFull_Temp, which uses the preview.
            return _curEnchantEquip.CellData.IsEnchantFull;
        }
    }
    #endregion

    public bool CanEnchant
    {
        get 
        {
            if (_curEnchantEquip == null)
                return false;
            // Gear whose MaxEnchantLv is 0 or less cannot be enchanted.
            return _curEnchantEquip.CellData.MaxEnchantLv > 0;
        }
    }

    public bool HadAddMat
    {
        get 
        {
            if (_curEnchantEquip == null)
                return false;
            // True only when the preview is above the stored points; since every material has
            // enchantPoint above 0, that means at least one unit is selected.
            return _tempCurEnchantPoint > _curEnchantEquip.CellData.curEnchantPoint;
        }
    }
    #endregion

    public EnchantEquipCellData[] EquipList
    {
        get { return _EquipList;}
    }

    public EnchantEquipCellData[] InitEquipList(GameHero hero)
    {
        HeroEquipCell[] heroEquipList = hero.EquipmentArr;
        // Fresh wrappers on each call, so IsSelected flags on earlier wrappers are dropped; the
        // array length matches the hero's slot count.
        _EquipList = new EnchantEquipCellData[heroEquipList.Length];
        for (int i = 0, max = _EquipList.Length; i < max; i++)
        {
            _EquipList[i] = new EnchantEquipCellData(heroEquipList[i], true);
        }
        return _EquipList;
    }


    public EnchantEquipCellData CurEnchantEquip
    {
        get { return _curEnchantEquip; }
    }

    /// <summary>
    /// Needs InitEquipList first, since _EquipList is read here without a null check.
    /// </summary>
    public void ChangeCurEnchantEquip(EnchantEquipCellData cell)
    {
        // A null or empty slot clears the selection instead.
        if (cell == null || cell.CellData.IsEmpty)
        {
            ClearCurEnchantEquip();
            return;
        }

        for (int i = 0, max = _EquipList.Length; i < max; i++)
        {
            EnchantEquipCellData heroCell = _EquipList[i];
            // Matched by GridId, not by reference, so the wrapper held in _EquipList becomes
            // current even when a different object is passed in.
            if (heroCell.CellData.GridId == cell.CellData.GridId)
            {
                _curEnchantEquip = heroCell;
                // The preview restarts from the new gear's stored points.
                _tempCurEnchantPoint = heroCell.CellData.curEnchantPoint;
                heroCell.IsSelected = true;
            }
            else
            {
                heroCell.IsSelected = false;
            }
        }
        // The event carries the passed cell, not the matched wrapper. If no GridId matches, every
        // entry is unselected and _curEnchantEquip keeps its earlier value.
        InvokeChangeCurEquipEvt(EnchantManager.Equip_Changed, cell);
    }

    public void ClearCurEnchantEquip()
    {
        // The gear list and _curEnchantEquip are both nulled, so the getters that check it for
        // null see no selected gear.
        _EquipList = null ;
        _curEnchantEquip = null;
        // Equip_Clear goes out with null data, so handlers must accept null. InitEquipList must
        // run again before ChangeCurEnchantEquip is used.
        InvokeChangeCurEquipEvt(EnchantManager.Equip_Clear, null);
    }

    #region 一键附魔相关
    /// <summary>
    /// 每1点魔幻的晶钻镶嵌数
    /// </summary>
    /// <returns></returns>
    public int GetGoldOfOneKeyEnchant()
    {
        EnchantEquipCellData tempCurEnchantEquip = _curEnchantEquip;
        if (tempCurEnchantEquip == null)
            return 0;
        int curEnchantPoint = tempCurEnchantEquip.CellData.curEnchantPoint;
        int maxEnchantPoint = tempCurEnchantEquip.CellData.maxEnchantPoint;
        // Costs 3 per missing point. Example: current 40, max 100 gives (100 - 40) × 3 = 180; with
        // no gear the result is 0.
        return (maxEnchantPoint - curEnchantPoint) * 3;
    }

    /// <summary>
    /// 附魔需要的钻石数
    /// </summary>
    /// <returns></returns>
    public int GetMoneyOfEnchant()
    {
        EnchantEquipCellData tempCurEnchantEquip = _curEnchantEquip;
        if (tempCurEnchantEquip == null)
            return 0;

        int quality;
        // The value stored in quality is the per-point cost for the gear's quality, 1 to 5; any
        // other quality leaves it at 0, so the result is 0.
        _EnchantCost.TryGetValue((int)_curEnchantEquip.CellData.Data.quality, out quality);

        int curEnchantPoint = tempCurEnchantEquip.CellData.curEnchantPoint;
        // The preview is capped at the maximum, so points past the cap are not charged. Example:
        // quality 2 costs 150 per point; current 40, preview 70, max 60 gives 150 × (60 - 40) =
        // 3000.
        int tempEnchantPoint = Mathf.Min(_tempCurEnchantPoint, tempCurEnchantEquip.CellData.maxEnchantPoint);
        return quality * (tempEnchantPoint - curEnchantPoint);
    }
    #endregion
    #endregion

    #region 魔幻材料单个镶嵌协议相关
    /// <summary>
    /// 发送附魔协议
    /// </summary>
    /// <param name="heroId"></param>
    /// <param name="posId"></param>
    /// <param name="list"></param>
    public void SendEnchorMessage(int heroId, sbyte posId, List<EnchantBagItemCellData> list)
    {
        // Layout: hero ID as int, slot as sbyte, entry count as short, then for each entry its ID
        // as int and SelectedNum as short. The count and the numbers are cast to short, so values
        // above 32767 wrap.
        MessageBase message = NetworkManager.GetInstance().GetMessage((short)OPERATORCODE.C2G_CMD_STONE_ENCHANT);
        message.writeInt(heroId);
        message.writeSbyte(posId);

        short typeCount = (short)list.Count;
        message.writeShort(typeCount);//材料号
        foreach (EnchantBagItemCellData cell in list)
        {
            message.writeInt(cell.ID);//材料ID
            message.writeShort((short)cell.SelectedNum);//镶嵌数量
        }
        NetworkManager.GetInstance().SendMessage(message);
    }

    /// <summary>
    /// 附魔协议返回应答
    /// </summary>
    /// <param name="message"></param>
    public void ProcessEnchorMessage(MessageBase message)
    {
        // Reads the reply in a fixed order: a success byte, then on success the hero ID, slot and
        // new points; otherwise an int reason, used as a localized string ID for the alert.
        sbyte isSuccess = message.readSbyte();
        // Only the value 1 counts as success.
        if (isSuccess == 1)
        {
            int heroId = message.readInt();
            sbyte posId = message.readSbyte();
            short enchantPoint = message.readShort();

            //更新返回装备的附魔档次 
            UpdateHeroEquipEnchantPoint(heroId, posId, enchantPoint);
            //清空背包材料，刷新选中的材料信息
            OnEnchantOK();
            //播放成功音效
            UIFuncAudioManager.GetInstance().Play(1024);
        }
        else
        {
            int failReason = message.readInt();
            //提示魔幻附魔失败的原因
            AlertHelper.ShowAlert(ManualLangCommon.GetString(failReason));
        }
    }
    #endregion

    #region 一键附魔协议相关

    /// <summary>
    /// 发送一键附魔协议
    /// </summary>
    /// <param name="heroId"></param>
    /// <param name="posId"></param>
    public void SendOneKeyEnchorMessage(int heroId, sbyte posId)
    {
        // Sends only the hero and the slot, with no material list, unlike SendEnchorMessage.
        MessageBase msg = NetworkManager.GetInstance().GetMessage((short)OPERATORCODE.C2G_CMD_STONE_ENCHANT_ONEKEY);
        msg.writeInt(heroId);//英雄
        msg.writeSbyte(posId);//位置
        NetworkManager.GetInstance().SendMessage(msg);
    }
    /// <summary>
    /// 一键附魔协返回应答
    /// </summary>
    /// <param name="message"></param>
    public void ProcessOneKeyEnchorMessage(MessageBase message)
    {
        // Same reply layout as ProcessEnchorMessage, but success plays no sound.
        sbyte isSuccess = message.readSbyte();
        if (isSuccess == 1)
        {
            int heroId = message.readInt();
            sbyte posId = message.readSbyte();
            short enchantPoint = message.readShort();

            //更新返回装备的附魔档次 
            UpdateHeroEquipEnchantPoint(heroId, posId, enchantPoint);
            //清空背包材料，刷新选中的材料信息
            OnEnchantOK();
        }
        else
        {
            //缺少钻石
            int failReason = message.readInt();
            // On failure the reason int goes straight to ShowAlert, together with
            // SteinPlayerCommon.OnShowRechargeUI as a callback and a localized string as a label.
            AlertHelper.ShowAlert(failReason
                , null
                , SteinPlayerCommon.OnShowRechargeUI
                , null
                , ManualLangCommon.GetString(206)
                , null);
        }
    }
    #endregion

    #region 属性计算
    /// <summary>
    /// Maps each property code to its display name. Because the field is static, the names are
    /// fetched from ManualLangCommon once, when the class is first used.
    /// </summary>
    public static Dictionary<int, string> OutFitEnchant_MAP = new Dictionary<int, string>(){
        {(int)OutfitProperty.OF_BOOST, ManualLangCommon.GetString(20000)},//力量
        {(int)OutfitProperty.OF_AGILE, ManualLangCommon.GetString(20001)},//敏捷
        {(int)OutfitProperty.OF_INTELLIGENCE, ManualLangCommon.GetString(20002)},//智慧
        {(int)OutfitProperty.OF_STAMINA, ManualLangCommon.GetString(20003)},//体力
        {(int)OutfitProperty.OF_ATK, ManualLangCommon.GetString(20004)},//攻击力
        {(int)OutfitProperty.OF_ATTACKSPEED, ManualLangCommon.GetString(20005)},//速度
        {(int)OutfitProperty.OF_MAGIC_ATTACK, ManualLangCommon.GetString(20006)},//魔法攻击
        {(int)OutfitProperty.OF_PHYSICS_DEFENSE, ManualLangCommon.GetString(20007)},//物理防御
        {(int)OutfitProperty.OF_MAGIC_DEFENSE, ManualLangCommon.GetString(20008)},//魔法防御
        {(int)OutfitProperty.OF_MAX_HP, ManualLangCommon.GetString(20009)},//最大生命
        {(int)OutfitProperty.OF_MAGIC_SUCK, ManualLangCommon.GetString(20010)},//法术吸取
        {(int)OutfitProperty.OF_SUCK_BLOOD, ManualLangCommon.GetString(20011)},//血量吸取

        {(int)OutfitProperty.OF_DODGE, ManualLangCommon.GetString(20012)},// 闪避
        {(int)OutfitProperty.OF_HIT, ManualLangCommon.GetString(20013)},//命中
        {(int)OutfitProperty.OF_CRIT, ManualLangCommon.GetString(20014)},//暴击
        {(int)OutfitProperty.OF_CRIT_INJURY, ManualLangCommon.GetString(20015)},//暴击伤痛

        {(int)OutfitProperty.OF_MP, ManualLangCommon.GetString(20016)},//魔法值
        {(int)OutfitProperty.OF_COOLDOWN, ManualLangCommon.GetString(20017)},//冷却时间

        {(int)OutfitProperty.OF_XS_QIANGHUA, ManualLangCommon.GetString(20018)},//强化幸运属性
        {(int)OutfitProperty.OF_XS_MOFA, ManualLangCommon.GetString(20019)},//技法伤害幸运属性
        {(int)OutfitProperty.OF_XS_XUNZHANG, ManualLangCommon.GetString(20020)},//勋章幸运属性
        {(int)OutfitProperty.OF_XS_BAOZANG, ManualLangCommon.GetString(20021)},//宝藏幸运属性

        {(int)OutfitProperty.OF_SHIZHONGJI, ManualLangCommon.GetString(20022)},//时钟级
        {(int)OutfitProperty.OF_CHABAOJIANSU, ManualLangCommon.GetString(20023)},//茶包加速
        {(int)OutfitProperty.OF_PAOPAOTANG, ManualLangCommon.GetString(20024)}, //泡泡糖
    };

    /// <summary>
    /// 传入附魔装备的数据，返回附魔信息
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public string GetEnchantPropertyStr(EnchantEquipCellData data)
    {
        // Writes one line per property with non-empty text; a property whose base and bonus add up
        // to 0 is left out. Each line ends with AppendLine, so a non-empty result ends with a
        // newline.
        StringBuilder sb = new StringBuilder();
        foreach (int properTy in OutFitEnchant_MAP.Keys)
        {
            string detailText = GetDetailText(properTy, data);
            if (!string.IsNullOrEmpty(detailText))
            {
                sb.Append(detailText);
                sb.AppendLine();
            }
        }
        return sb.ToString();
    }

    private string GetDetailText(int properTy, EnchantEquipCellData data)
    {
        string detailText = GetDetailTextValue(properTy, data);
        if (!string.IsNullOrEmpty(detailText))
        {
            // Its only caller passes keys taken from the map, so this lookup finds them.
            string propertyStr = OutFitEnchant_MAP[properTy];
            return propertyStr + " : " + detailText;
        }
        return string.Empty;
    }

    /// <summary>
    /// Base value comes from the item data, and the bonus is the enchant data's full value scaled
    /// by CurEnchantLv / MaxEnchantLv. A non-outfit item gives an empty string, and missing enchant
    /// data gives a bonus of 0.
    /// </summary>
    private string GetDetailTextValue(int properTy, EnchantEquipCellData data)
    {
        string detailText = string.Empty;
        OutFitEnchantData enchantData = data.EnchantData;
        OutfitData baseData = data.CellData.Data as OutfitData;
        if (baseData == null)
            return detailText;
        bool hadEnchant = !(enchantData == null);
        // A code not listed here skips every case and yields an empty string.
        switch (properTy)
        {
            case (int)OutfitProperty.OF_BOOST://力量[差值]
            case (int)OutfitProperty.OF_AGILE://敏捷[差值]
            case (int)OutfitProperty.OF_INTELLIGENCE://智慧[差值]
            case (int)OutfitProperty.OF_STAMINA://体力[差值]
            case (int)OutfitProperty.OF_ATK://攻击加[差值]
            case (int)OutfitProperty.OF_ATTACKSPEED://攻击速度[差值]
            case (int)OutfitProperty.OF_MAGIC_ATTACK://魔法攻击[差值]
            case (int)OutfitProperty.OF_PHYSICS_DEFENSE://物理防御[差值]
            case (int)OutfitProperty.OF_MAGIC_DEFENSE://魔法防御[差值]
            case (int)OutfitProperty.OF_MAX_HP://最大生命[差值]
            case (int)OutfitProperty.OF_MAGIC_SUCK://法术吸取[差值]
            case (int)OutfitProperty.OF_SUCK_BLOOD://血量吸取[差值]

            case (int)OutfitProperty.OF_DODGE://闪避[差值]
            case (int)OutfitProperty.OF_HIT://命中[差值]
            case (int)OutfitProperty.OF_CRIT://暴击[差值]
            case (int)OutfitProperty.OF_CRIT_INJURY://暴击伤痛[差值]

            case (int)OutfitProperty.OF_XS_QIANGHUA://强化幸运属性[差值]
            case (int)OutfitProperty.OF_XS_MOFA://技法伤害幸运属性[差值]
            case (int)OutfitProperty.OF_XS_XUNZHANG://勋章幸运属性[差值]
            case (int)OutfitProperty.OF_XS_BAOZANG://宝藏幸运属性[差值]
                float originValue = baseData.GetPeroPertyAddValue(properTy);
                float edgeValue = 0;
                //已经有附魔信息
                if (hadEnchant)
                {
                    float everyEnchant = enchantData.GetPeroPertyAddValue(properTy);
                    // Multiplies before dividing, in float. Example: full value 30 at level 2 of 5
                    // gives 30 × 2 / 5 = 12.
                    edgeValue = everyEnchant * data.CellData.CurEnchantLv / data.CellData.MaxEnchantLv;
                }
                detailText = GetEnchantViewStr(originValue, edgeValue);
                break;
            case (int)OutfitProperty.OF_MP://魔法设值[百分比]
            case (int)OutfitProperty.OF_COOLDOWN://冷却时间[百分比]
                float originCrit = baseData.GetPeroPertyAddValue(properTy);
                float edgeCrit = 0;
                if (hadEnchant)
                {
                    float everyEnchantCrit = enchantData.GetPeroPertyAddValue(properTy);
                    edgeCrit = everyEnchantCrit * data.CellData.CurEnchantLv / data.CellData.MaxEnchantLv;
                }
                // Stored in hundredths, so 250 is shown as 2.5 with a % sign.
                detailText = GetEnchantViewStr(originCrit / 100, edgeCrit / 100, true);
                break;
            case (int)OutfitProperty.OF_SHIZHONGJI://时钟级[千分比]
            case (int)OutfitProperty.OF_CHABAOJIANSU://茶包加速[千分比]
            case (int)OutfitProperty.OF_PAOPAOTANG://泡泡糖[千分比]
                float originXY = baseData.GetPeroPertyAddValue(properTy);
                float edgeXY = 0;
                if (hadEnchant)
                {
                    float everyEnchantCrit = enchantData.GetPeroPertyAddValue(properTy);
                    edgeXY = everyEnchantCrit * data.CellData.CurEnchantLv / data.CellData.MaxEnchantLv;
                }
                // Stored in thousandths, so 250 is shown as 0.25 with a % sign.
                detailText = GetEnchantViewStr(originXY / 1000, edgeXY / 1000, true);
                break;
        }
        return detailText;
    }

    /// <summary>
    /// 取得单次属性值
    /// </summary>
    /// <param name="properTy"></param>
    /// <param name="data">在玩家选择当前装备以后在获取数据</param>
    /// <returns></returns>
    public string GetEnchantValue(int properTy, EnchantEquipCellData data)
    {
        // Uses the same scaling as GetDetailTextValue but shows only the bonus; it is empty when
        // either data is missing, so gear without enchant data shows nothing.
        string detailText = string.Empty;
        OutFitEnchantData enchantData = data.EnchantData;
        OutfitData baseData = data.CellData.Data as OutfitData;
        if (enchantData == null || baseData == null)
            return detailText;

        switch (properTy)
        {
            case (int)OutfitProperty.OF_BOOST://力量[差值]
            case (int)OutfitProperty.OF_AGILE://敏捷[差值]
            case (int)OutfitProperty.OF_INTELLIGENCE://智慧[差值]
            case (int)OutfitProperty.OF_STAMINA://体力[差值]
            case (int)OutfitProperty.OF_ATK://攻击加[差值]
            case (int)OutfitProperty.OF_ATTACKSPEED://攻击速度[差值]
            case (int)OutfitProperty.OF_MAGIC_ATTACK://魔法攻击[差值]
            case (int)OutfitProperty.OF_PHYSICS_DEFENSE://物理防御[差值]
            case (int)OutfitProperty.OF_MAGIC_DEFENSE://魔法防御[差值]
            case (int)OutfitProperty.OF_MAX_HP://最大生命[差值]
            case (int)OutfitProperty.OF_MAGIC_SUCK://法术吸取[差值]
            case (int)OutfitProperty.OF_SUCK_BLOOD://血量吸取[差值]

            case (int)OutfitProperty.OF_DODGE://闪避[差值]
            case (int)OutfitProperty.OF_HIT://命中[差值]
            case (int)OutfitProperty.OF_CRIT://暴击[差值]
            case (int)OutfitProperty.OF_CRIT_INJURY://暴击伤痛[差值]

            case (int)OutfitProperty.OF_XS_QIANGHUA://强化幸运属性[差值]
            case (int)OutfitProperty.OF_XS_MOFA://技法伤害幸运属性[差值]
            case (int)OutfitProperty.OF_XS_XUNZHANG://勋章幸运属性[差值]
            case (int)OutfitProperty.OF_XS_BAOZANG://宝藏幸运属性[差值]
                float everyEnchant = enchantData.GetPeroPertyAddValue(properTy);
                float curValue = everyEnchant * data.CellData.CurEnchantLv / data.CellData.MaxEnchantLv;
                detailText = GetEnchantViewStr(curValue);
                break;
            case (int)OutfitProperty.OF_MP://魔法设值[百分比]
            case (int)OutfitProperty.OF_COOLDOWN://冷却时间[百分比]
                float everyEnchantCrit = enchantData.GetPeroPertyAddValue(properTy);
                float curValueCrit = everyEnchantCrit * data.CellData.CurEnchantLv / data.CellData.MaxEnchantLv;
                detailText = GetEnchantViewStr(curValueCrit / 100, true);
                break;
            case (int)OutfitProperty.OF_SHIZHONGJI://时钟级[千分比]
            case (int)OutfitProperty.OF_CHABAOJIANSU://茶包加速[千分比]
            case (int)OutfitProperty.OF_PAOPAOTANG://泡泡糖[千分比]
                float everyEnchantXY = enchantData.GetPeroPertyAddValue(properTy);
                float curValueXY = everyEnchantXY * data.CellData.CurEnchantLv / data.CellData.MaxEnchantLv;
                detailText = GetEnchantViewStr(curValueXY / 1000, true);
                break;
        }
        return detailText;
    }

    /// <summary>
    /// 界面显示字符段
    /// </summary>
    /// <param name="baseValue">原始值 + enchantValue(增量)</param>
    /// <param name="enchantValue">当前增量</param>
    /// <param name="isPersent"></param>
    /// <returns></returns>
    private string GetEnchantViewStr(float baseValue, float enchantValue, bool isPersent = false)
    {
        // Uses color tags with [-] closing each: base in white, bonus in green. Example: base 10,
        // bonus 4 gives [FFFFFF]10[-][00FF00]+[-][00FF00]4[-]. A base of 0 or below is not shown,
        // and a negative bonus appears without the plus sign.
        if (baseValue + enchantValue == 0)
            return string.Empty;
        string str = string.Empty;
        if (baseValue > 0)
        {
            str += "[FFFFFF]" + baseValue;
            if (isPersent)
                str += "%";
            str += "[-]";
            if (enchantValue > 0)
            {
                str += "[00FF00]+[-]";
            }
        }
        if (enchantValue != 0)
        {
            str += "[00FF00]" + enchantValue;
            if (isPersent)
                str += "%";
            str += "[-]";
        }
        return str;
    }

    private string GetEnchantViewStr(float enchantValue, bool isPersent = false)
    {
        string str = string.Empty;
        // A zero bonus gives an empty string; otherwise the value is shown in green, with % when
        // asked.
        if (enchantValue != 0)
        {
            str += "[00FF00]" + enchantValue;
            if (isPersent)
                str += "%";
            str += "[-]";
        }
        return str;
    }
    #endregion

}
