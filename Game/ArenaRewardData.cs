/// <summary>
/// Reward tier for a rank band from minRank to maxRank with its reward items; key meets the
/// IClientData interface.
/// </summary>
public class ArenaRewardData : IClientData
{

    public int id;
    public int minRank;
    public int maxRank;
    public ArenaRewardItemData[] rewardArr;

    public ArenaRewardData()
    {

    }

    public int key { get; set; }
}
