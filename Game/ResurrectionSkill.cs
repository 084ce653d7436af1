/*
 * Casts a skill on the caster itself. Each phase plays the cast effect on the caster's view, and
 * the skill is applied when the cast phase reports the Attack animation event, which SetupFsm
 * hooks.
 */
using UnityEngine;

public class ResurrectionSkill : ASkillBase
{
	public ResurrectionSkill ()
	{
	}

	protected override void SetupFsm()
	{			
		base.SetupFsm ();
		_castPhase.OnCasterAction += HandleOnCasterAction;
	}

	public override void PlayCastGameEffect ()
	{
		GameEffectManager.GetInstance().StartEffect(GameEffectType.Common ,skillData.castEffect,true ,_caster.characterView._mainCreatureView ,null,null,null);
	}

	public override void PlayAttackGameEffect ()
	{
		// The attack and bullet phases also use castEffect, so all three phases show the same
		// effect.
		GameEffectManager.GetInstance().StartEffect(GameEffectType.Common ,skillData.castEffect,true ,_caster.characterView._mainCreatureView ,null,null,null);

	}

	public override void PlayBulletEffect ()
	{
		GameEffectManager.GetInstance().StartEffect(GameEffectType.Common ,skillData.castEffect,true ,_caster.characterView._mainCreatureView ,null,null,null);
	}
	
	/// <summary>
	/// The Attack animation event applies the skill to the caster itself rather than to selected
	/// targets.
	/// </summary>
	private void HandleOnCasterAction(SteinAnimEventType eventType)
	{
		switch(eventType)
		{
		case SteinAnimEventType.TriggerAttack:
			TriggerEffect(_caster);
			break;
		}
	}
}
