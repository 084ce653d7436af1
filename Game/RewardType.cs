/// <summary>
/// How a reward is shown: an item (the default of RewardItem), a value, or a hero. ADD_HERO is the
/// RewardID of a hero reward.
/// </summary>
public enum RewardType
{
    Item = 0,
    Value = 1,
    None = 2,
    ADD_HERO = (int)RewardID.Hero,
}
