using UnityEngine;

/// <summary>
/// Minimal hero record: template id, level, quality and stars.
/// </summary>
public class HeroSimpleData : IClientData
{
    /// <summary>
    /// 英雄id
    /// </summary>
    public int heroId; // "HeroTemplateid"
    /// <summary>
    /// Set separately from heroId, so the loader must keep the two equal.
    /// </summary>
    public int key{ get; set; } // "HeroTemplateid"

    /// <summary>
    /// 英雄等级（默认0级）
    /// </summary>
    public short level;

    /// <summary>
    /// 品级
    /// </summary>
    public sbyte quality;

    /// <summary>
    /// 星级
    /// </summary>
    public sbyte starLevel;
}

/// <summary>
/// Full hero template: classification, model and UI assets, skills, combat tuning and sounds.
/// </summary>
public class HeroData : HeroSimpleData
{
    /// <summary>
    /// 英雄名称
    /// </summary>
    public string heroName;

    /// <summary>
    /// 英雄类型
    /// </summary>
    /// 战士 法师 弓箭手 杀手 辅助 治疗
    public byte heroType;

    /// <summary>
    /// 属性类型
    /// </summary>
    /// 力量 敏捷 智力
    public byte propertyType;

    /// <summary>
    /// 位置类型
    /// </summary>
    /// 近战 中程 远程
    public byte positionType;

    /// <summary>
    /// 是否显示
    /// </summary>
    public byte viewFlag;

    /// <summary>
    /// 免疫类别
    /// </summary>
    public byte immuneType;

    /// <summary>
    /// 性别
    /// </summary>
    public sbyte sex;

    /// <summary>
    /// 战斗力
    /// </summary>
    public int combatCapacity;

    /// <summary>
    /// 招募价格
    /// </summary>
    public int coins;


    /// <summary>
    /// 模型id
    /// </summary>
    public int heroModelId;

    /// <summary>
    /// 骨骼id
    /// </summary>
    public int heroBipId;

    /// <summary>
    /// 头像id
    /// </summary>
    public int heroHeadId;

    /// <summary>
    /// 动画列表
    /// </summary>
    public int heroActionId;

    /// <summary>
    /// 图鉴id
    /// </summary>
    public int heroTuJianId;

    /// <summary>
    /// 技能id列表
    /// </summary>
    public int[] skillIds;

    /// <summary>
    /// 基础星级
    /// </summary>
    public int basicStar;

    /// <summary>
    /// 编组位置
    /// </summary>
    public int teamSortIndex;

    /// <summary>
    /// 魂石模板ID
    /// </summary>
    public int soulStoneId;

    /// <summary>
    /// 描述
    /// </summary>
    public string desc;

    /// <summary>
    /// 特效尺寸
    /// </summary>
    public float heroSize;

    /// <summary>
    /// 头像选框角度
    /// </summary>
    public float heroUIRotation;

    /// <summary>
    /// 死亡触发技能
    /// </summary>
    public int deathTriggerSkill;

    /// <summary>
    /// 移动触发技能
    /// </summary>
    public int moveToBattleTriggerSkill;


    /// <summary>
    /// No description is given; its use is not visible from this type.
    /// </summary>
    public float ultraPauseTime;

    /// <summary>
    /// 基础移动速度
    /// </summary>
    public float speed;

    /// <summary>
    /// 攻击间隔修正
    /// </summary>
    public float attackIntervalModifier;

    /// <summary>
    /// 受到伤害获得能量比例
    /// </summary>
    public int damageToEnergyRate;

    /// <summary>
    /// 英雄声音列表
    /// </summary>
    public int[] heroSoundList;
}


/// <summary>
/// Stat bonuses a hero gains at a given quality, plus the skills and equipment that quality
/// unlocks.
/// </summary>
public class HeroQualityPropertyData : IClientData, IProperty
{
    /// <summary>
    /// Its own row id, not heroId; one hero has one row per quality.
    /// </summary>
    public int key{ get; set; } // "heroQualityId"

    /// <summary>
    /// 英雄id
    /// </summary>
    public int heroId;

    /// <summary>
    /// 品阶
    /// </summary>
    public byte quality;

    /// <summary>
    /// 开启技能
    /// </summary>
    public int openSkillId;

    /// <summary>
    /// 开启装备列表
    /// </summary>
    public int[] outfitIdStr;

    /// <summary>
    /// 使用技能列表
    /// </summary>
    public int[] useSkillList;

    /// <summary>
    /// 替换技能列表
    /// </summary>
    public int[] skillList;

    //属性加成--------------------------------------------------------------------------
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
}


/// <summary>
/// Attribute growth rates for a hero at a given star level.
/// </summary>
public class HeroStarPropertyData : IClientData
{
    public int key{ get; set; } // "HeroStarId"

    /// <summary>
    /// 英雄id
    /// </summary>
    public int heroId;

    /// <summary>
    /// 星级
    /// </summary>
    public byte star;

    /// <summary>
    /// 敏捷成长
    /// </summary>
    public float agilityGrowthRate;

    /// <summary>
    /// 力量成长
    /// </summary>
    public float strengthGrowthRate;

    /// <summary>
    /// 智力成长
    /// </summary>
    public float intelligenceGrowthRate;
}
