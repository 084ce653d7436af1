/// <summary>
/// True when the summoned hero count lies between min and max, both inclusive.
/// </summary>
public class HeroNumChecker : AGuideEventChecker
{
	protected int minNum;

	protected int maxNum;

	public HeroNumChecker(GuideEventType type, int min, int max) : base(type)
	{
		this.minNum = min;
		this.maxNum = max;
	}

	public override bool CheckEvent(AGuideEventData param)
	{
		int summonedHeroNum = GameRolePlayer.GetInstance().heroManager.SummonedHeroNum;
		// With min 2 and max 4, counts 2, 3 and 4 pass; if min exceeds max, no count passes.
		return summonedHeroNum <= this.maxNum && summonedHeroNum >= this.minNum;
	}

	public override bool DoCheck(GuideEventType eventType, AGuideEventData param)
	{
		return this.CheckEvent(param);
	}
}
