/*
 * Plays cast and attack effects on the caster alone, with no bullet and no target passed. The
 * skill effect is applied when the cast phase raises a TriggerAttack animation event, through the
 * handler that SetupFsm subscribes to _castPhase.
 */
using UnityEngine;

/// <summary>
/// 超距技能，即神圣技能.
/// </summary>
public class DistanceSkill : ASkillBase {
	protected override void SetupFsm() {
		base.SetupFsm();
		_castPhase.OnCasterAction += HandleOnCasterAction;
	}
	
	public override void PlayCastGameEffect() {
		GameEffectManager.GetInstance().StartEffect(GameEffectType.Common, skillData.castEffect, true,  _caster.characterView._mainCreatureView, null, null, null);
	}
	
	public override void PlayAttackGameEffect() {
		GameEffectManager.GetInstance().StartEffect(GameEffectType.Common, skillData.attackEffect, true,  _caster.characterView._mainCreatureView, null, null, null);
	}
	
	public override void PlayBulletEffect() {

	}

	/// <summary>
	/// 处理施放者动作相关事件
	/// </summary>
	private void HandleOnCasterAction(SteinAnimEventType eventType) {
		Debug.Log ("HandleOnCasterAction [" + eventType + "]");
		switch (eventType) {
			//触发动作
		case SteinAnimEventType.TriggerAttack:
			// TriggerEffect is called with no unit argument here, unlike the chain skills, which
			// pass the unit hit.
			TriggerEffect();
			break;
		}
	}
}
