/// <summary>
/// Plain data holder pairing a ShopgoodsItem with an integer index.
/// </summary>
public class PageIndexData
{
	public ShopgoodsItem goodsItem;

	public int curIndex;
}
