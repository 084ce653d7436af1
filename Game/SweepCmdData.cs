/// <summary>
/// A sweep request for the sweep module: the plot and how many runs.
/// </summary>
public class SweepCmdData
{
    public int plotId;
    public byte plotType;
    public int num;
}
