/*
 * Holds a hero's skills keyed by id and builds them from GameSkillDataForm data. Lookups work by
 * id, cast type, open quality and whether a skill can be upgraded. Adding a skill by id can fire a
 * passive skill's effect on the hero. Upgrades spend points from the player-wide skill point
 * manager and are capped by hero level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterSkillList
{
    protected GameHero _owner = null;

    public PointManager skillPointManager
    {
        get
        {
            // Comes from the GameRolePlayer singleton, so every hero's list spends from the same
            // pool.
            return GameRolePlayer.GetInstance().skillPonitManager;
        }
    }

    public List<CharacterSkill> skillList = new List<CharacterSkill>();

    public CharacterSkillList(GameHero owner)
    {
        _owner = owner;
    }

    public void AddSkill(CharacterSkill skill)
    {
        if (skill == null)
        {
            Debug.LogError("Try add a null skill");
            return;
        }

        // Ids are unique: a skill whose id is already present is dropped, and the first one stays.
        CharacterSkill repeatedSkill = skillList.Find(x => x.id == skill.id);
        if (repeatedSkill == null)
        {
            skillList.Add(skill);
        }
    }

	public void AddSkill(int skillId,int internalLv,sbyte openLevel, bool haveSkill = true, bool triggerPassive = true)
	{
		// GetSkillData returns null on failure, and nothing is added then.
		CharacterSkill tSkill = GetSkillData(skillId,internalLv);
		if (tSkill == null)
		{
			return;
		}

		//set open quality
		tSkill.OpenQuality = openLevel;

		this.AddSkill(tSkill);

		// ReferenceEquals lets the effect fire only when this new instance is the one stored, not
		// when an existing skill with the same id kept its place. The skill also needs an internal
		// level above 0, and both flags must be set.
		if(tSkill.castType == SkillCastType.Passive && tSkill.InternalLevel > 0 && haveSkill && triggerPassive && ReferenceEquals(GetSkill(tSkill.id), tSkill))
		{
			tSkill.TriggerEffect(_owner);
		}
	}

    public CharacterSkill GetSkillData(int skillId, int internalLv = -1 )
    {
        // A missing data row and any exception both log an error and return null.
        try
        {
            SkillData skillData = GameSkillDataForm.GetInstance().GetData(skillId);
            if (skillData == null)
            {
                Debug.LogError("Hero[" + _owner.heroId + "]GetSkillData[" + skillId + "] Failed");
                return null;
            }

            CharacterSkill tSkill = new CharacterSkill(_owner, skillData, internalLv);
            return tSkill;
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            return null;
        }
    }

    public CharacterSkill GetSkill(SkillCastType castType)
    {
        return skillList.Find(x => x.castType == castType);
    }

    public CharacterSkill[] GetSkillAll(SkillCastType castType)
    {
        return skillList.FindAll(x => x.castType == castType).ToArray();
    }

    /// <summary>
    /// Without includingNomal, the first entry is dropped: with 4 skills it returns the last 3 in
    /// order, and with 0 or 1 skill it returns null rather than an empty array.
    /// </summary>
    public CharacterSkill[] GetSkillList(bool includingNomal = false)
    {
        if (includingNomal)
        {
            return skillList.ToArray();
        }

        CharacterSkill[] tempSkillSlots = null;

        //!![Tips]目前默认第一个技能永远是普通攻击,筛选后长度减一,想办法约定普通攻击的skill类型避免靠第一个坐标获得
        if(skillList.Count > 1)
        {
            tempSkillSlots = new CharacterSkill[skillList.Count-1];

            // Starts at -1, so the first pass only moves it to 0 and skips that skill.
            int iIndex = -1;

            foreach(CharacterSkill t_Skill in skillList)
            {
                if(iIndex < 0)
                {
                    iIndex++;
                    continue;
                }

                tempSkillSlots[iIndex] = t_Skill;
                iIndex++;
            }
        }
     
        return tempSkillSlots;
    }

    public CharacterSkill GetSkill(int skillId)
    {
        return skillList.Find(x=>x.id==skillId);
    }

    public bool UpgradeSkill(int skillId, int upLevel = 1)
    {
        CharacterSkill tSkill = GetSkill(skillId);
        if (tSkill == null)
        {
            return false;
        }

        // The new level may not exceed the hero's level. At hero level 10, internal level 9 plus 1
        // passes and plus 2 fails.
        if (tSkill.InternalLevel + upLevel > _owner.Level)
        {
            return false;
        }

        // Points are taken first, and the level rises only if UsePoint succeeds.
        if (skillPointManager.UsePoint(upLevel))
        {
            tSkill.IncreaseLevel(upLevel);
            return true;
        }

        return false;
    }

    public CharacterSkill FindOpendSkill(SByte quality)
    {
        foreach (CharacterSkill skill in skillList)
        {
            if (skill != null && skill.OpenQuality == quality)
            {
                return skill;
            }
        }
        return null;
    }

    public CharacterSkill FindCanUpgradeSkill()
    {
        foreach (CharacterSkill skill in skillList)
        {
            // Returns the first skill whose IsCanUpgrade equals 0.
            if (skill != null && skill.IsCanUpgrade == 0)
            {
                return skill;
            }
        }
        return null;
    }

    public void Release()
    {
        skillList.Clear();
    }
}
