/// <summary>
/// A link that takes the player to a screen or a building.
/// </summary>
public interface INavigation
{
    void DoNavigation();
}
