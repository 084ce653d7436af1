/*
 * Describes an equipment item: its enchant cap, the items it is assembled from and into, the
 * heroes that can wear it, and a set of float stat bonuses. The recipe is kept as a dictionary of
 * item id to count, which assembleByInfoStr writes to and parses from text shaped like
 * "id,count;". WritePropertyToMessage streams the fields in a fixed order. GetPeroPertyAddValue
 * maps a PropertyAddType number to one stat, and GetPeroPertyShowText scales and formats that stat
 * for display.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class OutfitData : ItemData, IProperty
{
    public int maxEnchantLevel;
    /// <summary>
    /// Stays null until assembleByInfoStr is given a value it parses; GetAssembleInfo returns it as
    /// it is, so callers can receive null.
    /// </summary>
    public Dictionary<int, int> assembleByInfo;
    public string assembleByInfoStr
    {
        get
        {
            // Each pair becomes "key,value;", so {101:2, 205:1} gives "101,2;205,1;" with a
            // trailing semicolon. A null map gives an empty string, and pairs come out in the
            // dictionary's enumeration order.
            string strTmp = string.Empty;

            if (assembleByInfo != null)
            {
                foreach (KeyValuePair<int, int> kv in assembleByInfo)
                {
                    strTmp += string.Format("{0},{1};", kv.Key, kv.Value);
                }
            }

            return strTmp;
        }
        set
        {
            // Null, empty or "-1" return before the map is replaced, so any earlier recipe stays
            // and the getter keeps returning its text.
            if (string.IsNullOrEmpty(value) || value == "-1")
            {
                return;
            }

            // The new map is assigned before parsing, so a failure part way through leaves only
            // the pairs read up to that point.
            assembleByInfo = new Dictionary<int, int>();
            try
            {
                string[] arrAssemble = SteinGeneralUtils.SpliteString(value, ';');

                if (arrAssemble != null)
                {
                    foreach (string assemble in arrAssemble)
                    {
                        // Empty pieces are skipped rather than parsed.
                        if (string.IsNullOrEmpty(assemble))
                            continue;

                        string[] idCount = SteinGeneralUtils.SpliteString(assemble, ',');

                        // Two parts give id and count, and a single part gives that id with count
                        // 1, so "301;402,3" yields {301:1, 402:3}. Pieces with three or more parts
                        // are left out.
                        if (idCount.Length == 2)
                        {
                            assembleByInfo.Add(int.Parse(idCount[0]), int.Parse(idCount[1]));
                        }else if(idCount.Length==1)
                        {
                            assembleByInfo.Add(int.Parse(idCount[0]), 1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A bad number or a repeated id ends up here. The error is logged together with
                // the item's goodsId and the value, and the setter returns normally.
                Debug.LogError("[" + goodsId + "]assembleByInfoStr[" + value + "]   " + ex.ToString());
            }
        }
    }

    public string assembleToInfoStr;
    public EquipmentHeroData canEquipHeroArray;

    /// <summary>
    /// Returns the live map rather than a copy, and null when no recipe text has been parsed.
    /// </summary>
    public override Dictionary<int, int> GetAssembleInfo()
    {
        return assembleByInfo;
    }

    /// <summary>
    /// 描述装备进阶属性基数
    /// </summary>
    public float basicPower { get; set; }

    public float basicAgility { get; set; }

    public float basicBrains { get; set; }

    public float maxHp { get; set; }
    public float physicalAtk { get; set; }
    public float magicAtt { get; set; }

    public float physicialDef { get; set; }
    public float magicDef { get; set; }

    public float hpRecover { get; set; }
    public float mpRecover { get; set; }

    public float evade { get; set; }

    public float physicalCrit { get; set; }
    public float magicCrit { get; set; }

    public float vampire { get; set; }

    public float physicalArmor { get; set; }
    public float magicResistance { get; set; }

    public float heal
    { get; set; }
    public float mpDecrease { get; set; }

    public float speed { get; set; }
    public float attackIntervalModifier { get; set; }


    // for simple
    public float magReduceRate { get; set; }
    public float damageReductionRate { get; set; }
    public float magReduce { get; set; }
    public float damageReduction { get; set; }
    public float hit { get; set; }

    /// <summary>
    /// The order of the writes is the message layout, so a reader has to take the same fields in
    /// the same order. Speed, attackIntervalModifier and hit are not part of this stream.
    /// </summary>
    public override void WritePropertyToMessage(MessageBase message)
    {
        message.writeInt(maxEnchantLevel);
        message.writeUTF(assembleByInfoStr);
        message.writeUTF(assembleToInfoStr);
        message.writeFloat(basicPower);
        message.writeFloat(basicAgility);
        message.writeFloat(basicBrains);
        message.writeFloat(maxHp);
        message.writeFloat(physicalAtk);
        message.writeFloat(magicAtt);
        message.writeFloat(physicialDef);
        message.writeFloat(magicDef);
        message.writeFloat(hpRecover);
        message.writeFloat(mpRecover);
        message.writeFloat(evade);
        message.writeFloat(physicalCrit);
        message.writeFloat(magicCrit);
        message.writeFloat(physicalArmor);
        message.writeFloat(magicResistance);

        message.writeFloat(magReduceRate);
        message.writeFloat(damageReductionRate);
        message.writeFloat(magReduce);
        message.writeFloat(damageReduction);

        message.writeFloat(heal);
        message.writeFloat(mpDecrease);
        message.writeFloat(vampire);

    }


    #region 增加属性计算
    /// <summary>
    /// Maps a PropertyAddType value to its stat field. Any value without a case logs an error and
    /// returns 0.
    /// </summary>
    public float GetPeroPertyAddValue(int properType)
    {

        switch (properType)
        {
            case (int)PropertyAddType.POWER_ADDITION:
                return basicPower;
            case (int)PropertyAddType.AGILITY_ADDITION:
                return basicAgility;
            case (int)PropertyAddType.BRAINS_ADDITION:
                return basicBrains;
            case (int)PropertyAddType.MAXHP_ADDITION:
                return maxHp;
            case (int)PropertyAddType.PHYSICALATK_ADDITION:
                return physicalAtk;
            case (int)PropertyAddType.MAGICATT_ADDITION:
                return magicAtt;
            case (int)PropertyAddType.PHYSICALDEF_ADDITION:
                return physicialDef;
            case (int)PropertyAddType.MAGICDEF_ADDITION:
                return magicDef;
            case (int)PropertyAddType.HPRECOVER_ADDITION:
                return hpRecover;
            case (int)PropertyAddType.MPRECOVER_ADDITION:
                return mpRecover;
            case (int)PropertyAddType.EVADE_ADDITION:
                return evade;
            case (int)PropertyAddType.PHYSICALCRIT_ADDITION:
                return physicalCrit;
            case (int)PropertyAddType.MAGICCRIT_ADDITION:
                return magicCrit;
            case (int)PropertyAddType.VAMPIRE_ADDITION:
                return vampire;
            case (int)PropertyAddType.PHYSICALARMOR_ADDITION:
                return physicalArmor;
            case (int)PropertyAddType.MAGICRESISTANCE_ADDITION:
                return magicResistance;
            case (int)PropertyAddType.HEAL_ADDITIVE:
                return heal;
            case (int)PropertyAddType.MPDECREASE_ADDITION:
                return mpDecrease;
            case (int)PropertyAddType.SPEED:
                return speed;
            case (int)PropertyAddType.ATTACK_INTERVAL_MODIFIER:
                return attackIntervalModifier;
            case (int)PropertyAddType.MAGIC_REDUCE_RATE:
                return magReduceRate;
            case (int)PropertyAddType.DAMAGE_REDUCTION_RATE:
                return damageReductionRate;
            case (int)PropertyAddType.MAGIC_REDUCE:
                return magReduce;
            case (int)PropertyAddType.DAMAGE_REDUCTION:
                return damageReduction;
            case (int)PropertyAddType.HIT:
                return hit;
        }
        Debug.LogError("not find propertyAdd -----------  propertyType[" + properType + "]");
        return 0;

    }

    /// <summary>
    /// Formats a stat for display using three scales. Most stats show as the raw number. Heal and
    /// mp decrease are divided by 100 and shown with "%", so heal 250 shows "2.5%". Damage
    /// reduction rate, magic reduce rate and hit are divided by 1000 and shown with "%", so hit 500
    /// shows "0.5%". A type without a case gives an empty string.
    /// </summary>
    public string GetPeroPertyShowText(int properTy)
    {
        string strTmp = string.Empty;

        switch (properTy)
        {
            case (int)PropertyAddType.POWER_ADDITION:
            case (int)PropertyAddType.AGILITY_ADDITION:
            case (int)PropertyAddType.BRAINS_ADDITION:
            case (int)PropertyAddType.MAXHP_ADDITION:
            case (int)PropertyAddType.PHYSICALATK_ADDITION:
            case (int)PropertyAddType.MAGICATT_ADDITION:
            case (int)PropertyAddType.PHYSICALDEF_ADDITION:
            case (int)PropertyAddType.MAGICDEF_ADDITION:
            case (int)PropertyAddType.HPRECOVER_ADDITION:
            case (int)PropertyAddType.MPRECOVER_ADDITION:
            case (int)PropertyAddType.EVADE_ADDITION:
            case (int)PropertyAddType.PHYSICALCRIT_ADDITION:
            case (int)PropertyAddType.MAGICCRIT_ADDITION:
            case (int)PropertyAddType.VAMPIRE_ADDITION:
            case (int)PropertyAddType.PHYSICALARMOR_ADDITION:
            case (int)PropertyAddType.MAGICRESISTANCE_ADDITION:
            case (int)PropertyAddType.SPEED:
            case (int)PropertyAddType.ATTACK_INTERVAL_MODIFIER:
            case (int)PropertyAddType.DAMAGE_REDUCTION:
            case (int)PropertyAddType.MAGIC_REDUCE:
                // These values are shown unscaled, so a physicalAtk of 35 shows as "35".
                float baseValue = GetPeroPertyAddValue(properTy);
                strTmp = GetEnchantViewStr(baseValue);
                break;

            case (int)PropertyAddType.HEAL_ADDITIVE:
            case (int)PropertyAddType.MPDECREASE_ADDITION:
                float baseValue1 = GetPeroPertyAddValue(properTy);
                strTmp = GetEnchantViewStr(baseValue1 / 100, true);
                break;

            //new for simple
            case (int)PropertyAddType.DAMAGE_REDUCTION_RATE:
            case (int)PropertyAddType.MAGIC_REDUCE_RATE:
            case (int)PropertyAddType.HIT:
                float baseValue2 = GetPeroPertyAddValue(properTy);
                strTmp = GetEnchantViewStr(baseValue2 / 1000, true);
                break;
        }

        return strTmp;
    }

    /// <summary>
    /// Returns an empty string for zero and for negative values, because only positive values are
    /// written out; isPersent adds a trailing "%".
    /// </summary>
    string GetEnchantViewStr(float baseValue, bool isPersent = false)
    {
        if (baseValue == 0)
        {
            return string.Empty;
        }

        string strTmp = string.Empty;

        if (baseValue > 0) // 显示强化数值
        {
            strTmp += baseValue.ToString();

            if (isPersent)
            {
                strTmp += "%";
            }
        }

        return strTmp;
    }

    #endregion
}
