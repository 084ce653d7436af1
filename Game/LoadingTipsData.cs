/*
 * Describes a loading tip, with its text ids and the level range in which it applies.
 */
using UnityEngine;

public class LoadingTipsData : IClientData
{
    /// <summary>
    /// 表id
    /// </summary>
    public int id;

    /// <summary>
    /// Tips语言Id
    /// </summary>
    public int[] contentsID;

    /// <summary>
    /// Tips显示等级
    /// </summary>
    public int[] levelLimit;

    public int key
    {
        get
        {
            return id;
        }
    }

    /// <summary>
    /// Needs at least two limits. With {5,10}, levels 6 to 10 pass and level 5 fails; with {5,5},
    /// only level 5 passes.
    /// </summary>
    public bool InCorrectLevel(int level)
    {
        if (level > levelLimit[0] && level <= levelLimit[1] || level == levelLimit[0] && level == levelLimit[1])
        {
            return true;
        }
        return false;
    }
}
