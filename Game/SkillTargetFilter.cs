/// <summary>
/// 技能目标参数
/// </summary>
public abstract class ASkillTargetParamBase
{
	public SkillTargetAreaType targetType;
	public abstract void ParseParams(params string[] paramArr);
    /// <summary>
    /// Maps an area type to the parameter class that can parse its data. AI, None and any unlisted
    /// type get the empty parameter; the three around types get distance parameters; enemy and
    /// friend property types share the property parameter. The chosen type is stored on the result
    /// so SetLog can write it.
    /// </summary>
    public static ASkillTargetParamBase GetTargetParam(SkillTargetAreaType targetType)
    {
        ASkillTargetParamBase skillTargetParam = null;
        switch (targetType)
        {
            case SkillTargetAreaType.AI:
            case SkillTargetAreaType.None:
                skillTargetParam = new SkillTargetNoneParam();
                break;
            case SkillTargetAreaType.AroundSelf:
            case SkillTargetAreaType.EnemyAroundSelf:
            case SkillTargetAreaType.EnemyAroundTargt:
                skillTargetParam = new SkillTargetDistanceParam();
                break;
            case SkillTargetAreaType.EnemyProperty:
            case SkillTargetAreaType.FriendProperty:
                skillTargetParam = new SkillTargetPropertyParam();
                break;
            case SkillTargetAreaType.HeroPropertyType:
                skillTargetParam = new SkillTargetHeroPropertyParam();
                break;
            default:
                skillTargetParam = new SkillTargetNoneParam();
                break;
        }
        skillTargetParam.targetType = targetType;
        return skillTargetParam;
    }
    /// <summary>
    /// Writes the target type as the first byte. Subclasses call this before appending their own
    /// fields, so a reader must take the type byte first.
    /// </summary>
    public virtual void SetLog(MessageBase message)
    {
        message.writeByte((byte)targetType);
    }
}
/// <summary>
/// 距离过滤
/// </summary>
public class SkillTargetDistanceParam : ASkillTargetParamBase
{
    public float forewardDistance;
    public float backwardDistance;
    public int maxTargetNumber;

    public override void ParseParams(params string[] paramArr)
    {
        if (paramArr == null || paramArr.Length != 3)
        {
            UnityEngine.Debug.LogWarning("skill target parameters error!");
        }
        // Element 0 is the backward distance and element 1 the forward distance. For example
        // {"2","5","3"} gives backward 2, forward 5 and at most 3 targets.
        float.TryParse(paramArr[0], out this.backwardDistance);
        float.TryParse(paramArr[1], out this.forewardDistance);
        int.TryParse(paramArr[2], out this.maxTargetNumber);
    }

    public override void SetLog(MessageBase message)
    {
        base.SetLog(message);
        // Forward is written before backward, the reverse of the parse order, followed by the
        // target count as an int.
        message.writeFloat(forewardDistance);
        message.writeFloat(backwardDistance);
        message.writeInt(maxTargetNumber);

    }

}
/// <summary>
/// 英雄属性过滤
/// </summary>
public class SkillTargetHeroPropertyParam : ASkillTargetParamBase
{
    public float forewardDistance;
    public float backwardDistance;
    public byte heroPropertyType;
    public override void ParseParams(params string[] paramArr)
    {
        if (paramArr == null || paramArr.Length != 3)
        {
            UnityEngine.Debug.LogWarning("skill target parameters error!");
        }
        float.TryParse(paramArr[0], out this.backwardDistance);
        float.TryParse(paramArr[1], out this.forewardDistance);
        // The third element is read as a byte, so text outside 0 to 255 leaves heroPropertyType at
        // 0.
        byte.TryParse(paramArr[2], out this.heroPropertyType);
    }

    public override void SetLog(MessageBase message)
    {
        base.SetLog(message);
        message.writeFloat(forewardDistance);
        message.writeFloat(backwardDistance);
        message.writeByte(heroPropertyType);

    }

}
/// <summary>
/// 对象属性信息
/// </summary>
public class SkillTargetPropertyParam : ASkillTargetParamBase
{
	public int propertyId;
    public byte type;
	public override void ParseParams(params string[] paramArr)
	{
		if (paramArr == null || paramArr.Length != 3)
		{
			UnityEngine.Debug.LogWarning("skill target parameters error!");
		}
		// Only the first two elements are used. Element 0 is the property id; element 1 is the
		// selector PropertyTarget reads, where 0 picks the smallest value.
		int.TryParse(paramArr[0], out this.propertyId);
        byte.TryParse(paramArr[1], out this.type);
	}

    public override void SetLog(MessageBase message)
    {
        base.SetLog(message);
        message.writeInt(propertyId);
        message.writeByte(type);
    }
}

/// <summary>
/// 不需要目标
/// </summary>
public class SkillTargetNoneParam : ASkillTargetParamBase
{
    /// <summary>
    /// Has nothing to parse; SetLog still writes the type byte through the base.
    /// </summary>
    public override void ParseParams(params string[] paramArr)
    {
    }
}
