/// <summary>
/// Exposes a consumable's effect value and sub-type by casting the item's stored data to
/// ConsumableData.
/// </summary>
public class Consumable : AItem
{
	public Consumable()
	{
	}

	public ConsumableData ConsumableData
	{
		get
		{
			return _data as ConsumableData;
		}
	}
	public int effectValue
	{
		get
		{
			return ConsumableData.effectValue;
		}
	}
	public byte subType
	{
		get
		{
			return ConsumableData.subType;
		}
	}

}
