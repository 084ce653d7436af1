/*
 * Holds fixed hero tuning data: conversion rates from the three main attributes into derived
 * stats, codes for attribute types, bonus modes, hero ranges and hero kinds, cost tables keyed by
 * star level 1 to 5, a label table for the detail view, and per-property weights for fight power.
 * Every table is a static dictionary built once when the class first initializes, and the
 * property-keyed tables use the indices from HeroPropertyType as keys.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroPropertyCommon
{
    //角色属性类型
    public const sbyte HERO_PROPERTY_TYPE_POWER            = 0;//力量
    /// <summary>
    /// Like the power code above, these equal HeroPropertyType.Agility and
    /// HeroPropertyType.Intelligence (1 and 2).
    /// </summary>
    public const sbyte HERO_PROPERTY_TYPE_AGILITY          = 1;//敏捷
    public const sbyte HERO_PROPERTY_TYPE_INTELLIGENCE     = 2;//智力

    //1点力量转换为攻击力的比例
    public const float MAIN_TO_ATT_RATE              = 1.0f;
     
    //1点力量加生命值
    public const float POWER_TO_HP_RATE              = 18; 

    //1点力量加物防
    public const float POWER_TO_PHIDEF_RATE          = 1.0f / 7;

    //1点敏捷加物攻
    public const float AGILITY_TO_PHIATT_RATE        = 0.4f;

    //1点敏捷加暴击
    public const float AGILITY_TO_PHICRIT_RATE       = 0.4f;    

    //1点敏捷加物防
    public const float AGILITY_TO_PHIDEF_RATE        = 1.0f / 14;
    
    //1点智力加魔攻
    public const float INTELLIGENCE_TO_MAGATT_RATE   = 2.4f;

    //1点智力加魔抗
    public const float INTELLIGENCE_TO_MAGDEF_RATE   = 0.1f;

    //属性加成方式
    public const sbyte PROP_ADD_TYPE_VALUE   = 0;//数值加成
    /// <summary>
    /// Codes 0 and 2 are value modes and 1 and 3 are rate modes; the reduce codes repeat the add
    /// pairing.
    /// </summary>
    public const sbyte PROP_ADD_TYPE_RATE    = 1;//比率加成
    public const sbyte PROP_REDUCE_TYPE_VALUE= 2;
    public const sbyte PROP_REDUCE_TYPE_RATE = 3;

    /// <summary>
    /// These row keys are negative, and SpaceLine is -127, so they never collide with the
    /// HeroPropertyType indices 0 to 24 when both are used as keys in HERO_DETAILVIEW_MAP.
    /// </summary>
    public const sbyte Level                 = -5;//等级
    public const sbyte Exp                   = -4;//经验
    public const sbyte Power_Add             = -3;//力量加成
    public const sbyte Agility_Add           = -2;//敏捷加成
    public const sbyte Intelligence_Add      = -1;//智力加成
    /// <summary>
    /// Maps to an empty label in HERO_DETAILVIEW_MAP.
    /// </summary>
    public const sbyte SpaceLine             = -127;//分割线

    //英雄攻击类型
    public const byte HERO_POSITION_TYPE_FRONT       = 1;//近战
    /// <summary>
    /// Range codes run 1 to 3; there is no code 0.
    /// </summary>
    public const byte HERO_POSITION_TYPE_MIDDLE      = 2;//中程
    public const byte HERO_POSITION_TYPE_BEHIND      = 3;//远程

    //角色最高星级
	public const int MAX_STAR_NUMBER = 5;

    //角色类型
    public const byte HERO_TYPE_ROLE_HERO = 1; // 英雄
    /// <summary>
    /// Kind codes run 1 to 4, with HERO_TYPE_ROLE_HERO as 1.
    /// </summary>
    public const byte HERO_TYPE_MONSTER_NORMAL = 2;// 普通怪物
    public const byte HERO_TYPE_MONSTER_ELITE = 3;// 精英怪物
    public const byte HERO_TYPE_BOSS = 4;// BOSS

    #region 名字对应的key值
    /// <summary>
    /// Keyed by star level 1 to 5, matching MAX_STAR_NUMBER; the indexer throws
    /// KeyNotFoundException for any other key such as 0 or 6.
    /// </summary>
    public static Dictionary<int, int> HERO_STAR_SOUL_STONE_MAP  = new Dictionary<int, int>()
    {
        {1, 20},
        {2, 50},
        {3, 100},
        {4, 150},
        {5, 250},
    };

    /// <summary>
    /// Same 1 to 5 keys as the star table above.
    /// </summary>
    public static Dictionary<int, int> HERO_SUMMON_SOUL_STONE_MAP = new Dictionary<int, int>()
    {
        { 1, 10 },
        { 2, 30 },
        { 3, 80 },
        { 4, 180 },
        { 5, 330 },
    };

    /// <summary>
    /// Same 1 to 5 keys; costs grow with each level.
    /// </summary>
    public static Dictionary<int, int> HERO_STAR_MONEY_MAP = new Dictionary<int, int>()
    { 
        { 1, 1000 },
        { 2, 50000 },
        { 3, 200000 },
        { 4, 500000 },
        { 5, 1000000 },
    };

    /// <summary>
    /// Levels 4 and 5 share the same cost of 800000.
    /// </summary>
    public static Dictionary<int, int> HERO_ADVANCED_MONEY_MAP = new Dictionary<int, int>()
    { 
        { 1, 35000 },
        { 2, 120000 },
        { 3, 300000 },
        { 4, 800000 },
        { 5, 800000 },
    };
    /// <summary>
    /// Level 5 maps to 0.
    /// </summary>
    public static Dictionary<int, int> HERO_TO_SOUL_STONE_NUM = new Dictionary<int, int>()
    { 
        { 1, 7 },
        { 2, 18 },
        { 3, 30 },
        { 4, 50 },
        { 5, 0 },
    };
    /// <summary>
    /// Mutable static with the same value as the constant MAX_STAR_NUMBER; changing it at run time
    /// does not change the constant.
    /// </summary>
    public static int MaxStarLevel = 5;     //英雄的最大星级
    #endregion 

    /// <summary>
    /// The labels are fetched through ManualLangCommon.GetString once, when this class first
    /// initializes, and are stored as plain strings afterward.
    /// </summary>
    public static Dictionary<int, string> HERO_DETAILVIEW_MAP = new Dictionary<int, string>()
    {
		{Level, ManualLangCommon.GetString(21000)},
		{Exp, ManualLangCommon.GetString(21002)},
		{SpaceLine, string.Empty}, 
		{Power_Add, ManualLangCommon.GetString(21003)},
		{Agility_Add, ManualLangCommon.GetString(21004)},
		{Intelligence_Add, ManualLangCommon.GetString(21005)},
		{HeroPropertyType.Power, ManualLangCommon.GetString(20000)},
		{HeroPropertyType.Agility, ManualLangCommon.GetString(20001)},
		{HeroPropertyType.Intelligence, ManualLangCommon.GetString(20002)},
		{HeroPropertyType.MaxHp, ManualLangCommon.GetString(20003)},
		{HeroPropertyType.PhysicialAtt, ManualLangCommon.GetString(20004)},
		{HeroPropertyType.MagicAtt, ManualLangCommon.GetString(20005)},
		{HeroPropertyType.PhysicialDef, ManualLangCommon.GetString(20006)},
		{HeroPropertyType.MagicDef, ManualLangCommon.GetString(20007)},
		{HeroPropertyType.HpRecover, ManualLangCommon.GetString(20008)},
		{HeroPropertyType.MpRecover, ManualLangCommon.GetString(20009)},
		{HeroPropertyType.Evade, ManualLangCommon.GetString(20010)},
		{HeroPropertyType.PhysicalCrit, ManualLangCommon.GetString(20011)},
		{HeroPropertyType.MagicCrit, ManualLangCommon.GetString(20012)},
		{HeroPropertyType.Vampire, ManualLangCommon.GetString(20013)},
		{HeroPropertyType.PhysicalArmor, ManualLangCommon.GetString(20014)},
		{HeroPropertyType.MagicResistance, ManualLangCommon.GetString(20015)},
		{HeroPropertyType.Heal, ManualLangCommon.GetString(20016)},
		{HeroPropertyType.MpDecrease, ManualLangCommon.GetString(20017)}
    }; 

    /// <summary>
    /// Power, Agility, Intelligence and Hit have no entry, so indexing with them throws, while
    /// Speed through DamageReduction are present with weight 0. For example 1000 MaxHp weighted by
    /// 4/100 gives 40.
    /// </summary>
    public static Dictionary<int, float> HERO_FIGHTPOWER_COEFFICIENT_MAP = new Dictionary<int, float>()
    { 
        {HeroPropertyType.MaxHp, 4.0f/100},
		{HeroPropertyType.PhysicialAtt, 60.0f/100},
		{HeroPropertyType.MagicAtt, 30.0f/100},
		{HeroPropertyType.PhysicialDef, 2},
		{HeroPropertyType.MagicDef, 2},
		{HeroPropertyType.HpRecover, 6.0f/100},
		{HeroPropertyType.MpRecover, 12.0f/100},
		{HeroPropertyType.Evade, 120.0f/100},
		{HeroPropertyType.PhysicalCrit, 120.0f/100},
		{HeroPropertyType.MagicCrit, 120.0f/100},
		{HeroPropertyType.Vampire, 60.0f/100},
		{HeroPropertyType.PhysicalArmor, 400.0f/100},
		{HeroPropertyType.MagicResistance, 400.0f/100},
		{HeroPropertyType.Heal, 1.2f/100},
		{HeroPropertyType.MpDecrease, 1.2f/100},
		{HeroPropertyType.Speed, 0f},
		{HeroPropertyType.AttackIntervalModifier, 0f},
		{HeroPropertyType.MagReduceRate, 0},
		{HeroPropertyType.DamageReductionRate, 0},
		{HeroPropertyType.MagReduce, 0},
		{HeroPropertyType.DamageReduction, 0},
    };
}
