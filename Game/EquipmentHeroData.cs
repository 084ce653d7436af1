/*
 * Client data pairing a hero id with an array of simple hero records.
 */
using UnityEngine;

/// <summary>
/// 装备可穿戴的人物数据
/// </summary>
public class EquipmentHeroData : IClientData
{
    public int heroId;
    public HeroSimpleData[] heroArry;

    public int key { get; set; }
}
