/// <summary>
/// Compares one hero-related state, chosen by sub check type, with an expected boolean. Most sub
/// types read the hero manager; sub types 4 and 5 read guide-system UI flags instead.
/// </summary>
public class HeroListChecker : AGuideEventChecker
{
	public const int SubCheckType_CanSummon = 0;

	public const int SubCheckType_CanEquip = 1;

	public const int SubCheckType_CanUpLevelSkill = 2;

	public const int SubCheckType_CanUpQuality = 3;

	public const int SubCheckType_ShowIngHeroSkill = 4;

	public const int SubCheckType_PressedEquip = 5;

	public const int SubCheckType_WayToGet = 6;

	protected int _subCheckType;

	protected bool _isOk;

	public HeroListChecker(GuideEventType type, int subType, int param) : base(type)
	{
		this._subCheckType = subType;
		// Any nonzero param expects the state to be true.
		this._isOk = (param != 0);
	}

	public override bool DoCheck(GuideEventType eventType, AGuideEventData param)
	{
		return this.CheckEvent(param);
	}

	public override bool CheckEvent(AGuideEventData param)
	{
		bool result = false;
		// Sub types follow the SubCheckType constants; an unknown value returns false even when
		// false was expected.
		switch (this._subCheckType)
		{
		case 0:
			result = (GameRolePlayer.GetInstance().heroManager.HaveCanSummonHero == this._isOk);
			break;
		case 1:
			result = (GameRolePlayer.GetInstance().heroManager.HaveCanEquipHero == this._isOk);
			break;
		case 2:
			result = (GameRolePlayer.GetInstance().heroManager.HaveCanUpLevelSkillHero == this._isOk);
			break;
		case 3:
			result = (GameRolePlayer.GetInstance().heroManager.HaveCanUpQualityHero == this._isOk);
			break;
		case 4:
			result = (GuideSystem.GetInstance().IsShowingHeroSkillList == this._isOk);
			break;
		case 5:
			result = (GuideSystem.GetInstance().IsPressedEquipBtn == this._isOk);
			break;
		case 6:
			result = (GameRolePlayer.GetInstance().heroManager.HaveWayToGet == this._isOk);
			break;
		}
		return result;
	}
}
