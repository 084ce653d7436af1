/// <summary>
/// Data for shifts that take no parameters; SetupShfitParam ignores its arguments.
/// </summary>
public class NoneShiftData : AShiftData
{
    public NoneShiftData()
    {
    }

    public override void SetupShfitParam(params string[] shfitParams)
    {
        
    }
}
