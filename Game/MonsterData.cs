using UnityEngine;

/// <summary>
/// 怪物总表
/// </summary>
public class MonsterData : IClientData
{
    /// <summary>
    /// A monster group is keyed by monster id and used as an enemy lineup.
    /// </summary>
    public int key { get; set; }

    /// <summary>
    /// 怪物ID
    /// </summary>
    public int monsterId;

    public string monsterName;

    /// <summary>
    /// 怪物阵容
    /// </summary>
    public HeroSimpleData[] heroList;
    /// <summary>
    /// 掉落列表
    /// </summary>
    public int[] dropNumArray;
    /// <summary>
    /// 属性 
    /// </summary>
    public float propertyIncreaseValue;
    /// <summary>
    /// 法术值
    /// </summary>
    public int initEnergy;
}
