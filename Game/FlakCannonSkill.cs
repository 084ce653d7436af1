/*
 * Runs a channelled cannon skill. On cast it starts a looping maintenance effect on the caster and
 * shifts the caster toward the first selected target, or toward the caster's own target when none
 * is selected. It fires the skill effect at once, then again on each timer interval and on each
 * interval signal from the effect. The effect is removed when the shift completes or the timer
 * runs out. Cancel removes the timer and ends the shift.
 */
using UnityEngine;

public class FlakCannonSkill : ASkillBase {
	/// <summary>
	/// Created once in SetupFsm and registered with the skill manager; PlayCastGameEffect calls
	/// StartTimer on it, so setup must run first.
	/// </summary>
	private SteinTimer _timer;

	private GameEffectBase maintenanceEffect;

	private AShiftExecutor _shiftExcutor;

	public FlakCannonSkill()
	{
	}
	
	protected override void SetupFsm()
	{
		base.SetupFsm ();
		// The null check keeps a repeated setup from subscribing the handler twice or registering
		// a second timer.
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
			if(maintenanceEffect != null)
			{
				GameEffectManager.GetInstance().RemoveEffect(maintenanceEffect);
			}
			skillManager.RemoveTimer(_timer);
		}
	}

	private FlakCannonSkillActionData actionData { get { return skillData.actionData as FlakCannonSkillActionData; } }
	public override void PlayCastGameEffect ()
	{
		maintenanceEffect = GameEffectManager.GetInstance().StartEffect(GameEffectType.Maintenance, skillData.castEffect,true,_caster.characterView._mainCreatureView,null,null,null);
		ASteinCharacterBase turget = null;
		if(this._target.targetList.Count > 0 )
		{
			turget = this._target.targetList[0];
		}else
		{
			turget = _caster.target;
		}

		BlowFlySkillEffectData effectData = new BlowFlySkillEffectData();
		effectData.shiftType = ShiftType.FlakCannon;
		// Speed is offset over forward time: offset 6 and forwardTime 0.5 give 12 units per
		// second. The total time comes from the back time instead.
		effectData.speed = actionData.offset/ actionData.forwardTime;
		effectData.offset = actionData.offset;
		effectData.totalTime = actionData.backTime;

		AShiftData data = AShiftData.GetData( effectData,this._caster,turget);
		_shiftExcutor = ShiftManager.GetInstance().BeginShift( _caster,turget,data);
		_shiftExcutor.OnShiftEvent += HandleOnShiftEvent;
		
		// Runs for the forward time with ticks every intervalTime; its TimeUp event removes the
		// maintenance effect and unregisters the timer.
		_timer.StartTimer( actionData.forwardTime,actionData.intervalTime);

		if(maintenanceEffect != null)
		{
			maintenanceEffect.EffectViewEvent += CastEffectEventHandle;
		}
		Trigger();
	}

	void HandleOnShiftEvent (ShiftSkillEventType eventType, AShiftExecutor executor)
	{
		if(eventType == ShiftSkillEventType.ShiftComplete)
		{
			if(maintenanceEffect != null)
			{
				GameEffectManager.GetInstance().RemoveEffect(maintenanceEffect);
			}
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
		if(_shiftExcutor != null)
		{
			_shiftExcutor.EndShift();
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
	
	/// <summary>
	/// Each firing selects targets again, so each hit lands on whoever qualifies at that moment.
	/// </summary>
	private void Trigger()
	{
		_target.SelectTarget();
		TriggerEffect();	
	}
}
