/// <summary>
/// Wraps an item cell, taking its goods id and item count (stored as MaxNum), with the selection
/// starting at zero.
/// </summary>
public class EnchantBagItemCellData {
	public int MaxNum = 1;
	public int ID;
	public int SelectedNum;
	public ItemCell CellData;
	public EnchantBagItemCellData(ItemCell cell) {
		CellData = cell;
		SelectedNum = 0;
		ID = cell.Data.goodsId;
		MaxNum = cell.ItemNum;
	}
}
