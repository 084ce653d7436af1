/// <summary>
/// A goal of a goal list changed.
/// </summary>
public delegate void UpdateGoalsDele(GoalsEvt evt, Goals goals);
