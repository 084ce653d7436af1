/// <summary>
/// A building that opens a module screen and is locked until its function id is unlocked.
/// </summary>
public class BuildingFunctionStateFunction : OpenUIFunction
{
    public BuildingFunctionStateFunction(int functionId, SteinModuleId module, int uiIndex, UIControlCommand.UICommand command, GameFunctionState state)
        : base(functionId, module, uiIndex, command, state)
    {
        UpdateFromFunctionState();
    }
}
