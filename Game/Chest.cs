using UnityEngine;

/// <summary>
/// Values 0 to 2 may be stored in data, so keep them fixed.
/// </summary>
public enum ChestType
{
    /// <summary>
    /// 普通宝箱
    /// </summary>
    Bronze = 0,  
    /// <summary>
    /// 精英宝箱
    /// </summary>
    Gold = 1,  
    /// <summary>
    /// 装备宝箱
    /// </summary>
    Soul = 2,
}
