/// <summary>
/// The owner of a hero: a player or a monster group, known by its role id.
/// </summary>
public interface ILODSprite
{
    int RoleId { get; }
}
