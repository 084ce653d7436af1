/// <summary>
/// A shift executor reached a step.
/// </summary>
public delegate void ShiftSkillDelegate(ShiftSkillEventType eventType, AShiftExecutor executor);
