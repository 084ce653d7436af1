/*
 * Runs a channelled skill that moves the caster out and back toward one target while hitting it
 * repeatedly. PlayCastGameEffect starts a channel effect on the caster, begins a round-trip shift
 * and starts the timer for lastTime at intervalTime. The skill is then applied once at cast, again
 * on each timer interval tick, and again on each IntervalTrigger from the effect. Either timer
 * completion or shift completion removes the channel effect, and Cancel stops the timer and ends
 * the shift. SetupFsm has to run before casting, since it creates the timer.
 */
using UnityEngine;
public class MaintenanceAndShiftSkill : ASkillBase {
	private SteinTimer _timer;

	private GameEffectBase maintenanceEffect;
	
	private AShiftExecutor _shiftExcutor;

	public MaintenanceAndShiftSkill ()
	{
	}
	
	protected override void SetupFsm()
	{
		base.SetupFsm ();
		// The null check keeps one timer per skill instance, so running SetupFsm again does not
		// register a second handler or timer.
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

	private MaintenanceAndShiftSkillActionData actionData { get { return skillData.actionData as MaintenanceAndShiftSkillActionData; } }
	public override void PlayCastGameEffect ()
	{
		maintenanceEffect = GameEffectManager.GetInstance().StartEffect(GameEffectType.Maintenance, skillData.castEffect,true,_caster.characterView._mainCreatureView,null,null,null);
		// The shift target is the first unit from the last SelectTarget, or the caster's current
		// target when that list is empty; no targets are reselected here.
		ASteinCharacterBase turget = null;
		
		if(this._target.targetList.Count > 0 )
		{
			turget = this._target.targetList[0];
		}else
		{
			turget = _caster.target;
		}
		
		BlowFlySkillEffectData effectData = new BlowFlySkillEffectData();
		effectData.shiftType = ShiftType.RoundTrip;
		// A round trip covers the offset twice within lastTime; for example an offset of 3 over 2
		// seconds gives 2*3/2 = 3 per second.
		effectData.speed = 2*actionData.offset/ actionData.lastTime;
		effectData.offset = actionData.offset;
		
		AShiftData data = AShiftData.GetData( effectData,this._caster,turget);
		
		_shiftExcutor = ShiftManager.GetInstance().BeginShift( _caster,turget,data);
		// The executor is kept so that Cancel can end the movement early.
		_shiftExcutor.OnShiftEvent += HandleOnShiftEvent;
		
		
		_timer.StartTimer( actionData.lastTime,actionData.intervalTime);
		
		if(maintenanceEffect != null)
		{
			maintenanceEffect.EffectViewEvent += CastEffectEventHandle;
		}
		// Applying once here makes the first hit land on cast rather than after the first
		// interval.
		Trigger();
	}

	/// <summary>
	/// The channel effect ends when the movement completes, even if the damage timer is still
	/// running.
	/// </summary>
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
		// The handler is unhooked and the timer stopped before it is removed, so no Alarm fires
		// while the cancel is under way.
		if(_timer != null)
		{		
			_timer.OnSteinTimerEvent -= HandleOnSteinTimerEvent;
			_timer.StopTimer();
		}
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
	
	private void Trigger()
	{
		_target.SelectTarget();
		TriggerEffect();	
	}
}
