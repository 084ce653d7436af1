/// <summary>
/// Matches switch guide events first by trigger type, then by configured data values. How many
/// values are compared, and how, depends on the trigger type.
/// </summary>
public class GuideSwitchChecker : AGuideEventChecker
{
	protected int _triggerType = -1;

	protected int[] _configData;

	/// <summary>
	/// Used only by trigger type 16, to remember that its threshold has already fired.
	/// </summary>
	private bool isTriggerTime;

	public GuideSwitchChecker(GuideEventType type, int id, int data) : base(type)
	{
		this._triggerType = id;
		this._configData = new int[1];
		this._configData[0] = data;
		this.isTriggerTime = false;
	}

	/// <summary>
	/// The array needs as many entries as the trigger type compares: four for 15 and 17, three for
	/// 16 and 18, and one for 1, 3, 4, 5, 9 and 10.
	/// </summary>
	public GuideSwitchChecker(GuideEventType type, int id, int[] pars) : base(type)
	{
		this._triggerType = id;
		this._configData = pars;
		this.isTriggerTime = false;
	}

	public override bool DoCheck(GuideEventType eventType, AGuideEventData param)
	{
		return this.CheckEvent(param);
	}

	public override bool CheckEvent(AGuideEventData param)
	{
		SwitchGuideData switchGuideData = param as SwitchGuideData;
		if (switchGuideData == null)
		{
			return false;
		}
		// The trigger type must match first; types not listed in the switch below then pass on
		// that alone.
		bool flag = switchGuideData.TriggerType == this._triggerType;
		if (!flag)
		{
			return false;
		}
		switch (this._triggerType)
		{
		case 1:
		case 3:
		case 4:
		case 9:
		case 10:
			flag &= (switchGuideData.Data[0] == this._configData[0]);
			break;
		case 5:
			// A configured -1 acts as a wildcard for trigger type 5.
			if (this._configData[0] != -1)
			{
				flag &= (switchGuideData.Data[0] == this._configData[0]);
			}
			break;
		case 15:
			flag &= (switchGuideData.Data[0] == this._configData[0] && switchGuideData.Data[1] == this._configData[1] && switchGuideData.Data[2] == this._configData[2] && switchGuideData.Data[3] == this._configData[3]);
			break;
		case 16:
			// Type 16 fires once per crossing. With a configured third value of 10, an event of 12
			// returns true and arms isTriggerTime, and a later 15 returns false. A 5 also returns
			// false but disarms it, so a following 11 returns true again. The first two values
			// must match exactly each time.
			if (this.isTriggerTime)
			{
				if (switchGuideData.Data[2] < this._configData[2])
				{
					this.isTriggerTime = false;
				}
				else
				{
					flag = false;
				}
			}
			else
			{
				this.isTriggerTime = (switchGuideData.Data[0] == this._configData[0] && switchGuideData.Data[1] == this._configData[1] && switchGuideData.Data[2] >= this._configData[2]);
			}
			flag &= (switchGuideData.Data[0] == this._configData[0] && switchGuideData.Data[1] == this._configData[1] && switchGuideData.Data[2] >= this._configData[2]);
			break;
		case 17:
			flag &= (switchGuideData.Data[0] == this._configData[0] && switchGuideData.Data[1] == this._configData[1] && switchGuideData.Data[2] == this._configData[2] && switchGuideData.Data[3] == this._configData[3]);
			break;
		case 18:
			flag &= (switchGuideData.Data[0] == this._configData[0] && switchGuideData.Data[1] == this._configData[1] && switchGuideData.Data[2] == this._configData[2]);
			break;
		}
		return flag;
	}
}
