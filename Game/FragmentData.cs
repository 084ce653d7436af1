using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 碎片数据
/// </summary>
public class FragmentData : ItemData
{
    //碎片类型
    public FragmentType fragmentType;
    /// <summary>
    /// 可合成的物品
    /// </summary>
    public string assembleToInfo { get; set; }

    public override Dictionary<int, int> GetAssembleInfo()
    {
        return null;
    }

    /// <summary>
    /// Only the assemble-target string is written for fragments.
    /// </summary>
    public override void WritePropertyToMessage(MessageBase message)
    {
        message.writeUTF(this.assembleToInfo);
    }

    /// <summary>
    /// 碎片类型
    /// </summary>
    public enum FragmentType
    {
        Equipment = 0,  //装备碎片
        Scroll = 1,     //卷轴碎片
    }
}
