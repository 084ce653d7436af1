/// <summary>
/// Plain data for one reward slot: an item, its count, or an empty marker.
/// </summary>
public class ExtraInfo
{
	public bool isEmptyReward;

	public int num;

	public ItemData extraInfo;
}
