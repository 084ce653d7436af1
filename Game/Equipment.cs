/// <summary>
/// Wraps equipment item data: stat properties read straight from the OutfitData held in _data, plus
/// enchant bonuses looked up by goods id from the enchant table on first use. SetGoodsData copies
/// the base stats into a fixed 25-slot array so GetPropertyValue can fetch one by numeric type;
/// until SetGoodsData has run, every slot reads 0. Enchant values come from the cached
/// OutFitEnchantData, either in full or scaled by the enchant level reached for a given point
/// count.
/// </summary>
public class Equipment : AItem
{
    #region 属性

    /// <summary>
    /// Indexed by property type; slots 18, 19 and 24 are not written by SetGoodsData and stay 0.
    /// </summary>
    protected float[] basicPropertyArr = new float[25]; // 点化基础属性计算表

    #endregion

    #region 构造函数&公开方法

        public Equipment() : base()
    { 
    }
    #endregion

    #region 接口方法

        public OutfitData GetData
    {
        get
        {
            return _data as OutfitData;
        }
    }

        public int maxEnchantLevel
    {
        get { return GetData.maxEnchantLevel; }
    }

        public bool IsCanEnchant
    {
        // Equipment whose maxEnchantLevel is 0 or below counts as not enchantable, and both
        // GetEnchantPropertyValue overloads return 0 for it.
        get { return GetData.maxEnchantLevel > 0; }
    }

    private int _curEnchantPoint;
        public int curEnchantPoint
    {
        get { return _curEnchantPoint; }
        set { _curEnchantPoint = value; }
    }

    private OutFitEnchantData _enchantData;
    /// <summary>
    /// Loaded lazily by goods id and cached; while the table lookup returns null the field stays
    /// null and the lookup is repeated on each access.
    /// </summary>
    public OutFitEnchantData EnchantData
    {
        get
        {
            if (_enchantData == null && maxEnchantLevel > 0 && GetData != null)
            {
                int id = GetData.goodsId;
                _enchantData = OutFitEnchantForm.GetInstance().GetData(id);
            }
            return _enchantData;
        }
    }

        /// <summary>
        /// Returns the full bonus for the property type; reading EnchantData in the check triggers
        /// the lazy load, so _enchantData is already set when it is used below.
        /// </summary>
        public float GetEnchantPropertyValue(int type)
    {
        if( EnchantData == null || maxEnchantLevel <= 0)
        {
            return 0;
        }
        return _enchantData.GetPeroPertyAddValue(type);
    }

        /// <summary>
        /// Scales the full bonus by the fraction of maxEnchantLevel reached, with
        /// HeroEquipCell.GetCurEnchantLv turning pointOffer into a level. For a total of 100, a max
        /// level of 5 and a computed level of 2, the result is 100 * 2 / 5 = 40; the float total
        /// keeps the division fractional.
        /// </summary>
        public float GetEnchantPropertyValue(int type,int pointOffer)
    {
        if(EnchantData == null || maxEnchantLevel <= 0)
        {
            return 0;            
        }

        float totalValue = _enchantData.GetPeroPertyAddValue(type);
        return totalValue * HeroEquipCell.GetCurEnchantLv(maxEnchantLevel, pointOffer) / maxEnchantLevel;
    }

        public string assembleToInfo
    {
        get { return GetData.assembleToInfoStr; }
    }

        public EquipmentHeroData CanEquipHeroArr
    {
        get { return GetData.canEquipHeroArray; }
    }

        public float basicPower
    {
        get { return GetData.basicPower; }
    }

        public float basicAgility
    {
        get { return GetData.basicAgility; }
    }

        public float basicBrains
    {
        get { return GetData.basicBrains; }
    }

        public float maxHp
    {
        get { return GetData.maxHp; }
    }

        public float physicalAtk
    {
        get { return GetData.physicalAtk; }
    }

        public float magicAtt
    {
        get { return GetData.magicAtt; }
    }

        public float physicialDef
    {
        get { return GetData.physicialDef; }
    }

        public float magicDef
    {
        get { return GetData.magicDef; }
    }

        public float hpRecover
    {
        get { return GetData.hpRecover; }
    }

        public float mpRecover
    {
        get { return GetData.mpRecover; }
    }

        public float evade
    {
        get { return GetData.evade; }
    }

        public float physicalCrit
    {
        get { return GetData.physicalCrit; }
    }

        public float magicCrit
    {
        get { return GetData.magicCrit; }
    }

        public float vampire
    {
        get { return GetData.vampire; }
    }

        public float physicalArmor
    {
        get { return GetData.physicalArmor; }
    }

        public float magicResistance
    {
        get { return GetData.magicResistance; }
    }

        public float heal
    {
        get { return GetData.heal; }
    }

        public float mpDecrease
    {
        get { return GetData.mpDecrease; }
    }

        public float damageAdditionRate
    {
        get { return GetData.magReduceRate; }
    }

        public float damageReductionRate
    {
        get { return GetData.damageReductionRate; }
    }

        public float damageAddition
    {
        get { return GetData.magReduce; }
    }

        public float damageReduction
    {
        get { return GetData.damageReduction; }
    }

        public float Hit
    {
        get { return GetData.hit; }
    }

    #endregion

    #region 虚方法&静态方法

        /// <summary>
        /// The base call comes first, then each base stat is snapshotted into basicPropertyArr; the
        /// array is refreshed only here, so it reflects the data from the latest call.
        /// </summary>
        public override void SetGoodsData(ItemData data)
    {
        base.SetGoodsData(data);

        basicPropertyArr[0] = GetData.basicPower;
        basicPropertyArr[1] = GetData.basicAgility;
        basicPropertyArr[2] = GetData.basicBrains;

        //战斗属性
        basicPropertyArr[3] = GetData.maxHp;
        basicPropertyArr[4] = GetData.physicalAtk;
        basicPropertyArr[5] = GetData.magicAtt;
        basicPropertyArr[6] = GetData.physicialDef;
        basicPropertyArr[7] = GetData.magicDef;
        basicPropertyArr[8] = GetData.hpRecover;
        basicPropertyArr[9] = GetData.mpRecover;
        basicPropertyArr[10] = GetData.evade;
        basicPropertyArr[11] = GetData.physicalCrit;
        basicPropertyArr[12] = GetData.magicCrit;
        basicPropertyArr[13] = GetData.vampire;
        basicPropertyArr[14] = GetData.physicalArmor;
        basicPropertyArr[15] = GetData.magicResistance;
        basicPropertyArr[16] = GetData.heal;
        
        basicPropertyArr[17] = GetData.mpDecrease;
        // Slots 20 to 23 are written in descending order; the index on each line, not the line
        // order, decides which type number returns which stat.
        basicPropertyArr[23] = GetData.magReduceRate;
        basicPropertyArr[22] = GetData.damageReductionRate;
        basicPropertyArr[21] = GetData.magReduce;
        basicPropertyArr[20] = GetData.damageReduction;
    }

    /// <summary>
    /// There is no bounds check, so a type outside 0 to 24 throws IndexOutOfRangeException.
    /// </summary>
    public float GetPropertyValue(int type)
    {
        return basicPropertyArr[type];
    }

    #endregion
}
