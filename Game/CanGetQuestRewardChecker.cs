/// <summary>
/// True while the regular quest list, or the daily quest list when configured, has a pending
/// reward; the event data is ignored.
/// </summary>
public class CanGetQuestRewardChecker : AGuideEventChecker
{
	private bool _isDailyQuest;

	public CanGetQuestRewardChecker(GuideEventType type, int isDailyQuest) : base(type)
	{
		// Any nonzero config value selects daily quests.
		this._isDailyQuest = (isDailyQuest != 0);
	}

	public override bool DoCheck(GuideEventType eventType, AGuideEventData param)
	{
		return this.CheckEvent(param);
	}

	public override bool CheckEvent(AGuideEventData param)
	{
		return (!this._isDailyQuest) ? QuestList.GetInstance().HavePending : DailyQuest.GetInstance().HavePending;
	}
}
