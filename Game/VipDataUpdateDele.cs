/// <summary>
/// The player's VIP data changed.
/// </summary>
public delegate void VipDataUpdateDele(GameUserVipData vipData);
