/*
 * Fires a chain of bullet effects. The first bullet flies from the caster to the first selected
 * target. Each hit applies the skill effect and launches the next bullet from that target to the
 * nearest eligible unit in its camp, until maxSelectNum bullets have been fired. Three fields
 * carry the chain: lastTarget is the unit the bullet in flight is aimed at, spriteList holds the
 * units already visited so hops skip them, and targetCount counts bullets. PlayBulletEffect must
 * begin each cast because it resets them; after that, only BulletHit events from the bullet effect
 * drive each hop.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///子弹链技能 .
/// </summary>
public class BulletChainSkill : ASkillBase {
	/// <summary>
	/// 上一个目标
	/// </summary>
	private ASteinCharacterBase lastTarget;
	
	/// <summary>
	/// 子弹列表
	/// </summary>
	private List<ASteinCharacterBase> spriteList = new List<ASteinCharacterBase>();
	
	/// <summary>
	/// 游戏特效
	/// </summary>
	private GameEffectBase currentEffect;
	
	/// <summary>
	/// 目标数量
	/// </summary>
	private int targetCount;
	
	/// <summary>
	/// 链子弹技能行为数据
	/// </summary>
	/// <value>The action data.</value>
	private BulletChainSkillActionData actionData { get { return skillData.actionData as BulletChainSkillActionData; } }
	
	/// <summary>
	/// Setups the FSM.
	/// </summary>
	protected override void SetupFsm() {
		base.SetupFsm();
	}

	public override void Update(float deltaTime) {
		base.Update(deltaTime);
	}

	public override void PlayCastGameEffect() {
		GameEffectManager.GetInstance().StartEffect(GameEffectType.Common, skillData.castEffect, true, _caster.characterView._mainCreatureView, null, null, null);
	}

	public override void PlayAttackGameEffect() {
		// lastTarget is whatever PlayBulletEffect or the latest hop stored last, so it is null
		// until PlayBulletEffect has found a target.
		GameEffectManager.GetInstance().StartEffect(GameEffectType.Common, skillData.attackEffect, true, _caster.characterView._mainCreatureView, lastTarget, null, null);
	}

	/// <summary>
	/// 播放子弹特效
	/// </summary>
	public override void PlayBulletEffect() {
		// SelectTarget fills _target.targetList; with no target the cast fires nothing and the
		// chain never starts.
		_target.SelectTarget();
		if (_target.targetList.Count < 1) {
			return;
		}
		lastTarget = _target.targetList[0];
		// Clearing spriteList and targetCount starts a fresh chain, and the first target is
		// recorded as visited so hops skip it.
		spriteList.Clear();
		targetCount = 0;
		spriteList.Add(lastTarget);
		string[] strParam = new string[]{actionData.bulletSpeed.ToString(), 0.ToString(), 20.ToString()};
		// targetCount counts bullets fired and is the limit checked in TriggerNextTarget. It is
		// reset at the start of each cast.
		targetCount++;
		currentEffect = GameEffectManager.GetInstance().StartEffect(GameEffectType.Common, skillData.BulletEffect, true, _caster.characterView._mainCreatureView, lastTarget, strParam, null);
		currentEffect.EffectViewEvent += HandleEffectViewEvent;
	}
	
	/// <summary>
	/// 处理游戏特效视图事件
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="effect">Effect.</param>
	private void HandleEffectViewEvent(EffectViewEventType type, GameEffectBase effect) {
		switch (type) {
			//击中
		case EffectViewEventType.BulletHit:
			ASteinCharacterBase target = effect.Target as ASteinCharacterBase;
			//触发技能影响
			TriggerEffect(target);
			effect.EffectViewEvent -= HandleEffectViewEvent;
			//每次击中目标的时候，调用TriggerNextTarget触发下一个目标
			TriggerNextTarget(lastTarget);
			break;
		}
	}

	/// <summary>
	/// Triggers the next target.
	/// 触发下一个目标
	/// </summary>
	/// <param name="sourceSprite">Source sprite.</param>
	private void TriggerNextTarget(ASteinCharacterBase sourceSprite) {
		//超出最大目标个数，终止
		if (targetCount >= actionData.maxSelectNum) {
			return;
		}
		
		ASteinCharacterBase nextTarget = FindNextTarget(sourceSprite);
		// With maxSelectNum 3 and only A and B in range: the cast hits A and the hop goes to B.
		// From B nothing is left while spriteList holds 2 entries (3 - 1), so it is cleared and
		// the search repeats. That search returns A, because GetTargetList drops the source B by
		// spriteId, so A is hit again and targetCount reaches 3.
		if (nextTarget == null && spriteList.Count == actionData.maxSelectNum - 1) {
			//可能移动v导致没有下一个目标
			spriteList.Clear();
			nextTarget = FindNextTarget(sourceSprite);
			if (nextTarget == null) {
				return;
			}
		}
		
		if (nextTarget == null) {
			return;
		}
		string[] strParam = new string[]{actionData.bulletSpeed.ToString(), 0.ToString(), 20.ToString()};
		targetCount++;
		// The bullet starts from lastTarget, which is reassigned only after the effect is created,
		// so it flies from the unit just hit to the new one.
		currentEffect = GameEffectManager.GetInstance().StartEffect(GameEffectType.Common, skillData.BulletEffect, true, lastTarget, nextTarget, strParam, null);
		currentEffect.EffectViewEvent += HandleEffectViewEvent;
		lastTarget = nextTarget;
	}
	
	/// <summary>
	/// Finds the next target.
	/// 找到下一个单位
	/// </summary>
	/// <returns>The next target.</returns>
	/// <param name="source">Source.</param>
	private ASteinCharacterBase FindNextTarget(ASteinCharacterBase source) {
		ASteinCharacterBase resultSprite = null;
		ChainDistanceComparer comparer = new ChainDistanceComparer ();
		// self must be set before Sort, since Compare measures both units' distance from it.
		comparer.self = source.GetTransform;
		List<ASteinCharacterBase> tempList = GetTargetList (source);
		tempList.Sort (comparer);
		foreach (ASteinCharacterBase tmpSprite in tempList) {
			// The list is sorted nearest first, so the first unit that is unvisited and selectable
			// wins; adding it to spriteList here marks it visited as a side effect of finding it.
			if (spriteList.Contains(tmpSprite)) {
				continue;
			}
			if (!tmpSprite.characterModel.CanBeSelected) {
				continue;
			}
			spriteList.Add(tmpSprite);
			resultSprite = tmpSprite;
			break;
		}
		
		return resultSprite;
	}
	
	/// <summary>
	/// Gets the target list.
	/// 找到合适的单位，按距离排序
	/// </summary>
	/// <returns>The target list.</returns>
	/// <param name="sourceSprite">Source sprite.</param>
	private List<ASteinCharacterBase> GetTargetList(ASteinCharacterBase sourceSprite) {
		List<ASteinCharacterBase> targetList = new List<ASteinCharacterBase>();
		foreach (ASteinCharacterBase tmpSprite in sourceSprite.charAI.allSprites)
		{
			// Only units in the same camp as the source qualify, excluding the source itself, any
			// unit at or beyond its sightRange by DistanceZ, and dead ones.
			if (tmpSprite.campType != sourceSprite.campType)               /*相同阵营*/
				continue;
			if (tmpSprite.spriteId == sourceSprite.spriteId)
				continue;
			if (GameCombatUtils.DistanceZ(sourceSprite, tmpSprite) >= sourceSprite.characterModel.sightRange)
				continue;
			/*相同目标*/
			if (targetList.Contains(tmpSprite) || tmpSprite.characterModel.IsDead)			
				continue;
			targetList.Add(tmpSprite);
		}
		return targetList;
	}
	
	/// <summary>
	/// 链子弹技能的Distance比较器
	/// </summary>
	public class ChainDistanceComparer : IComparer<ASteinCharacterBase> {
		public Transform self;
		
		public int Compare(ASteinCharacterBase x, ASteinCharacterBase y)
		{
			// Ties return 0, and List.Sort is not stable, so units at equal distance may come back
			// in either order.
			float xDis = Vector3.Distance(self.position, x.GetTransform.position);
			float yDis = Vector3.Distance(self.position, y.GetTransform.position);
			int ret = xDis.CompareTo(yDis);
			return ret;
		}
	}
}
