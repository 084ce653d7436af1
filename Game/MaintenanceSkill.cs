/*
 * Channels a maintenance effect on the caster and fires the skill effect at once, then on each
 * timer interval and each interval signal from the effect, until the timer runs out and removes
 * the effect. When the action data gives a positive effect height, the effect is moved to the z
 * midpoint of the targets at that height. Cancel removes the effect, and it unhooks, stops and
 * unregisters the timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class MaintenanceSkill : ASkillBase {
	public MaintenanceSkill ()
	{
	}
	
	private SteinTimer _timer;
	
	private GameEffectBase maintenanceEffect;
	
	
	protected override void SetupFsm()
	{
		base.SetupFsm ();
		if(_timer == null)
		{
			_timer = new SteinTimer(SteinTimerType.Normal);
			_timer.OnSteinTimerEvent += HandleOnSteinTimerEvent;
			this.skillManager.AddTimer(_timer);
		}
	}
	
	
	void HandleOnSteinTimerEvent (SteinTimerEvent eventType, float[] paramArray)
	{
		if(eventType == SteinTimerEvent.TimeInterval)
		{
			Trigger();
		}else if(eventType == SteinTimerEvent.TimeUp)
		{
			skillManager.RemoveTimer(_timer);
			if(maintenanceEffect != null)
			{
				GameEffectManager.GetInstance().RemoveEffect(maintenanceEffect);
			}
		}
	}
	
	private MaintenanceSkillActionData actionData { get { return skillData.actionData as MaintenanceSkillActionData; } }
	public override void PlayCastGameEffect ()
	{
		maintenanceEffect = GameEffectManager.GetInstance().StartEffect(GameEffectType.Maintenance, skillData.castEffect,true,_caster.characterView._mainCreatureView,null,null,null);
		// Fires and starts the timer whether or not the effect started.
		Trigger ();

		_timer.StartTimer( actionData.lastTime,actionData.intervalTime);
		if(maintenanceEffect != null)
		{
			// When a height is set, the effect is cast to GameMaintenanceEffect to move it.
			if(actionData.effectHeight > 0)
			{
				(maintenanceEffect as GameMaintenanceEffect).SetPosition(GetPosition());
			}
			maintenanceEffect.EffectViewEvent += CastEffectEventHandle;
		}
	}
	
	public override void PlayAttackGameEffect ()
	{
		GameEffectManager.GetInstance().StartEffect(GameEffectType.Common ,skillData.attackEffect,true, _caster.characterView._mainCreatureView ,null,null,null);
		// The scope effect plays on the caster AI's current target.
		GameEffectManager.GetInstance().StartEffect(GameEffectType.Common ,skillData.scopeEffect,true, _caster.charAI.target ,null,null,null);
	}
	
	public override void PlayBulletEffect ()
	{
		
	}
	
	public override void Cancel()
	{
		base.Cancel();
		if(maintenanceEffect != null)
		{
			GameEffectManager.GetInstance().RemoveEffect(maintenanceEffect);
		}
		if(_timer != null)
		{
			_timer.OnSteinTimerEvent -= HandleOnSteinTimerEvent;
			_timer.StopTimer();
			this.skillManager.RemoveTimer(_timer);
		}
	}
	
	private void CastEffectEventHandle(EffectViewEventType eventType, GameEffectBase effect)
	{
		switch(eventType)
		{
		case EffectViewEventType.EndEvent:
			break;
		case EffectViewEventType.IntervalTrigger:
			
			Trigger();
			break;
		}
	}
	
	private void Trigger()
	{
		_target.SelectTarget();
		TriggerEffect();	
	}
	
	
	private Vector3 GetPosition()
	{
		// Starts from the current combat zone's center, which is returned unchanged when no target
		// is selected.
		SteinCombatZoneData data = SteinSceneViewObject.GetInstance().GetCombatZone(GameBattleManager.GetInstance().combatIndex);
		Vector3 position = data.center;
		
		_target.SelectTarget();
		// Sorted by local z, highest first, so the first and last entries are the extremes. For
		// example, z values 8 and 2 give a midpoint z of 5, and y becomes effectHeight.
		_target.targetList.Sort(MaintenanceSkillDistanceComparer.comparer);
		
		if(_target.targetList.Count > 0)
		{
			float z = (_target.targetList[0].GetTransform.localPosition.z + 
			           _target.targetList[_target.targetList.Count-1].GetTransform.localPosition.z)/2;
			position.z = z;
			position.y = actionData.effectHeight;
		}
		return position;
	}
}
public class MaintenanceSkillDistanceComparer : IComparer<ASteinCharacterBase>
{
	public MaintenanceSkillDistanceComparer()
	{
	}
	
	/// <summary>
	/// One shared instance; the comparer keeps no state.
	/// </summary>
	public static readonly IComparer<ASteinCharacterBase> comparer = new MaintenanceSkillDistanceComparer();
	
	/// <summary>
	/// A larger local z sorts first; equal z values return 0.
	/// </summary>
	public int Compare (ASteinCharacterBase up, ASteinCharacterBase down)
	{
		if(up.GetTransform.localPosition.z > down.GetTransform.localPosition.z)
		{
			return -1;
		}else if(up.GetTransform.localPosition.z < down.GetTransform.localPosition.z)
		{
			return 1;
		}
		
		return 0;
	}
}
