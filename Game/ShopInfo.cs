/*
 * Data for one shop, parsed from a shop info reply and kept in GameShopManager's map under
 * shopType.
 */
using System;
using System.Collections.Generic;

public class ShopInfo
{
	public byte shopType
	{
		get;
		set;
	}

	public byte refreshCount;

	public byte moneyType;

	public short moneyCount;

	public DateTime hideTime;

	/// <summary>
	/// Raw hide-time value; when it is -1, totalHideTime is not read.
	/// </summary>
	public long hideTimeFlag;

	/// <summary>
	/// Stays null when the reply lists no goods.
	/// </summary>
	public List<ShopGoodsData> list;

	/// <summary>
	/// In milliseconds; the manager divides it by 1000 to get countdown seconds.
	/// </summary>
	public long totalHideTime;

	public DateTime refreshTime;
}
