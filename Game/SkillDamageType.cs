/// <summary>
/// Kind of damage a skill deals; read from the skill table's "damageType".
/// </summary>
public enum SkillDamageType : byte
{
    Physical = 0,
    Magical = 1,
    Holy = 2,
}
