/// <summary>
/// Anim helper that sends the current item a configurable command before the base normal-scale
/// completion runs.
/// </summary>
public class SweepContainerAnimater : ContainerAnimHelper
{
	public int OnScaleToNormalFinishedCmd;

	public SweepContainerAnimater(SUIFactoryContainer container) : base(container)
	{
	}
	protected override void OnScaleToNormalFinished()
	{
		if (currentItem != null)
		{
			currentItem.OnCommand(OnScaleToNormalFinishedCmd, null);
		}
		base.OnScaleToNormalFinished();
	}
}
