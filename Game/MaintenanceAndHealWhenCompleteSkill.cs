/*
 * Channels a maintenance effect on the caster that fires the skill effect at once, then on each
 * timer interval or interval signal from the effect. When the timer runs out while the effect
 * exists, the caster gains an absorb worth a percentage of totalDamage and the effect is removed.
 * Cancel removes the timer. It keeps the effect when a friendly caster's defender team, or an
 * enemy caster's challenger team, has no living members.
 */
using UnityEngine;
public class MaintenanceAndHealWhenCompleteSkill : ASkillBase
{
	private SteinTimer _timer;
	
	private GameEffectBase maintenanceEffect;

	public MaintenanceAndHealWhenCompleteSkill ()
	{
	}

	protected override void SetupFsm()
	{			
		base.SetupFsm ();
		// endTime is set to the current real time since startup plus lastTime, every time setup
		// runs.
		skillData.endTime = Time.realtimeSinceStartup + actionData.lastTime;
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
				// percent is in units of 1/10000: percent 2500 with totalDamage 800 gives 0.25 ×
				// 800 = 200, truncated to an int.
				int hp = (int)((actionData.percent/10000.0f) * totalDamage);
				_caster.characterModel.ApplyAbsorb(hp);

				GameEffectManager.GetInstance().RemoveEffect(maintenanceEffect);
			}	
		}
	}
	private HealWhenCompleteSkillActionData actionData { get { return skillData.actionData as HealWhenCompleteSkillActionData; } }
	public override void PlayCastGameEffect ()
	{
		maintenanceEffect = GameEffectManager.GetInstance().StartEffect(GameEffectType.Maintenance, skillData.castEffect,true,_caster.characterView._mainCreatureView,null,null,null);
		// If the effect could not be started, there is no first firing and the timer is never
		// started.
		if(maintenanceEffect != null)
		{
			Trigger();
			_timer.StartTimer( actionData.lastTime,actionData.intervalTime);
			maintenanceEffect.EffectViewEvent += CastEffectEventHandle;
		}
	}
	
	public override void PlayAttackGameEffect ()
	{
		GameEffectManager.GetInstance().StartEffect(GameEffectType.Common ,skillData.attackEffect,true, _caster.characterView._mainCreatureView ,null,null,null);
	}
	
	public override void PlayBulletEffect ()
	{
		
	}

	public override void Cancel()
	{
		base.Cancel();
		skillManager.RemoveTimer(_timer);
		if(maintenanceEffect != null)
		{
			// flag decides whether the effect is removed; it is cleared only when the caster's
			// listed opposing team has nobody alive.
			bool flag = true;
			if(_caster.campType == CharacterCampType.Friendly && GameBattleManager.GetInstance().curCombat.defenderTeam.LivingCount == 0)
			{
				flag = false;
			}else if(_caster.campType == CharacterCampType.Enemy && GameBattleManager.GetInstance().curCombat.challengerTeam.LivingCount == 0)
			{
				flag = false;
			}
			if(flag)
			{
				GameEffectManager.GetInstance().RemoveEffect(maintenanceEffect);
			}
			// Pausing the timer and unhooking its handler happen only when a maintenance effect
			// exists.
			if(_timer != null)
			{
				_timer.TogglePause();
				_timer.OnSteinTimerEvent -= HandleOnSteinTimerEvent;
			}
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
}
