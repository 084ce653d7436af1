/*
 * Soul stone item linked to a hero id; it has no recipe and writes only heroId.
 */
using System.Collections.Generic;

public class SoulStoneData : ItemData
{
    public int heroId { get; set; }

    public override Dictionary<int, int> GetAssembleInfo()
    {
        return null;
    }

    public override void WritePropertyToMessage(MessageBase message)
    {
        message.writeInt(heroId);
    }
}
