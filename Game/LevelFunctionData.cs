using UnityEngine;

/// <summary>
/// Unlockable feature keyed by funId, with the condition that unlocks it.
/// </summary>
public class LevelFunctionData : IClientData
{

    /// <summary>
    /// 功能
    /// </summary>
    public int funId;

    /// <summary>
    /// 图标Id
    /// </summary>
    public int iconId;

    /// <summary>
    /// 名称
    /// </summary>
    public string name;

    /// <summary>
    /// 描述
    /// </summary>
    public string des;

    /// <summary>
    /// 条件类型
    /// </summary>
    public sbyte conditionType;

    /// <summary>
    /// 条件值
    /// </summary>
    public int conditionValue;

    public int key
    {
        get
        {
            return funId;
        }
    }
}
