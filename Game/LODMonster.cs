/// <summary>
/// Holds a role id that is fixed at construction and can only be read.
/// </summary>
public class LODMonster : ILODSprite
{
    protected int _roleId;

    public LODMonster(int id)
    {
        _roleId = id;
    }

    public int RoleId
    {
        get { return _roleId; }
    }
}
