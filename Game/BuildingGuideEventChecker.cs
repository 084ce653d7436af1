/// <summary>
/// Matches a building guide event whose building name equals the name given at construction.
/// </summary>
public class BuildingGuideEventChecker : AGuideEventChecker
{
	private string _targetBuildingName;

	public BuildingGuideEventChecker(GuideEventType type, string buildingName) : base(type)
	{
		this._targetBuildingName = buildingName;
	}

	public override bool CheckEvent(AGuideEventData param)
	{
		BuildingGuideEventData buildingGuideEventData = param as BuildingGuideEventData;
		// Any other kind of event data fails the check.
		if (buildingGuideEventData == null)
		{
			return false;
		}
		// An event that carries no building name is rejected before the comparison.
		if (string.IsNullOrEmpty(buildingGuideEventData.buildingName))
		{
			return false;
		}
		return this._targetBuildingName == buildingGuideEventData.buildingName;
	}
}
