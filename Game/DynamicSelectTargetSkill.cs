using UnityEngine;

/// <summary>
/// 多重出怪技能.
/// </summary>
public class DynamicSelectTargetSkill : ASkillBase {
	/// <summary>
	/// 目前子弹数量.
	/// </summary>
	protected int bulletCount = 0;

	/// <summary>
	/// 多重技能行为数据.
	/// </summary>
	private DynamicSelectTargetSkillActionData dynamicSkillData { get { return skillData.actionData as DynamicSelectTargetSkillActionData; } }

	public override void PlayCastGameEffect() {
		GameEffectManager.GetInstance().StartEffect(GameEffectType.Common, skillData.castEffect, true, _caster.characterView._mainCreatureView, null, null, null);
	}
	
	public override void PlayAttackGameEffect() {
		GameEffectManager.GetInstance().StartEffect(GameEffectType.Common, skillData.attackEffect, true, _caster.characterView._mainCreatureView, null, null, null);
	}
	
	/// <summary>
	/// 播放子弹特效.
	/// </summary>
	public override void PlayBulletEffect() {
		//赋值目标单位
		_target.SelectTarget();
		//计算实际子弹数量
		int bulletNum = SkillUtils.CalcTimesByProbability(dynamicSkillData.probabilityStr, _caster);
		// The bullet count is capped at the number of selected targets.
		bulletNum = bulletNum > _target.targetList.Count ? _target.targetList.Count : bulletNum;
		//显示多个子弹弹出文字
		_caster.characterModel.ShowPopupItem(SteinCharacterModelEventType.MultipleCasting, bulletNum);
		//循环生成子弹，直到达到子弹数量
		bulletCount = 0;
		foreach (ASteinCharacterBase targetSprite in _target.targetList) {
			// bulletCount is a field that is reset before each cast, so every call on the same
			// instance fires its own bullets.
			bulletCount++;
			if (bulletCount > bulletNum) {
				break;
			}
			GameEffectBase bulletEffect = GameEffectManager.GetInstance().StartEffect(GameEffectType.Common, skillData.BulletEffect, true, _caster.characterView._mainCreatureView, targetSprite, null, null);
			// When no bullet effect could be created, the hit is applied at once so the target is
			// not skipped.
			if (bulletEffect != null) {
				//目标效果触发由子弹驱动
				bulletEffect.EffectViewEvent += HandleEffectViewEvent;
			} else {
				//目标效果触发由技能驱动
				TriggerEffect(targetSprite);
			}
		}
	}
	
	/// <summary>
	/// 处理游戏子弹视图事件
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="effect">Effect.</param>
	private void HandleEffectViewEvent(EffectViewEventType type, GameEffectBase effect) {
		switch (type) {
			//击中目标
		case EffectViewEventType.BulletHit:
			ASteinCharacterBase target = effect.Target as ASteinCharacterBase;
			//触发技能
			TriggerEffect(target);
			effect.EffectViewEvent -= HandleEffectViewEvent;
			break;
		}
	}
}
