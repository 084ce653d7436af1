/*
 * Fires a flying-projectile skill. The cast and attack effects play on the caster, with a scope
 * effect on the caster's current target, and then PlayBulletEffect launches one bullet at each
 * selected target. HandleEffectViewEvent applies the skill effect to a bullet's target when that
 * bullet reports a hit or an end.
 */
using UnityEngine;

/// <summary>
/// 飞行子弹技能.
/// </summary>
public class BulletSkill : ASkillBase {
	
	private BulletSkillActionData actionData { get { return skillData.actionData as BulletSkillActionData; } }

	public override void PlayCastGameEffect() {
		castEffect = GameEffectManager.GetInstance().StartEffect(GameEffectType.Common, skillData.castEffect, true, _caster.characterView._mainCreatureView, null, null, null);
	}
	
	public override void PlayAttackGameEffect() {
		GameEffectManager.GetInstance().StartEffect(GameEffectType.Common, skillData.attackEffect, true, _caster.characterView._mainCreatureView, null, null, null);
		// The scope effect is placed on the caster's own target, not on the targets that
		// SelectTarget picks.
		GameEffectManager.GetInstance().StartEffect(GameEffectType.Common, skillData.scopeEffect, true, _caster.target.characterView._mainCreatureView, null, null, null);
	}

	/// <summary>
	/// 播放子弹特效
	/// </summary>
	public override void PlayBulletEffect() {
		_target.SelectTarget();
		foreach (ICreatureBip bottom in _target.targetList) {
			// A new array is built for each bullet, in the order speed, start offset, live
			// distance.
			string[] param = new string[3];
			param[0] = actionData.bulletSpeed.ToString();
			param[1] = actionData.startOffset.ToString();
			param[2] = actionData.liveDistance.ToString();
			// One bullet is fired per selected target, and each reports back through
			// HandleEffectViewEvent.
			GameEffectBase bulletEffect = GameEffectManager.GetInstance().StartEffect(GameEffectType.Common, skillData.BulletEffect, true, _caster.characterView._mainCreatureView, bottom, param, HandleEffectViewEvent);
		}
	}
	
	/// <summary>
	/// 处理游戏子弹视图事件
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="effect">Effect.</param>
	private void HandleEffectViewEvent(EffectViewEventType type, GameEffectBase effect) {
		switch (type) {
			//子弹接触
		case EffectViewEventType.BulletHit:
			ASteinCharacterBase targetCharacter = effect.Target as ASteinCharacterBase;
			//触发技能影响
			TriggerEffect(targetCharacter);
			effect.EffectViewEvent -= HandleEffectViewEvent;
			break;
		// An end event also applies the effect to the bullet's target, and the handler stays
		// attached.
		case EffectViewEventType.EndEvent:
			ASteinCharacterBase target = effect.Target as ASteinCharacterBase;
			//触发技能影响
			TriggerEffect(target);
			break;
		}
	}
}
