/// <summary>
/// Event ids a screen sends to the function menu about itself.
/// </summary>
public enum MenuFrom : sbyte
{
    /// <summary>
    /// A module screen is shown (UIEventData_Menu.Show).
    /// </summary>
    Module = UIEventData_Menu.Show,
}
