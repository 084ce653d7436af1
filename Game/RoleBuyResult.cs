/// <summary>
/// Holds one coin purchase outcome: coins gained, crit value, price and id.
/// </summary>
public class RoleBuyResult
{
	public RoleBuyResult()
	{
	}

	public int id;

	public int GetCoinCount;

	public short GetCoinCrit;

	public int costPrice;
}
