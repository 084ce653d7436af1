/*
 * Shared font sizes for normal and critical damage text.
 */
using UnityEngine;

public class SteinUICommon
{
	public const int FontSize_Damage = 24;
	public const int FontSize_CritDamage = 30;
}
