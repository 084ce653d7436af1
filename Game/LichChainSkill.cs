/*
 * Fires a bullet that hops between characters. The first bullet flies from the caster to the first
 * selected target. When each bullet ends, its target takes the skill effect and a new bullet is
 * sent from that target to the nearest eligible character. spriteList records every character
 * already reached, so none is chosen twice. The chain stops at maxSelectNum characters or when no
 * candidate is left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class LichChainSkill : ASkillBase {
	public LichChainSkill ()
	{
	}

	/// <summary>
	/// Orders characters by straight-line distance from self, nearest first; self must be set
	/// before sorting.
	/// </summary>
	public class ChainDistanceComparer : IComparer<ASteinCharacterBase>
	{
		public Transform self;

		public int Compare (ASteinCharacterBase x, ASteinCharacterBase y)
		{
			float xDis = Vector3.Distance(self.position ,x.GetTransform.position);
			float yDis = Vector3.Distance (self.position , y.GetTransform.position);
			int result = xDis.CompareTo(yDis);
			
			return result;
		}

	}

	/// <summary>
	/// The most recent link in the chain; the next bullet starts from this character.
	/// </summary>
	private ASteinCharacterBase lastTarget;

	private GameEffectBase currentEffect;
	/// <summary>
	/// Every character the current chain has reached, including the first target; cleared at the
	/// start of each chain.
	/// </summary>
	private List<ASteinCharacterBase> spriteList = new List<ASteinCharacterBase>();
	private BulletChainSkillActionData actionData { get { return skillData.actionData as BulletChainSkillActionData; } }

	
	protected override void SetupFsm()
	{	
		base.SetupFsm ();
	}

	public override void Update (float deltaTime)
	{
		base.Update (deltaTime);
	}

	public override void PlayCastGameEffect ()
	{
		GameEffectManager.GetInstance().StartEffect(GameEffectType.Common ,skillData.castEffect,true, _caster.characterView._mainCreatureView ,null,null,null);
	}
	
	public override void PlayAttackGameEffect ()
	{
		GameEffectManager.GetInstance().StartEffect(GameEffectType.Common ,skillData.attackEffect,true, _caster.characterView._mainCreatureView ,lastTarget,null,null);
	}

	public override void PlayBulletEffect ()
	{
		_target.SelectTarget();
		if(_target.targetList.Count  < 1)
		{
			return;
		}
		lastTarget = _target.targetList[0];

		spriteList.Clear();
		spriteList.Add(lastTarget);
		// Bullet parameters are passed as strings: the speed from the action data, then two fixed
		// values.
		string[] parms = new string[]{actionData.bulletSpeed.ToString(),"0","20"};
		currentEffect = GameEffectManager.GetInstance().StartEffect(GameEffectType.Common ,skillData.BulletEffect,true, _caster.characterView._mainCreatureView ,lastTarget,parms,null);
		currentEffect.EffectViewEvent += HandleEffectViewEvent;
	}
	
	void HandleEffectViewEvent (EffectViewEventType type, GameEffectBase effect)
	{
		
		switch (type) {
		case EffectViewEventType.EndEvent:
			ASteinCharacterBase target = effect.Target as ASteinCharacterBase;
			TriggerEffect(target);
			// Unhooked before chaining so this finished bullet cannot start the chain again.
			effect.EffectViewEvent -= HandleEffectViewEvent;
			// Continues from lastTarget, which TriggerNextTarget moves forward after launching
			// each new bullet.
			TriggerNextTarget(lastTarget);
			break;
		}
	}

	private void TriggerNextTarget(ASteinCharacterBase sourceSprite)
	{
		// With maxSelectNum 3, the first target plus two hops fill spriteList, so a fourth hop is
		// refused.
		if(spriteList.Count >= actionData.maxSelectNum)
		{
			return ;
		}

		ASteinCharacterBase target = FindNextTarget(sourceSprite);
		if(target == null)
		{
			return ;
		}

		string[] parms = new string[]{actionData.bulletSpeed.ToString(),"0","20"};
		currentEffect = GameEffectManager.GetInstance().StartEffect(GameEffectType.Common ,skillData.BulletEffect,true, this.lastTarget ,target,parms,null);
		currentEffect.EffectViewEvent += HandleEffectViewEvent;

		lastTarget = target;
	}

	private ASteinCharacterBase FindNextTarget(ASteinCharacterBase source)
	{
		 
		ASteinCharacterBase nextTarget = null;
		var comparer = new ChainDistanceComparer();
		comparer.self = source.GetTransform;
		
		var list = GetTargetList(source);
		// Sorted nearest first, so the first entry not yet reached and still selectable becomes
		// the next link. Adding it to spriteList here counts it toward the limit.
		list.Sort(comparer);
		foreach(var item in list)
		{
			if(spriteList.Contains(item))
			{
				continue;
			}
			if(!item.characterModel.CanBeSelected)
			{
				continue ;
			}
			spriteList.Add(item);
			nextTarget = item;
			break;
		}
		
		return nextTarget;
	}

	private List<ASteinCharacterBase> GetTargetList(ASteinCharacterBase sourceSprite)
	{
		List<ASteinCharacterBase> list = new List<ASteinCharacterBase>();
		foreach (var item in sourceSprite.charAI.allSprites) 
		{
			// Keeps only characters in the same camp as the current link, leaving out the link
			// itself.
			if(item.campType != sourceSprite.campType || item.spriteId == sourceSprite.spriteId)
			{
				continue ;
			}
			
			float distance = GameCombatUtils.DistanceZ(sourceSprite ,item);
			// Range is measured with DistanceZ against the current link's own sight range, not the
			// caster's.
			if(distance < sourceSprite.characterModel.sightRange)
			{
				if(list.Contains(item) || item.characterModel.IsDead)
				{
					continue ;
				}
				list.Add(item);
			}
		}
		
		return list;
	}
}
