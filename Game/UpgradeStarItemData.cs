/*
 * Plain data carrier that ListItem_UpgradeStar reads to fill one comparison row.
 */
using UnityEngine;

public class UpgradeStarItemData
{
	public sbyte itemIndex;
	public int typeId;
    public float leftValue_Rate;
    public float rightValue_Rate;
    public float BaseValue;
    public string AddValueStr;
}
