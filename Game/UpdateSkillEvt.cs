/// <summary>
/// What changed in a hero's skill.
/// </summary>
public enum UpdateSkillEvt
{
    None = 0,
    Open = 1,
    UpLevel = 2,
    DecreaseLevel = 3,
}
