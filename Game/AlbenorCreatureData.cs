using UnityEngine;

/// <summary>
/// One initial body part: the part index and the resource id placed on it.
/// </summary>
public struct CreatureCorporalityElementData
{
	public int bodypartIndex;
	public int resId;
	public CreatureCorporalityElementData(int part, int resId)
	{
		bodypartIndex = part;
		this.resId = resId;
	}
}

/// <summary>
/// 与设计人员约定的数据格式
/// </summary>
public class AlbenorCreatureData
{
	public CreatureType ctype;

	/// <summary>
	/// 默认的骨架，归口在main part上
	/// </summary>
	public int bipId;

	/// <summary>
	/// 初始身体
	/// </summary>
	public CreatureCorporalityElementData[] initBodyparts;

}
