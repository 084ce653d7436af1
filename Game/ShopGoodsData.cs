/// <summary>
/// One goods slot in a shop, in the order read from the shop info message.
/// </summary>
public class ShopGoodsData
{
	public byte _canBought;

	public byte shopType
	{
		get;
		set;
	}

	public byte GoodsCount
	{
		get;
		set;
	}

	public int SellPrice
	{
		get;
		set;
	}

	public MoneyType MoneyType
	{
		get;
		set;
	}

	public byte GoodsPos
	{
		get;
		set;
	}

	/// <summary>
	/// Raises OnBoughtStateChange, with true once bought, only on a real change, so setting the
	/// same value twice fires once.
	/// </summary>
	public byte CanBought
	{
		get
		{
			return this._canBought;
		}
		set
		{
			if (this._canBought != value)
			{
				this._canBought = value;
				if (this.OnBoughtStateChange != null)
				{
					this.OnBoughtStateChange(!this.CanBuy);
				}
			}
		}
	}

	/// <summary>
	/// False only when CanBought is 0, a sold-out slot.
	/// </summary>
	public bool CanBuy
	{
		get
		{
			return this.CanBought != 0;
		}
	}

	public int goodsId
	{
		get;
		set;
	}

	public event SteinBoolChangeDele OnBoughtStateChange;
}
