using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗工具类.
/// </summary>
public class SkillUtils {
	/// <summary>
	/// 超级暴击特写屏幕持续时间.
	/// </summary>
	public const float ULTRA_SCALE_STAY_TIME = 1.1f;

	/// <summary>
	/// 超级暴击特写最大暂停时间
	/// </summary>
	public const float ULTRA_MAX_PAUSE_TIME = 2f;

	/// <summary>
	/// 超级暴击屏幕延迟时间
	/// </summary>
	public const float ULTRA_DELAY_TIME = 1.1f;

	/// <summary>
	/// 超级暴击特写是否发生暂停
	/// </summary>
	public const  bool ULTRA_PAUSE_FLAG = true;

	/// <summary>
	/// 计算物理命中.
	/// 计算物理命中需要引擎的万倍值.
	/// </summary> 
	/// <returns>The phi evade.</returns>
	/// <param name="source">Character view.</param>
	/// <param name="target">Target.</param>
	public static int CalcPhiEvade(GameHero source, GameHero target) {
		float ret = 0f;
		float dodge = target.heroProperty.GetPropertyValue (HeroPropertyType.Evade);
		float accurate = source.heroProperty.GetPropertyValue (HeroPropertyType.Hit);
		// Evade in basis points: dodge²/(100·(dodge+3·level+accuracy)), then ×10000. Example:
		// dodge 100, level 10, accuracy 70 gives 10000/20000 = 0.5, so 5000; compared against a
		// roll in 0..9999.
		ret = Mathf.Pow (dodge, 2) / (100f * (dodge + source.Level * 3 + accurate));
		ret = ret * 10000;
		return (int)ret;
	}

	/// <summary>
	/// 计算物理暴击.
	/// </summary>
	/// <returns>The phi crit.</returns>
	/// <param name="source">Character view.</param>
	/// <param name="target">Target.</param>
	public static int CalcPhiCrit(GameHero source, GameHero target) {
		//暴击属性、副本（关底）防御
		//养成属性/（1000* （养成属性+（乘以等级）））
		float ret = 0f;
		float crit = source.heroProperty.GetPropertyValue (HeroPropertyType.PhysicalCrit);
		// Physical crit chance in basis points against the target's level. Example: crit 240,
		// target level 10 gives 57600/(1000·360) = 0.16, so 1600.
		ret = Mathf.Pow (crit, 2) / (1000f * (crit + target.Level * 12));
		return (int)(ret * 10000);
	}

	/// <summary>
	/// 计算魔法暴击.
	/// </summary>
	/// <returns>The magic crit.</returns>
	/// <param name="source">Character view.</param>
	/// <param name="target">Target.</param>
	public static int CalcMagicCrit(GameHero source, GameHero target) {
		//暴击属性、副本（关底）防御
		//养成属性/（1000* （养成属性+（乘以等级）））
		float ret = 0f;
		float crit = source.heroProperty.GetPropertyValue (HeroPropertyType.MagicCrit);
		// Same shape as physical crit but with a divisor of 250 instead of 1000, so the same crit
		// value yields four times the chance.
		ret = Mathf.Pow (crit, 2) / (250f * (crit + target.Level * 12f));
		return (int)(ret * 10000);
	}

	/// <summary>
	/// 计算暴雷公式：暴击命中.
	/// </summary>
	/// <returns>The level crit.</returns>
	/// <param name="target">Target.</param>
	/// <param name="skillLevel">Skill level.</param>
	public static int CalcLevelCrit(GameHero target, int skillLevel) {
		int diff = target.Level - skillLevel;
		// When the target is at or below the skill level the result is always 10000, the full
		// value.
		if (diff <= 0) {
			return 10000;
		}
		diff -= 3;
		// The three-level margin is subtracted before squaring, so a gap of 1 to 5 levels gives at
		// most 1/400 of penalty. Example: a gap of 13 gives 1 - 100/400 = 0.75, so 7500. The clamp
		// keeps the result between 1000 and 10000.
		float ret = 1 - diff*diff/400f;
		ret = Mathf.Clamp(ret, 0.1f, 1f);
		return (int)(ret * 10000);
	}

	/// <summary>
	/// 计算伤害公式：物理伤害.
	/// </summary>
	/// <returns>The phi damage.</returns>
	/// <param name="source">Source.</param>
	/// <param name="target">Target.</param>
	public static int CalcPhiDamage(GameHero source, GameHero target) {
		float attack = source.heroProperty.GetPropertyValue (HeroPropertyType.PhysicialAtt);
		float def = target.heroProperty.GetPropertyValue (HeroPropertyType.PhysicialDef);
		float break_def = source.heroProperty.GetPropertyValue (HeroPropertyType.PhysicalArmor);
		Log.BattleLog ("CalcPhiDamage[" + attack + "][" + def + "][" + break_def + "]");
		// If def - break_def drops to about -attack/8 the divisor nears zero or goes negative, and
		// the result can blow up or turn negative. Example: atk 100, def 50, break 10 gives
		// 10000/420 = 23.
		int ret =  (int)(attack * attack / (attack + 8f * (def - break_def)));
		// Any non-positive result becomes 1, so a hit that lands always deals at least 1 damage.
		ret = ret <= 0 ? 1 : ret;
		return ret;
	}

	/// <summary>
	/// 计算伤害公式：魔法伤害.
	/// </summary>
	/// <returns>The magic damage.</returns>
	/// <param name="source">Source.</param>
	/// <param name="target">Target.</param>
	public static int CalcMagicDamage(GameHero source, GameHero target) {
		float attack = source.heroProperty.GetPropertyValue (HeroPropertyType.MagicAtt);
		float def = target.heroProperty.GetPropertyValue (HeroPropertyType.MagicDef);
		float break_def = source.heroProperty.GetPropertyValue (HeroPropertyType.MagicResistance);
		Log.BattleLog ("CalcMagicDamage[" + attack + "][" + def + "][" + break_def + "]");
		// Same formula as physical damage, using magic attack and magic defence break. The same
		// floor of 1 applies.
		int ret =  (int)(attack * attack / (attack + 8f * (def - break_def)));
		ret = ret <= 0 ? 1 : ret;
		return ret;
	}

	/// <summary>
	/// 计算伤害公式：神圣伤害.
	/// </summary>
	/// <returns>The holy damage.</returns>
	/// <param name="source">Source.</param>
	public static int CalcHolyDamage(GameHero source) {
		float attack = source.heroProperty.GetPropertyValue (HeroPropertyType.MagicAtt);
		// Holy damage ignores the target's defence: it is half of magic attack, truncated.
		return (int)(attack / 2f);
	}

	/// <summary>
	/// 
	/// 真实技能伤害
	///        暴击时伤害加倍
	/// </summary>
	/// <returns>The final damage.</returns>
	/// <param name="source">Source.</param>
	/// <param name="target">Target.</param>
	/// <param name="damageType">Damage type.</param>
	/// <param name="isCrit">If set to <c>true</c> is crit.</param>
	/// <param name="mathType">Math type.</param>
	/// <param name="skillLevel">Skill level.</param>
	/// <param name="basicValue">Basic value.</param>
	/// <param name="addValue">Add value.</param>
	public static int CalcFinalDamage(GameHero source, GameHero target, SkillDamageType damageType, bool isCrit, DamageCalcuType mathType, int skillLevel, float basicValue, float addValue)
	{
		int originalDamage = 0;

		// An unlisted damage type leaves the base damage at 0.
		switch (damageType) {
		case SkillDamageType.Physical:
			originalDamage = CalcPhiDamage (source, target);
			break;
		case SkillDamageType.Magical:
			originalDamage = CalcMagicDamage (source, target);
			break;
		case SkillDamageType.Holy:
			originalDamage = CalcHolyDamage(source);
			break;
		}

		Log.BattleLogWarning ("basic damage[" + originalDamage + "][" + damageType + "]");
		float realDamage = 0;

		switch (mathType) {
		case DamageCalcuType.BaseRatioStepAbsolut:
			// basicValue is in basis points, and addValue is a flat amount per skill level.
			// Example: basic 15000, add 20, level 3, base 100 gives 1.5·100 + 60 = 210.
			float basRadio = basicValue / 10000f;
			realDamage = basRadio * originalDamage +  addValue * skillLevel;
			break;
		case DamageCalcuType.BaseRatioStepRatio:
			// Both values are in basis points here and are added before scaling. Example: (10000 +
			// 500·2)/10000 = 1.1 times the base.
			float ratio = (basicValue + addValue * skillLevel) / 10000f;
			realDamage = ratio * originalDamage;
			break;
		case DamageCalcuType.BastAbsolutStepAbsolut:
			// A purely flat amount; the base damage from the first switch is ignored.
			realDamage = basicValue + addValue * skillLevel;
			break;
		}
		Log.BattleLogWarning ("real damage[" + realDamage + "]isCrit[" + isCrit + "]mathType[" + mathType + "]");
		if (isCrit)
		{
			// The doubling is applied after the skill scaling, and the result is truncated to an
			// int.
			realDamage *= 2;
		}
		return (int)realDamage;
	}

	/// <summary>
	/// 计算最终加血量.
	/// </summary>
	/// <returns>The final heal.</returns>
	/// <param name="source">Source.</param>
	/// <param name="target">Target.</param>
	/// <param name="mathType">Math type.</param>
	/// <param name="skillLevel">Skill level.</param>
	/// <param name="basicValue">Basic value.</param>
	/// <param name="addValue">Add value.</param>
	public static int CalcFinalHeal(GameHero source, GameHero target, DamageCalcuType mathType, int skillLevel, float basicValue, float addValue)
	{
		float magicDamage = source.heroProperty.GetPropertyValue(HeroPropertyType.MagicAtt);
		float damageUp = source.heroProperty.GetPropertyValue(HeroPropertyType.Heal) / 10000f;

		float realHealing = 0;

		switch (mathType) {
		case DamageCalcuType.BaseRatioStepAbsolut:
			float percent = basicValue/ 10000f;
			// This branch alone adds a flat 30 before the damageUp multiplier. DAMAGE_UP is in
			// basis points, so 2000 gives ×1.2.
			realHealing = (magicDamage * percent + addValue * skillLevel + 30) * (damageUp + 1);
			break;
		case DamageCalcuType.BaseRatioStepRatio:
			float ratio = (basicValue + addValue * skillLevel) / 10000f;
			realHealing = magicDamage * ratio * (damageUp + 1);
			break;
		case DamageCalcuType.BastAbsolutStepAbsolut:
			realHealing = (basicValue + addValue * skillLevel) * (damageUp + 1);
			break;
		}
		return (int)realHealing;
	}

	/// <summary>
	/// 计算最终吸血量.
	/// </summary>
	/// <returns>The final absorb hp.</returns>
	/// <param name="source">Source.</param>
	/// <param name="damage">Damage.</param>
	/// <param name="skill">Skill.</param>
	public static int CalcFinalAbsorbHp(GameHero source, int damage, CharacterSkill skill)
	{
		// Only physical skills can steal life; every other damage type returns 0.
		if (skill.damageType != SkillDamageType.Physical) {
			return 0;
		}
		float suckRate = source.heroProperty.GetPropertyValue (HeroPropertyType.Vampire);
		// The share follows suck/(suck+100), so a rate of 100 heals half the damage. Non-normal
		// attacks get half of that again.
		float ret = (int)(damage * (suckRate / (suckRate + 100)));
		if (skill.castType != SkillCastType.NormalAtk) {
			ret *= 0.5f;
		}
		return (int)ret;
	}

	/// <summary>
	/// 计算英雄战斗力.
	/// </summary>
	/// <returns>The fight power.</returns>
	/// <param name="source">Source.</param>
	public static int CalcFightPower(GameHero source)
	{
		float f = 0f;

		Dictionary<int, float> coefficientMap = HeroPropertyCommon.HERO_FIGHTPOWER_COEFFICIENT_MAP;
		// Only the outfit property values count toward fighting power. Keys with a zero
		// coefficient are skipped.
		foreach (int propertyType in coefficientMap.Keys) {
			float coefficiency = coefficientMap[propertyType];
			if (coefficiency == 0) {
				continue;
			}
			float baseValue = source.heroProperty.GetBaseProperty (propertyType);
			float outfitValue = source.heroProperty.GetOutfitProperty (propertyType);
			f += outfitValue * coefficiency;
		}

		int[] qualitySkillList = source.qualitySkillList;
		foreach (int skillId in qualitySkillList) {
			CharacterSkill skill = source.skillList.GetSkill(skillId);
			if (skill == null || !skill.IsOpened) {
				continue;
			}
			// Each opened quality skill adds 4 per internal level.
			f = f + skill.InternalLevel * 4;
		}
		return (int)f;
	}

	/// <summary>
	/// Applies the absorb.
	/// </summary>
	/// <returns>The absorb.</returns>
	/// <param name="target">Target.</param>
	/// <param name="ownerSkill">Owner skill.</param>
	/// <param name="damage">Damage.</param>
	public static int ApplyAbsorb(GameHero target, CharacterSkill ownerSkill, int damage) {
		int originalDamage = damage;
		// Shields are applied in list order, each on the damage left after the one before. The
		// loop stops once damage reaches 0.
		foreach (AbsorbBuffEffect absorbBuff in target.shieldList) {
			Log.BattleLog("target heroId[" + target.heroId + "]camp[" + target.character.campType
				+ "]shield type[" + absorbBuff.shieldType + "]"
				+ "[" + absorbBuff.absorbDamageValue + "]");
			// Used-up shields are skipped here. RemoveShield is what revokes them.
			if (absorbBuff.absorbDamageValue <= 0) {
				continue;
			}
			switch (absorbBuff.shieldType) {
			case ShieldType.BorrowedTime:
			case ShieldType.Aphotic:
				damage = absorbBuff.CalcBuffEffect(damage);
				break;
			case ShieldType.PhysicalAbsorb:
				if (ownerSkill.damageType == SkillDamageType.Physical) {
					damage = absorbBuff.CalcBuffEffect(damage);
				}
				break;
			case ShieldType.MagicAbsorb:
				if (ownerSkill.damageType == SkillDamageType.Magical) {
					damage = absorbBuff.CalcBuffEffect(damage);
				}
				break;
			case ShieldType.FlimsyBurying:
				int newDamage = 0;
				// A FlimsyBurying shield lets damage through until it would be lethal. The last
				// point of health is spared, and only the overflow goes to the shield's own
				// calculation.
				if (target.Health > damage) {
					newDamage = damage;
				} else {
					newDamage = target.Health - 1;
					newDamage += absorbBuff.CalcBuffEffect(damage - newDamage);
				}
				damage = newDamage;
				break;
			}
			Log.BattleLog("target heroId[" + target.heroId + "]camp[" + target.character.campType
				+ "]Damage[" + originalDamage
				+ "]real damage[" + damage + "]");

			if (damage == 0) {
				break;
			}
		}
		return damage;
	}

	/// <summary>
	/// Removes the shield.
	/// </summary>
	/// <param name="target">Target.</param>
	public static void RemoveShield(GameHero target) {
		// The shields to remove are collected first, because RevocateEffect may change shieldList
		// while it is being walked.
		List<AbsorbBuffEffect> abList = new List<AbsorbBuffEffect>();
		foreach (AbsorbBuffEffect absorbBuff in target.shieldList) {
			if (absorbBuff.absorbDamageValue <= 0) {
				abList.Add(absorbBuff);
			}
		}
		foreach (AbsorbBuffEffect ab in abList) {
			ab.RevocateEffect();
		}
	}

	/// <summary>
	/// Calculates the energy reduce.
	/// 计算减少的怒气值
	/// 怒气值 = skill.level * additional_value + single_value
	/// </summary>
	/// <returns>The energy reduce.</returns>
	/// <param name="target">Target.</param>
	/// <param name="mathType">Damage type.</param>
	/// <param name="skillLevel">Skill level.</param>
	/// <param name="basicValue">Basic value.</param>
	/// <param name="addValue">Add value.</param>
	public static int CalcEnergyReduce(GameHero target, DamageCalcuType mathType, int skillLevel, float basicValue, float addValue) {
		// The result is truncated. mathType and target do not affect it.
		int energyReduceNum = (int)(skillLevel * addValue + basicValue);
		return energyReduceNum;
	}

	/// <summary>
	/// Calculates the energy increase by damage.
	/// 目前种类1的计算方式, 以按每伤害y点增加1怒气来计算怒气增加的
	/// </summary>
	/// <returns>The energy increase by damage.</returns>
	/// <param name="target">Target.</param>
	/// <param name="damage">Damage.</param>
	public static int CalcEnergyByDamage(GameHero target, int damage) {
		float hpMax = target.heroProperty.GetPropertyValue (HeroPropertyType.MaxHp);
		// Rage is gained in proportion to the share of max HP lost, scaled by the hero's
		// damageToEnergyRate.
		float energyPercentIncreaseRatioAbsorb = damage / hpMax;
		return (int)(energyPercentIncreaseRatioAbsorb * target.Data.damageToEnergyRate);
	}

	/// <summary>
	/// Checks the hit.
	/// 状态效果执行判断
	/// 1、普通技能：针对敌方单位能否造成伤害，判断方式是能否命中判断
	///    针对敌方单位的正面伤害技能，判断方式是随机数判断，0到10000之间，判断当前范围是否在闪避率之下
	/// 2、等级技能：针对敌方单位能否造成它将要进行动作的打断处理，并非伤害，所以判断方式
	///    是等级判断打断率等级
	/// </summary>
	/// <returns><c>true</c>, if hit was checked, <c>false</c> otherwise.</returns>
	/// <param name="source">Source.</param>
	/// <param name="target">Target.</param>
	/// <param name="damageType">Damage type.</param>
	/// <param name="ownerSkill">Owner skill.</param>
	/// <param name="effectData">Effect data.</param>
	/// <param name="baseValue">Base value.</param>
	/// <param name="increaseValue">Increase value.</param>
	/// <param name="calcType">Calc type.</param>
	/// <param name="finalDamage">Final damage.</param>
	/// <param name="randomNumber">Random number.</param>
	/// <param name="vampire">Vampire.</param>
	/// <param name="isCrit">If set to <c>true</c> is crit.</param>
	/// <param name="realDamage">Real damage.</param>
	public static bool CheckHit(GameHero source, GameHero target, SkillDamageType damageType, CharacterSkill ownerSkill, ASkillEffectDataBase effectData, float baseValue, float increaseValue, DamageCalcuType calcType,
		out int finalDamage, out int randomNumber, out int vampire, out bool isCrit, out int realDamage)
	{
		GameHero targetHero = null;
		int damage = 0;
		finalDamage = damage;
		randomNumber = 0;
		vampire = 0;
		isCrit = false;
		realDamage = 0;

		if (effectData.targetType == EffectTargetType.Target) {
			targetHero = target;
		} else if (effectData.targetType == EffectTargetType.Self) {
			targetHero = source;
		}

		// A LevelHit always shows Miss and returns false, and deals no damage.
		if (effectData.hitType == EffectHitType.LevelHit) {
			target.ShowPopupItem(SteinCharacterModelEventType.Miss);
			return false;
		}
		if (effectData.hitType == EffectHitType.NormalHit) {
			// A NormalHit only applies to physical damage. Other types return false with no Miss
			// popup.
			if (damageType != SkillDamageType.Physical) {
				return false;
			}
			randomNumber = ownerSkill.random.Next(10000);
			// A hit is evaded when the roll (0 to 9999) is below the evade value from
			// CalcPhiEvade.
			int roll = CalcPhiEvade(source, targetHero);
			bool isHit = true;
			// The Miss popup is shown on target, but the damage goes to targetHero. With
			// targetType Self these two differ.
			if (randomNumber < roll) {
				isHit = false;
			}
			if (isHit)
			{
				damage = CheckDamage(source, damageType, randomNumber, 
				                     ownerSkill, targetHero, baseValue, increaseValue, calcType, out isCrit, out realDamage);
				finalDamage = damage;
				vampire = CalcFinalAbsorbHp(source, damage, ownerSkill);
			} else {
				target.ShowPopupItem(SteinCharacterModelEventType.Miss);
			}
			return isHit;
		}
		else if (effectData.hitType == EffectHitType.AbsolutHit)
		{
			//走这个逻辑表明要无条件攻击，不判断是否命中
			randomNumber = ownerSkill.random.Next(10000);
			damage = CheckDamage(source, damageType, randomNumber, 
			                     ownerSkill, targetHero, baseValue, increaseValue, calcType, out isCrit, out realDamage);
			finalDamage = damage;
			if (damageType == SkillDamageType.Physical) {
				vampire = CalcFinalAbsorbHp(source, damage, ownerSkill);
			}
		}
		
		return true;
	}

	private static int CheckDamage(GameHero source, SkillDamageType damageType, int randomNumber, 
	                               CharacterSkill ownerSkill, GameHero targetHero, float baseValue, float increaseValue, DamageCalcuType calcType, 
	                               out bool isCrit, out int realDamage)
	{
		int damage = 0;
		isCrit = false;
		int critRate = 0;
		realDamage = 0;
		
		if (damageType == SkillDamageType.Physical)
		{
			// Physical crit chance includes the evade value. Combined with the earlier hit check,
			// a hit with a roll in [evade, evade+crit] crits.
			critRate = SkillUtils.CalcPhiCrit(source, targetHero) + SkillUtils.CalcPhiEvade(source, targetHero);
		}
		else if (damageType == SkillDamageType.Magical)
		{
			critRate = SkillUtils.CalcMagicCrit(source, targetHero);
		}
		else if (damageType == SkillDamageType.Holy)
		{
			critRate = SkillUtils.CalcMagicCrit(source, targetHero);
		}


		// Uses <=, so a crit rate of 0 still crits on a roll of 0.
		if (randomNumber <= critRate)
		{
			isCrit = true;
		}

		damage = CalcFinalDamage(source, targetHero, damageType, isCrit, 
		                         calcType, ownerSkill.InternalLevel, baseValue, increaseValue);
		// realDamage is the value before shields; the damage returned is what is left after them.
		realDamage = damage;
		damage = SkillUtils.ApplyAbsorb(targetHero, ownerSkill, damage);
		if (damage > 0) {
			AudioManager.GetInstance().PlayCombatSound(ownerSkill.BeHitSound);
		} else {
			switch (damageType) {
			case SkillDamageType.Physical:
				//Block Sound.
				AudioManager.GetInstance().PlayCombatSound(999);
				break;
			case SkillDamageType.Magical:
			case SkillDamageType.Holy:
				//Absorb Sound.
				AudioManager.GetInstance().PlayCombatSound(1000);
				break;
			}
		}
		return damage;
	}

	/// <summary>
	/// Calculates the times by probability.
	/// 根据技能几率计算实际生成子弹个数
	/// 判断规则是：一个0-10000的随机数，根据9700，9950，9995分别判断1,2,3,4是每种个数的随机值
	/// </summary>
	/// <returns>The times by probability.</returns>
	/// <param name="probabilityStr">Probability game object.</param>
	/// <param name="caster">Caster.</param>
	public static int CalcTimesByProbability(string probabilityStr, ASteinCharacterBase caster)
	{
		int bulletCount = 0;
		if (string.IsNullOrEmpty(probabilityStr)) {
			return 1;
		}
		// "9700,9950,9995";
		string[] probabilityStrArray = probabilityStr.Split(',');
		// Fewer than three comma-separated entries falls back to a single bullet. int.Parse throws
		// on a value that is not a number.
		if (probabilityStrArray == null || probabilityStrArray.Length < 3) {
			return 1;
		}
		
		int seed = RandomUtils.Range (0, 10000, caster);
		RandomUtils random = new RandomUtils (seed, caster);
		int rand = random.Next(10000);
		// The thresholds are expected to rise. Example: with "9700,9950,9995" a roll of 9960
		// gives 3 bullets, and a roll of 9995 or more gives 4.
		if (rand < int.Parse(probabilityStrArray[0])) {
			bulletCount = 1;
		} else if (rand < int.Parse(probabilityStrArray[1])) {
			bulletCount = 2;
		} else if (rand < int.Parse(probabilityStrArray[2])) {
			bulletCount = 3;
		} else {
			bulletCount = 4;
		}
		return bulletCount;
	}

	/// <summary>
	/// 判断当前单位是否可以被伤害.
	/// </summary>
	/// <returns><c>true</c>, if damage was caned, <c>false</c> otherwise.</returns>
	/// <param name="hero">Hero.</param>
	/// <param name="damageType">Damage type.</param>
	public static bool CanDamage(GameHero hero, SkillDamageType damageType) {
		if (damageType == SkillDamageType.Magical) {
			if (hero.ImmuneType == (int)CharacterSpecialStateType.MagicImmunity) {
				hero.ShowPopupItem(SteinCharacterModelEventType.MagicImmune);
				return false;
			}
		} else if (damageType == SkillDamageType.Physical) {
			if (hero.ImmuneType == (int)CharacterSpecialStateType.PhysicalImmunity) {
				hero.ShowPopupItem(SteinCharacterModelEventType.PhysicalImmune);
				return false;
			}
			// A target in the Aged state cannot take physical damage, and no popup is shown.
			if (hero.InStateByType(CharacterSpecialStateType.Aged)) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// 显示属性改变弹出文字.
	/// </summary>
	/// <returns>The property change popup item.</returns>
	/// <param name="target">Target.</param>
	/// <param name="propertyId">Property identifier.</param>
	/// <param name="changeValue">Change value.</param>
	public static void ShowPropertyChangePopupItem(GameHero target, int propertyId, float changeValue) {
		// Popups are skipped when the battle manager reports no living sprite.
		if(!GameBattleManager.GetInstance().havaLivingSprite){
			return;
		}

		switch (propertyId) {
		case HeroPropertyType.Speed:
			if (changeValue > 0) {
				target.ShowPopupItem(SteinCharacterModelEventType.SpeedUp);
			} else {
				target.ShowPopupItem(SteinCharacterModelEventType.SlowDown);
			}
			break;
		case HeroPropertyType.PhysicialDef:
			if (changeValue > 0) {
				target.ShowPopupItem(SteinCharacterModelEventType.ArmorUpgrade);
			} else {
				target.ShowPopupItem(SteinCharacterModelEventType.ArmorReduced);
			}
			break;
		case HeroPropertyType.PhysicialAtt:
			if (changeValue > 0) {
				target.ShowPopupItem(SteinCharacterModelEventType.AttackUpgrade);
			} else {
				target.ShowPopupItem(SteinCharacterModelEventType.AttackReduced);
			}
			break;
		}
	}

}
