/*
 * Keyed client data that holds the animation id a buff plays on its owner.
 */
using UnityEngine;

public class BuffViewData :IClientData
{
    public int key
    {
        get;
        set;
    }

    /// <summary>
    /// buff赤红的动画id，关联动画表
    /// </summary>
    public int viewEffectId;
}
