/*
 * Returns skills in a fixed combo order built by SetData, going back to the start at the end, and
 * a one-time manual choice comes first. Setup must run before SetData, since queued skills are
 * looked up among those Setup copied. The index moves forward only through AddSkillIndex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class QueueSkillController : ASkillControllerBase
{
    private int curSkillIndex;
    private List<CharacterSkill> skillQueue = new List<CharacterSkill>();    //自动连招队列
    private List<CharacterSkill> skills = new List<CharacterSkill>();

    public override void Setup(CharacterSkillList skillList)
    {
        foreach (CharacterSkill skill in skillList.skillList)
        {
            skills.Add(skill);
        }
        curSkillIndex = 0;
    }

    public void SetData(int[] useSkillList, int[] qualitySKillList)
    {
        if (useSkillList == null || useSkillList.Length <= 0)
        {
            Debug.LogWarning("use skill queue is error!");
        }

        // Keeps the order of useSkillList, including repeats. With [3,5,3] and quality list [3],
        // the queue holds skill 3 twice and leaves skill 5 out.
        foreach (int id in useSkillList)
        {
            CharacterSkill skill = GetSkillById(id, qualitySKillList);
            if (skill != null)
            {
                skillQueue.Add(skill);
            }
        }
    }

    private CharacterSkill GetSkillById(int id, int[] skillList)
    {
        foreach (CharacterSkill skill in skills)
        {
            if (skill.id == id && IsCurrentQualitySkill(id, skillList))
            {
                return skill;
            }
        }
        return null;
    }

    private bool IsCurrentQualitySkill(int id, int[] skillList)
    {
        foreach (int _skillId in skillList)
        {
            if (id == _skillId)
            {
                return true;
            }
        }
        return false;
    }

    public override CharacterSkill GetBestSkillChoice()
    {
        CharacterSkill skill = null;
        if (manualChoice == null)
        {
            //no queue data
            if (skillQueue.Count == 0)
            {
                skill = null;
            }
            else
            {
                //skill Unloop
                if (curSkillIndex >= skillQueue.Count)
                {
                    curSkillIndex = 0;
                }
                // Reading does not move the index forward; the caller must call AddSkillIndex
                // after a cast.
                skill = skillQueue[curSkillIndex];
            }
        }
        else
        {
            skill = manualChoice;
            // The manual choice is used up and leaves the queue index unchanged.
            manualChoice = null;
        }

        return skill;
    }

    public void AddSkillIndex()
    {
        curSkillIndex++;
    }

    public override void ManualChoose(CharacterSkill choice)
    {
        manualChoice = choice;
    }
}
