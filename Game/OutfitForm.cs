/// <summary>
/// Lazily created singleton that reads outfit rows: the enchant limit, the assemble info strings, a
/// set of stat columns, and the heroes allowed to equip the outfit. Stored entries are returned
/// from the shared map by key.
/// </summary>
public class OutfitForm : GoodsDataForm
{
    private static OutfitForm _instance = null;

    private OutfitForm() { }

    public static OutfitForm GetInstance()
    {
        if (_instance == null)
        {
            _instance = new OutfitForm();
        }
        return _instance;
    }

    public override void ReadProperty(ItemData goods)
    {
        OutfitData data = goods as OutfitData;
        data.maxEnchantLevel = this.ReadInt("maxEnchantLevel");
        data.assembleByInfoStr = this.ReadUTF8("assembleByInfo");
        data.assembleToInfoStr = this.ReadUTF8("assembleToInfo");

        // These stat columns have no basic prefix, unlike the hero quality table, and this table
        // adds speed and attack-interval fields.
        data.basicPower = this.ReadFloat("Power");
        data.basicAgility = this.ReadFloat("Agility");
        data.basicBrains = this.ReadFloat("Brains");

        data.maxHp = this.ReadFloat("MaxHp");
        data.physicalAtk = this.ReadFloat("PhiAtt");
        data.magicAtt = this.ReadFloat("MagAtt");
        data.physicialDef = this.ReadFloat("PhiDef");
        data.magicDef = this.ReadFloat("MagDef");
        data.hpRecover = this.ReadFloat("HpRecover");
        data.mpRecover = this.ReadFloat("MpRecover");
        data.evade = this.ReadFloat("Evade");
        data.physicalCrit = this.ReadFloat("PhiCrit");
        data.magicCrit = this.ReadFloat("MagCrit");
        data.physicalArmor = this.ReadFloat("PreventPhiDef");
        data.magicResistance = this.ReadFloat("PreventMagDef");
        data.magReduceRate = this.ReadFloat("MagReduceRate");
        data.damageReductionRate = this.ReadFloat("DamageReduceRate");
        data.magReduce = this.ReadFloat("MagReduce");
        data.damageReduction = this.ReadFloat("DamageReduce");
        data.heal = this.ReadFloat("Heal");
        data.mpDecrease = this.ReadFloat("MpDec");
        data.speed = this.ReadFloat("Speed");
        data.attackIntervalModifier = this.ReadFloat("AttSpeedAddRate");
        data.vampire = this.ReadFloat("XiXue");
        data.hit = this.ReadFloat("Hit");
        // Looks up the outfit's goodsId in EquipmentHeroDataForm. An outfit with no row there
        // throws KeyNotFoundException, so that row cannot be read.
        data.canEquipHeroArray = EquipmentHeroDataForm.GetInstance().GetData(data.goodsId);
    }

    
    public OutfitData GetData(int id)
    {
        return _dataMap[id] as OutfitData;
    }
}
