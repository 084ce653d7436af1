/// <summary>
/// First field of a navigation link string.
/// </summary>
public enum NavigationType
{
    UI = 1,
    Building = 2,
}
