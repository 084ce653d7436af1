/// <summary>
/// A function that sends a UI command to a module: opens, closes or switches one of its screens.
/// </summary>
public class OpenUIFunction : GameFunction
{
    protected SteinModuleId _module;
    protected int _uiIndex;
    protected UIControlCommand.UICommand _command;
    /// <summary>
    /// Close lets the screen use its own layer, as UIControlCommand does without a forced layer.
    /// </summary>
    protected SteinUILayer _layer = SteinUILayer.Close;

    public OpenUIFunction(SteinModuleId module, int uiIndex, UIControlCommand.UICommand command, SteinUILayer layer, GameFunctionState state)
        : this(-1, module, uiIndex, command, state)
    {
        _layer = layer;
    }

    public OpenUIFunction(SteinModuleId module, int uiIndex, UIControlCommand.UICommand command, GameFunctionState state)
        : this(-1, module, uiIndex, command, state)
    {
    }

    protected OpenUIFunction(int functionId, SteinModuleId module, int uiIndex, UIControlCommand.UICommand command, GameFunctionState state)
        : base(functionId, state)
    {
        _module = module;
        _uiIndex = uiIndex;
        _command = command;
    }

    public override void Exectute()
    {
        SteinModuleManager.GetInstance().CallModule(new UIControlCommand(_command, _module, _uiIndex, _layer));
    }
}
