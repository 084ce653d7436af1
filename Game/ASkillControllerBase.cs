/*
 * Shared base for skill pickers. Init binds the casting character and the auto-ultra flag;
 * subclasses fill their skills in Setup and return one choice per GetBestSkillChoice call.
 */
using UnityEngine;

public abstract class ASkillControllerBase
{
	public ASteinCharacterBase owner = null;
    public bool AutoCastUltraSkill;
	protected CharacterSkill manualChoice = null;

    public abstract void Setup(CharacterSkillList skillList);

    public abstract CharacterSkill GetBestSkillChoice();

    public abstract void ManualChoose(CharacterSkill choice);

    public void Init(ASteinCharacterBase caster, bool autoCastUltra)
    {
        owner = caster;
        this.AutoCastUltraSkill = autoCastUltra;
    }
}
