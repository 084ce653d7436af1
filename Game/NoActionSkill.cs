/*
 * Resolves the skill during setup: it selects targets, applies the effect, reports the cast
 * complete to the caster and removes itself from the current combat, with no visuals.
 */
using UnityEngine;
public class NoActionSkill : ASkillBase {
	public NoActionSkill ()
	{
	}
	
	protected override void SetupFsm()
	{
		base.SetupFsm ();
		_target.SelectTarget();
		TriggerEffect();
		_caster.HandleSkillEvent(SkillEvent.CastComplete);
		GameBattleManager.GetInstance().curCombat.RemoveSkill(this);
	}
	
	public override void PlayCastGameEffect ()
	{
	}
	
	public override void PlayAttackGameEffect ()
	{
	}
	
	public override void PlayBulletEffect ()
	{
	}
}
