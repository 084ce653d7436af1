/*
 * Defines integer indices 0 to 24 for hero properties: the three main attributes, then derived
 * combat values, damage-reduction amounts and rates, and hit. Num is 25, one more than the highest
 * index, so it can size an array indexed by these constants. HeroPropertyCommon uses these same
 * values as dictionary keys.
 */
using UnityEngine;

public class HeroPropertyType
{
	public const int Power					= 0;
	public const int Agility				= 1;
	public const int Intelligence			= 2;

	public const int MaxHp					= 3;
	public const int PhysicialAtt			= 4;
	public const int MagicAtt				= 5;
	public const int PhysicialDef			= 6;
	public const int MagicDef				= 7;
	public const int HpRecover				= 8;
	public const int MpRecover				= 9;
	public const int Evade					= 10;
	public const int PhysicalCrit           = 11;
	public const int MagicCrit              = 12;
	public const int Vampire                = 13;
	public const int PhysicalArmor          = 14;
	public const int MagicResistance        = 15;
    public const int Heal                   = 16;
	public const int MpDecrease             = 17;
	public const int Speed                  = 18;
	public const int AttackIntervalModifier = 19;
	public const int DamageReduction        = 20;
	public const int MagReduce              = 21;
	
	public const int DamageReductionRate    = 22;
	public const int MagReduceRate          = 23;
	
	public const int Hit                    = 24;
	
	public const int Num					= 25;
}
