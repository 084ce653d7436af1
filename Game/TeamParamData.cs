/// <summary>
/// Pairs a team selection type with an optional extra parameter.
/// </summary>
public class TeamParamData
{
	public TeamSelectType selectType;

	public object param;

	public TeamParamData(TeamSelectType type, object param = null)
	{
		this.selectType = type;
		this.param = param;
	}
}
