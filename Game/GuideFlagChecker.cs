/// <summary>
/// Compares one guide-system flag, chosen by flag id, with the configured value; the event data is
/// ignored.
/// </summary>
public class GuideFlagChecker : AGuideEventChecker
{
	protected int _flagId;

	protected int _flagValue;

	public GuideFlagChecker(GuideEventType type, int flagId, int param) : base(type)
	{
		this._flagId = flagId;
		this._flagValue = param;
	}

	public override bool CheckEvent(AGuideEventData param)
	{
		bool result = false;
		// Ids 1, 2, 3 and 5 are boolean flags, so any nonzero value expects true. Ids 4, 6 and 7
		// compare the integer exactly, so 2 only matches 2. An unknown id returns false.
		switch (this._flagId)
		{
		case 1:
			result = (GuideSystem.GetInstance().Flag_ChestBronze_HeadLooked == (this._flagValue != 0));
			break;
		case 2:
			result = (GuideSystem.GetInstance().Flag_ChestGold_HeadLooked == (this._flagValue != 0));
			break;
		case 3:
			result = (GuideSystem.GetInstance().Flag_Chest_HeroRoot == (this._flagValue != 0));
			break;
		case 4:
			result = (GuideSystem.GetInstance().Flag_Chest_IsFinish == this._flagValue);
			break;
		case 5:
			result = (GuideSystem.GetInstance().Flag_IsLoading == (this._flagValue != 0));
			break;
		case 6:
			result = (GuideSystem.GetInstance().Flag_Equip == this._flagValue);
			break;
		case 7:
			result = (GuideSystem.GetInstance().Flag_WayToGet == this._flagValue);
			break;
		}
		return result;
	}

	public override bool DoCheck(GuideEventType eventType, AGuideEventData param)
	{
		return this.CheckEvent(param);
	}
}
