/// <summary>
/// Compares one fight-related guide flag, chosen by sub type, with an expected boolean; the event
/// data is ignored.
/// </summary>
public class FightStateChecker : AGuideEventChecker
{
	public const int CheckType_NextFight = 0;

	public const int CheckType_CanAuto = 1;

	public const int CheckType_IsCanCastUltra = 2;

	protected int _subType;

	protected bool _isOk;

	public FightStateChecker(GuideEventType type, int subType, int param) : base(type)
	{
		this._subType = subType;
		// Any nonzero param means the flag is expected to be set.
		this._isOk = (param != 0);
	}

	public override bool CheckEvent(AGuideEventData param)
	{
		bool result = false;
		// Sub types follow the CheckType constants; an unknown sub type returns false even when
		// the expected value is false.
		switch (this._subType)
		{
		case 0:
			result = (GuideSystem.GetInstance().IsActive_NextFightArrow == this._isOk);
			break;
		case 1:
			result = (GuideSystem.GetInstance().IsActive_Auto == this._isOk);
			break;
		case 2:
			result = (GuideSystem.GetInstance().HaveCanCastULtraplayer == this._isOk);
			break;
		}
		return result;
	}

	public override bool DoCheck(GuideEventType eventType, AGuideEventData param)
	{
		return this.CheckEvent(param);
	}
}
