/// <summary>
/// One reward in a tier: its reward type and how many are given.
/// </summary>
public class ArenaRewardItemData
{
    public int id;
    public RewardID rewardType;
    public int number;

    public ArenaRewardItemData()
    {

    }
}
