/*
 * Consumable item data: adds an effect value and a sub-type to ItemData, has no assemble info, and
 * writes those two fields, in that order, to a message.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 消耗品数据
/// </summary>
public class ConsumableData : ItemData
{
    public int effectValue { get; set; }
    public byte subType { get; set; }

    public override Dictionary<int, int> GetAssembleInfo()
    {
        return null;
    }

    public override void WritePropertyToMessage(MessageBase message)
    {
        message.writeInt(this.effectValue);
        message.writeByte(this.subType);
    }
}
