/// <summary>
/// A cave or trial goal changed state.
/// </summary>
public delegate void UpdateStateOfCaveOrTrialDele(GoalsLogicType type, Goals data);
