/*
 * Picks a combat skill from the hero's skills, sorted by cast type into one normal attack, one
 * ultra and a list of active skills. On each request a one-time manual choice wins. Otherwise the
 * last ready active skill is chosen, replaced by the ultra when auto-cast is on and energy is
 * full.
 */
using System.Collections.Generic;
using UnityEngine;

public class CombatSkillController : ASkillControllerBase
{
    public CombatSkillController()
    {
    }

    private CharacterSkill bestChoice = null;
    
    protected CharacterSkill normalAtk = null;
    protected CharacterSkill ultraSkill = null;
    protected List<CharacterSkill> skills = new List<CharacterSkill>();

    public override void Setup(CharacterSkillList skillList)
    {
        // If several skills share ManualSkill or NormalAtk, the last one wins. Each Setup call
        // appends to skills again.
        foreach (CharacterSkill skill in skillList.skillList)
        {
            if (skill.castType == SkillCastType.ManualSkill)
            {
                ultraSkill = skill;
            }
            else if (skill.castType == SkillCastType.NormalAtk)
            {
                normalAtk = skill;
            }
            else if (skill.castType == SkillCastType.ActiveSkill)
            {
                skills.Add(skill);
            }
        }
    }

    public override CharacterSkill GetBestSkillChoice()
    {
        if (manualChoice == null)
        {
            bestChoice = normalAtk;
            foreach (CharacterSkill skill in skills)
            {
                // There is no break, so the last ready skill in list order wins, not the first.
                if (skill.CDCompleted)
                {
                    bestChoice = skill;
                }
            }

            //auto-cast Ultra skill
            if (this.AutoCastUltraSkill && owner.characterModel.Energy == owner.characterModel.MaxEnergy)
            {
                bestChoice = ultraSkill;
            }
        }
        else
        {
            bestChoice = manualChoice;
            // A manual choice is returned once and then cleared.
            manualChoice = null;
        }
        return bestChoice;
    }

    public override void ManualChoose(CharacterSkill choice)
    {
        manualChoice = choice;
    }
}
