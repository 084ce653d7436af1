/*
 * Applies its effect on the caster's attack animation event. Setup subscribes to the cast phase.
 * The first TriggerAttack event selects targets, applies the effect and unsubscribes. The visuals
 * play the attack effect toward the AI's target and a scope effect on the caster's target.
 */
using UnityEngine;

public class NormalSkill : ASkillBase
{

	public NormalSkill ()
	{
	}

	protected override void SetupFsm()
	{			
		base.SetupFsm ();
		_castPhase.OnCasterAction += HandleOnCasterAction;
	}

	public override void PlayCastGameEffect ()
	{
		GameEffectManager.GetInstance().StartEffect(GameEffectType.Common ,skillData.castEffect,true , _caster.characterView._mainCreatureView ,null,null,null);
	}

	public override void PlayAttackGameEffect ()
	{
		GameEffectManager.GetInstance().StartEffect(GameEffectType.Common ,skillData.attackEffect,true ,  _caster.characterView._mainCreatureView ,_caster.charAI.target,null,null);
		GameEffectManager.GetInstance().StartEffect(GameEffectType.Common ,skillData.scopeEffect,true ,  _caster.target.characterView._mainCreatureView ,null,null,null);
	}

	public override void PlayBulletEffect ()
	{
	}

	public override void Cancel()
	{
        base.Cancel();
		
		_castPhase.OnCasterAction -= HandleOnCasterAction;
	}

	private void HandleOnCasterAction(SteinAnimEventType eventType)
	{
		switch(eventType)
		{
		case SteinAnimEventType.TriggerAttack:

			_target.SelectTarget();
			TriggerEffect();
			// Unsubscribing here limits the skill to one hit per cast, even if the animation
			// raises TriggerAttack again.
			_castPhase.OnCasterAction -= HandleOnCasterAction;
			break;
		}
	}
}
