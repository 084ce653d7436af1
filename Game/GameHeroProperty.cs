/*
 * Keeps a hero's 25 stat slots in four arrays: base values built from quality and star data,
 * outfit and skill snapshots, and a running sum that later changes edit. UpdateProperty edits one
 * sum slot and spreads the difference into derived slots through UpdateRelatedProperty and
 * DataValidation. The copy methods move whole arrays between these layers, so the order in which
 * they are called decides what Reset restores.
 */
using System;
using UnityEngine;

public class GameHeroProperty
{
	protected HeroData heroData;

	protected HeroQualityPropertyData qualityData;

	protected HeroStarPropertyData starData;

	protected float[] basicPropertyArr      = new float[25];

	protected float[] outfitPropertyArr  = new float[25];
	protected float[] skillPropertyArr   = new float[25];
	protected float[] sumPropertyArr     = new float[25];

	public GameHeroProperty( HeroData data , HeroQualityPropertyData qualityData , HeroStarPropertyData starData )
	{
		this.heroData = data;
		this.qualityData = qualityData;
		this.starData = starData;
	}

	public void Init( float[] propertyArr )
	{
		// Seeds the base, skill and sum layers but not the outfit layer; a propertyArr longer than
		// 25 makes Array.Copy throw.
		Array.Copy( propertyArr , basicPropertyArr , propertyArr.Length );
		Array.Copy( propertyArr , skillPropertyArr , propertyArr.Length );
		Array.Copy( propertyArr , sumPropertyArr , propertyArr.Length );
	}

	public void Init( int level )
	{
		// Primary stats grow linearly with level: basicPower 20, growth rate 2.5 and level 10 give
		// 20 + 2.5 * 10 = 45.
		basicPropertyArr[ 0 ] = qualityData.basicPower + starData.strengthGrowthRate * level;
		basicPropertyArr[ 1 ] = qualityData.basicAgility + starData.agilityGrowthRate * level;
		basicPropertyArr[ 2 ] = qualityData.basicBrains + starData.intelligenceGrowthRate * level;

		basicPropertyArr[ 3 ] = qualityData.maxHp;
		basicPropertyArr[ 4 ] = qualityData.physicalAtk;
		basicPropertyArr[ 5 ] = qualityData.magicAtt;
		basicPropertyArr[ 6 ] = qualityData.physicialDef;
		basicPropertyArr[ 7 ] = qualityData.magicDef;
		basicPropertyArr[ 8 ] = qualityData.hpRecover;
		basicPropertyArr[ 9 ] = qualityData.mpRecover;
		basicPropertyArr[ 10 ] = qualityData.evade;
		basicPropertyArr[ 11 ] = qualityData.physicalCrit;
		basicPropertyArr[ 12 ] = qualityData.magicCrit;

		basicPropertyArr[ 13 ] = qualityData.vampire;
		basicPropertyArr[ 14 ] = qualityData.physicalArmor;
		basicPropertyArr[ 15 ] = qualityData.magicResistance;
		basicPropertyArr[ 16 ] = qualityData.heal;
		basicPropertyArr[ 17 ] = qualityData.mpDecrease;

		basicPropertyArr[ 18 ] = heroData.speed;
		basicPropertyArr[ 19 ] = heroData.attackIntervalModifier;

		basicPropertyArr[ 23 ] = qualityData.magReduceRate;
		basicPropertyArr[ 22 ] = qualityData.damageReductionRate;
		basicPropertyArr[ 21 ] = qualityData.magReduce;
		basicPropertyArr[ 20 ] = qualityData.damageReduction;

		basicPropertyArr[ 24 ] = qualityData.hit;

		// Derived bonuses come last because UpdateRelatedProperty adds onto slots 3–7 and 11,
		// which the direct assignments above would otherwise overwrite.
		UpdateRelatedProperty( basicPropertyArr , 0 , basicPropertyArr[0] );
		UpdateRelatedProperty( basicPropertyArr , 1 , basicPropertyArr[1] );
		UpdateRelatedProperty( basicPropertyArr , 2 , basicPropertyArr[2] );

		Array.Copy( basicPropertyArr , sumPropertyArr , basicPropertyArr.Length );
	}

	/// <summary>
	/// Spreads a change of size value in primary slot propertyType into other slots; if that slot
	/// is the hero's own primary type, slot 4 also gains the full value. Example: type 0 with value
	/// 10 adds 180 to slot 3 and 1.4285715 to slot 6. Negative values remove bonuses the same way.
	/// </summary>
	void UpdateRelatedProperty( float[] updatePropArr , int propertyType , float value )
	{
		if( heroData.propertyType == propertyType )
		{
			float dif = 1f * value;
			updatePropArr[4] = DataValidation( updatePropArr , 4 , dif ); 
		}
		if( propertyType == 1 )
		{
			float dif = value * 0.071428575f;
			updatePropArr[6] = DataValidation( updatePropArr , 6 , dif );

			dif = value * 0.4f;
			updatePropArr[4] = DataValidation( updatePropArr , 4 , dif );

			dif = value * 0.4f;
			updatePropArr[11] = DataValidation(updatePropArr , 11 , dif );


		}
		else if( propertyType == 0 )
		{
			float dif = value * 18f;
			updatePropArr[3] = DataValidation( updatePropArr , 3 , dif );

			dif = value * 0.14285715f;
			updatePropArr [6] = DataValidation(updatePropArr , 6 , dif );
		}
		else if( propertyType == 2 )
		{
			float dif = value * 0.1f;
			updatePropArr[7] = DataValidation( updatePropArr , 7 , dif );

			dif = value * 2.4f;
			updatePropArr[5] = DataValidation( updatePropArr , 5 , dif );
		}
	}

	/// <summary>
	/// Returns the slot plus value floored at zero, so derived slots never go negative; the caller
	/// stores the result.
	/// </summary>
	float DataValidation( float[] updatePropArr , int propertyType , float value )
	{
		float tmp = updatePropArr[ propertyType ] + value;
		tmp = tmp > 0 ? tmp : 0; 
		return tmp;
	}

	/// <summary>
	/// Edits one sum slot and returns the signed change: addType 0 adds addValue, 1 adds addValue
	/// times the current value, 2 subtracts addValue, 3 subtracts addValue times the current value.
	/// Example: a slot at 200 with addType 1 and 0.1 becomes 220 and returns 20. Any other addType
	/// changes nothing and returns 0.
	/// </summary>
	public float UpdateProperty( int propertyType , int addType , float addValue )
	{
		float oldValue = sumPropertyArr[ propertyType ];
		float dif = 0;
		if( addType == 1 )
		{
			addValue = addValue * oldValue;
			sumPropertyArr[ propertyType ] = oldValue + addValue;
			dif = addValue;
		}
		else if( addType == 0 )
		{
			sumPropertyArr[ propertyType ] = oldValue + addValue;
			dif = addValue;
		}
		else if( addType == 3 )
		{
			float tmpSub = addValue * oldValue;
			sumPropertyArr[ propertyType ] = oldValue - tmpSub;
			dif -= tmpSub;
		}
		else if( addType == 2 )
		{
			sumPropertyArr[ propertyType ] = oldValue - addValue;
			dif -= addValue;
		}
	
		UpdateRelatedProperty(sumPropertyArr , propertyType , dif );
		return dif;
	}

	public float GetPropertyValue( int type )
	{
		return sumPropertyArr[ type ];
	}

	public float GetBaseProperty(int type)
	{
		return basicPropertyArr [type];
	}

	public float GetOutfitProperty ( int type )
	{
		return outfitPropertyArr [type];
	}

	public float GetSkillProperty ( int type )
	{
		return skillPropertyArr [type];
	}

	/// <summary>
	/// Discards everything applied since the last SetupSkillProperty or Init(float[]) by copying
	/// the skill snapshot back into sum.
	/// </summary>
	public void Reset()
	{
		Array.Copy( skillPropertyArr , sumPropertyArr , basicPropertyArr.Length );
	}

	public void Backup()
	{
		Array.Copy( sumPropertyArr , basicPropertyArr , basicPropertyArr.Length );
	}

	public void SetupOutfitProperty()
	{
		Array.Copy( sumPropertyArr , outfitPropertyArr , sumPropertyArr.Length );
	}

	public void SetupSkillProperty()
	{
		Array.Copy( sumPropertyArr , skillPropertyArr , sumPropertyArr.Length );
	}

	public void PrintProperty()
	{
		Debug.Log( "heroId[" + heroData.heroId + "][" + heroData.heroName + "]" );
		for( int i=0;i<basicPropertyArr.Length;i++ )
		{
			Debug.Log( "[" + i + "][" + sumPropertyArr[i] + "]" );
		}
	}
}
