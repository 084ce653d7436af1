/// <summary>
/// Names of the numbers GameHeroProperty.UpdateProperty takes.
/// </summary>
public class HeroProperty
{
    /// <summary>
    /// The addType argument of GameHeroProperty.UpdateProperty.
    /// </summary>
    public enum ECalculateType
    {
        /// <summary>
        /// Adds a fraction of the current value.
        /// </summary>
        EAT_ADDITION_PERCENT = 1,
    }
}
