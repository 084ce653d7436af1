/// <summary>
/// Shared constant MANUAL_SKILL_ENERGY_COST, fixed at 1000.
/// </summary>
public class SkillCommons
{
	public const int MANUAL_SKILL_ENERGY_COST = 1000;
}
