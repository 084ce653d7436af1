/*
 * Applies the skill along a chain of units on a timer instead of bullet hits. The attack effect
 * links the caster to the first selected target and applies the effect at once. Each time the
 * interval timer runs out, the current link is removed and the chain hops from lastTarget to the
 * nearest eligible unit in its camp, applies the effect there and restarts the timer. spriteList
 * both records linked units and caps the chain at maxSelectNum, and reaching that cap removes the
 * timer from skillManager. SetupFsm must run before PlayAttackGameEffect, since it creates the
 * timer.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 链型技能，判断目标并调度其他技能
/// </summary>
public class ChainSkill : ASkillBase {
	/// <summary>
	/// 上一个目标
	/// </summary>
	private ASteinCharacterBase lastTarget;
	
	/// <summary>
	/// 技能对象列表
	/// </summary>
	private List<ASteinCharacterBase> spriteList = new List<ASteinCharacterBase>();
	
	/// <summary>
	/// 计时器
	/// </summary>
	private SteinTimer _timer;
	
	/// <summary>
	/// 当前特效对象
	/// </summary>
	private GameEffectBase currentEffect;
	
	/// <summary>
	/// 触发下一个目标标示，控制连击中断
	/// </summary>
	private bool triggerNextTargetFlag = true;
	
	/// <summary>
	/// 链技能行为数据
	/// </summary>
	/// <value>The action data.</value>
	private ChainSkillActionData actionData { get { return skillData.actionData as ChainSkillActionData; } }
	
	/// <summary>
	/// 初始化
	/// </summary>
	protected override void SetupFsm() {
		base.SetupFsm();
		// The timer is created and registered with skillManager here; StartTimer restarts it for
		// each link, and TriggerNextTarget or Cancel remove it.
		_timer = new SteinTimer();
		_timer.OnSteinTimerEvent += HandleOnSteinTimerEvent;
		skillManager.AddTimer(_timer);
	}

	public override void Update(float deltaTime) {
		base.Update(deltaTime);
	}
	
	/// <summary>
	/// 事件处理
	/// </summary>
	/// <param name="eventType">Event type.</param>
	/// <param name="paramArray">Parameter array.</param>
	private void HandleOnSteinTimerEvent(SteinTimerEvent eventType, float[] paramArray) {
		if (eventType == SteinTimerEvent.TimeUp) {
			if (currentEffect != null) {
				// The link shown during the previous interval is removed before any next link is
				// created.
				GameEffectManager.GetInstance().RemoveEffect(currentEffect);
			}
			// Once triggerNextTargetFlag is false, an expiring timer only clears the effect and no
			// longer advances the chain.
			if (triggerNextTargetFlag) {
				TriggerNextTarget(lastTarget);
			}
		}
	}

	public override void PlayCastGameEffect() {
		GameEffectManager.GetInstance().StartEffect(GameEffectType.Common, skillData.castEffect, true,  _caster.characterView._mainCreatureView, null, null, null);
	}

	public override void PlayAttackGameEffect() {
		//选择目标
		_target.SelectTarget();
		if (_target.targetList.Count < 1) {
			return;
		}
		lastTarget = _target.targetList[0];
		// spriteList is not cleared here, so it keeps whatever earlier casts on this instance left
		// in it, and that count feeds the limit check in TriggerNextTarget.
		spriteList.Add(lastTarget);
		//创建并播放特效
		currentEffect = GameEffectManager.GetInstance().StartEffect(GameEffectType.Common, skillData.attackEffect, true, _caster.characterView._mainCreatureView, lastTarget, null, null);
		
		//触发技能影响
		TriggerEffect(lastTarget);
		//开启计时器
		_timer.StartTimer(actionData.intervalTime, 0);
	}

	public override void PlayBulletEffect() {
		
	}
	
	/// <summary>
	/// 取消技能.
	/// </summary>
	/// <remarks>因为计时器不是因为技能执行完成而释放，所以需要重写取消技能方法</remarks>
	public override void Cancel() {
		base.Cancel();
		skillManager.RemoveTimer(_timer);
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
			//触发下一个目标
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
		//到达最大目标后，终止连击并移除当前技能
		if (spriteList.Count >= actionData.maxSelectNum) {
			// spriteList.Count serves as the link count: with maxSelectNum 3, after links to A, B
			// and C the next timeout removes the timer.
			skillManager.RemoveTimer(_timer);
			return;
		}
		
		ASteinCharacterBase nextTarget = FindNextTarget(sourceSprite);
		// With maxSelectNum 3 and only A and B in range: after A then B, the search from B finds
		// nothing while spriteList holds 2, so it is cleared and A is found again because the
		// source B is excluded. The flag is then set false, and the check below removes the timer
		// without linking to A.
		if (nextTarget == null && spriteList.Count == actionData.maxSelectNum - 1) {
			//没有更多目标但是又未达到最大目标数量，那么可以连接到之前的目标重新连击
			spriteList.Clear();
			nextTarget = FindNextTarget(sourceSprite);
			if (nextTarget == null) {
				// If the wider search also fails, the method returns here without removing the
				// timer.
				return;
			}
			triggerNextTargetFlag = false;
		}
		
		if (!triggerNextTargetFlag || nextTarget == null) {
			skillManager.RemoveTimer(_timer);
			return;
		}
		//继续连击，创建特效
		currentEffect = GameEffectManager.GetInstance().StartEffect(GameEffectType.Common, skillData.attackEffect, true, lastTarget, nextTarget, null, null);
		//重置计时器时间
		_timer.StartTimer(actionData.intervalTime, 0);
		lastTarget = nextTarget;
		//执行技能影响
		TriggerEffect(lastTarget);
	}

	/// <summary>
	/// Finds the next target.
	/// 寻找下一个连击对象
	/// </summary>
	/// <returns>The next target.</returns>
	/// <param name="source">Source.</param>
	private ASteinCharacterBase FindNextTarget(ASteinCharacterBase source) {
		ASteinCharacterBase resultSprite = null;
		ChainDistanceComparer comparer = new ChainDistanceComparer ();
		// self must be set before Sort, since Compare measures distance from it.
		comparer.self = source.GetTransform;
		List<ASteinCharacterBase> tempList = GetTargetList (source);
		tempList.Sort (comparer);
		foreach (ASteinCharacterBase tmpSprite in tempList) {
			// Nearest first: the first unvisited, selectable unit is returned and added to
			// spriteList as it is found.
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
	/// </summary>
	/// <returns>The target list.</returns>
	/// <param name="sourceSprite">Source sprite.</param>
	private List<ASteinCharacterBase> GetTargetList(ASteinCharacterBase sourceSprite) {
		List<ASteinCharacterBase> targetList = new List<ASteinCharacterBase>();
		foreach (ASteinCharacterBase tmpSprite in sourceSprite.charAI.allSprites)
		{
			// Keeps same-camp units other than the source, alive, and closer than its sightRange
			// by DistanceZ.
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
	/// 参与CAHIN的成员比较器
	/// </summary>
	public class ChainDistanceComparer : IComparer<ASteinCharacterBase> {
		public Transform self;
		
		public int Compare(ASteinCharacterBase x, ASteinCharacterBase y)
		{
			// Ties return 0, and List.Sort is not stable, so equal-distance units may come back in
			// either order.
			float xDis = Vector3.Distance(self.position, x.GetTransform.position);
			float yDis = Vector3.Distance(self.position, y.GetTransform.position);
			int ret = xDis.CompareTo(yDis);
			return ret;
		}
	}
}
