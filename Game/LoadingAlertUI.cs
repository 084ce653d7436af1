/// <summary>
/// Loading indicator on the FrontAlert layer with silent open and close; nothing here closes it, so
/// it stays until AlertHelper.CloseLoadingAlert sends the close command.
/// </summary>
public class LoadingAlertUI : AStein2DUIBase
{
    protected override int OpenSound
    {
        get { return -1; }
    }

    protected override int CloseSound
    {
        get { return -1; }
    }

    protected override void ManualAssembleUI()
    {
    }

    protected override void InitUI()
    {
    }

    public override SteinUILayer ownerLayer { get { return SteinUILayer.FrontAlert; } }
    public override float Thickness { get { return 10.0f; } }

    public override void OnOpen(object param)
    {
        base.OnOpen(param);
    }
}
