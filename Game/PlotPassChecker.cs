/// <summary>
/// True when the loop plot with the configured id exists and its pass state matches the expected
/// one.
/// </summary>
public class PlotPassChecker : AGuideEventChecker
{
	protected bool _isPass;

	protected int _plotId;

	public PlotPassChecker(GuideEventType type, sbyte isPass, int plotId) : base(type)
	{
		// Any nonzero isPass expects the plot to be passed.
		this._isPass = (isPass != 0);
		this._plotId = plotId;
	}

	public override bool CheckEvent(AGuideEventData param)
	{
		LoopPlotData loopPlotData = GameChapterManager.GetInstance().GetLoopPlotData(this._plotId);
		// A missing plot fails whichever pass state is expected.
		return loopPlotData != null && loopPlotData.IsPass == this._isPass;
	}

	public override bool DoCheck(GuideEventType eventType, AGuideEventData param)
	{
		return this.CheckEvent(param);
	}
}
