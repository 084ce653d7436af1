using UnityEngine;

/// <summary>
/// Enchantment bonus values for one equipment template, keyed by goodsId.
/// </summary>
public class OutFitEnchantData : IClientData
{
    public int maxEnchantLevel = 0;

    public int key
    {
        get
        {
            return goodsId;
        }
    }

	/// <summary>
	/// 物品模版
	/// </summary>
	public int goodsId {get; set; }

    /// <summary>
    /// 基础力值
    /// </summary>
    public float basicPower { get; set; }

	/// <summary>
	/// 基础敏捷
	/// </summary>
	public float basicAgility { get; set; }

	/// <summary>
	/// 基础智力
	/// </summary>
	public float basicBrains { get; set; }

    /// <summary>
    /// 最大生命
    /// </summary>
    public float maxHp { get; set; }

	/// <summary>
	/// 物理攻击
	/// </summary>
	public float physicalAtk { get; set; }

	/// <summary>
	/// 魔法攻击
	/// </summary>
	public float magicAtt { get; set; }

	/// <summary>
	/// 物理防御
	/// </summary>
	public float physicialDef { get; set; }

	/// <summary>
	/// 魔法防御
	/// </summary>
	public float magicDef { get; set; }

    /// <summary>
    /// hp恢复
    /// </summary>
    public float hpRecover { get; set; }

    /// <summary>
    /// mp恢复
    /// </summary>
    public float mpRecover { get; set; }

    /// <summary>
    /// 闪避
    /// </summary>
    public float evade { get; set; }

	/// <summary>
	/// 物理暴击
	/// </summary>
	public float physicalCrit { get; set; }

	/// <summary>
	/// 魔法暴击
	/// </summary>
	public float magicCrit { get; set; }

	/// <summary>
	/// 吸血
	/// </summary>
	public float vampire { get; set; }

	/// <summary>
	/// 物理护甲
	/// </summary>
	public float physicalArmor { get; set; }

	/// <summary>
	/// 魔法抗性
	/// </summary>
	public float magicResistance { get; set; }

	/// <summary>
	/// 治疗
	/// </summary>
	public float heal { get; set; }

    /// <summary>
    /// 魔法消耗降低
    /// </summary>
    public float mpDecrease { get; set; }

    /// <summary>
    /// 移动速度
    /// </summary>
    public float speed { get; set; }

    /// <summary>
    /// 攻击间隔
    /// </summary>
    public float attackIntervalModifier { get; set; }

    /// <summary>
    /// 法术穿透(魔抗穿透比)
    /// </summary>
    public float magReduceRate { get; set; }

    /// <summary>
    /// 物理穿透(护甲穿透比)
    /// </summary>
    public float damageReductionRate { get; set; }

    /// <summary>
    /// 魔抗穿透(点)
    /// </summary>
    public float magReduce { get; set; }

    /// <summary>
    /// 物抗穿透(点)
    /// </summary>
    public float damageReduction { get; set; }

    /// <summary>
    /// 命中
    /// </summary>
    public float hit { get; set; }


	/// <summary>
	/// Maps a numeric property type to its bonus. Codes 0 to 24 are the valid ones; any other code
	/// logs an error and returns 0.
	/// </summary>
	public float GetPeroPertyAddValue (int properType)
	{
		switch (properType) {
		case 0:
			return basicPower;
		case 1:
			return basicAgility;
		case 2:
			return basicBrains;
        case 3:
            return maxHp;
        case 4:
			return physicalAtk;
		case 5:
			return magicAtt;
		case 6:
			return physicialDef;
		case 7:
			return magicDef;
        case 8:
			return hpRecover;
        case 9:
			return mpRecover;
        case 10:
			return evade;
		case 11:
			return physicalCrit;
		case 12:
			return magicCrit;
		case 13:
			return vampire;
		case 14:
			return physicalArmor;
		case 15:
			return magicResistance;
		case 16:
			return heal;
        case 17:
            return mpDecrease;
        case 18:
            return speed;
        case 19:
            return attackIntervalModifier;
        // Codes 20 to 23 are listed in reverse order: 20 is damageReduction and 23 is
        // magReduceRate. Changing the numbering would move bonuses to other stats.
        case 23:
            return magReduceRate;
        case 22:
            return damageReductionRate;
        case 21:
            return magReduce;
        case 20:
            return damageReduction;
        case 24:
            return hit;

        default:
			Debug.LogError ("not find propertyAdd -----------  propertyType[" + properType + "]"); 
			break;
		}
		return 0f;
	}
}
