/// <summary>
/// Kind of a skill result log entry (ASkillResultLogEntry.skillResultType).
/// </summary>
public enum SkillResultLogType
{
}
