/// <summary>
/// Callback type for handlers that are passed one chest reward.
/// </summary>
public delegate void OnChestRewardEvent(ChestReward reward);
