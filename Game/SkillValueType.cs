/// <summary>
/// How a property change is given: as a value, or in ten-thousandths of the current value.
/// </summary>
public enum SkillValueType : sbyte
{
    Absolut = 0,
    OfTenThousand = 1,
}
