/*
 * Channels a maintenance effect while hiding the caster's model. The skill effect fires at once,
 * then on timer intervals and on interval signals from the effect. On timeout the model is shown
 * again, the base skill is cancelled and the effect is removed. Cancel also shows the model again,
 * and it unhooks and stops the timer.
 */
using UnityEngine;
public class MaintenanceAndHideSkill : ASkillBase
{

	private SteinTimer _timer;

	private GameEffectBase maintenanceEffect;

	/// <summary>
	/// Only lastTime and intervalTime are read from this action data.
	/// </summary>
	private MaintenanceAndShiftSkillActionData actionData { get { return skillData.actionData as MaintenanceAndShiftSkillActionData; } }

	public MaintenanceAndHideSkill ()
	{
	}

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
				_caster.characterView.ShowModel(true);
				// Calls the base Cancel rather than this class's override, so the timer is not
				// removed a second time.
				base.Cancel();
				GameEffectManager.GetInstance().RemoveEffect(maintenanceEffect);
			}
		}
	}
	public override void PlayCastGameEffect ()
	{
		maintenanceEffect = GameEffectManager.GetInstance().StartEffect(GameEffectType.Maintenance, skillData.castEffect,true,_caster.characterView._mainCreatureView,null,null,null);
		// With no effect, the caster stays visible, nothing fires and the timer never starts.
		if(maintenanceEffect == null)
		{
			return;
		}
		Trigger();

		_timer.StartTimer( actionData.lastTime,actionData.intervalTime);

		maintenanceEffect.EffectViewEvent += CastEffectEventHandle;


		_caster.characterView.ShowModel(false);
	}
	
	public override void PlayAttackGameEffect ()
	{
		GameEffectManager.GetInstance().StartEffect(GameEffectType.Common ,skillData.attackEffect,true , _caster.characterView._mainCreatureView ,null,null,null);
	}
	
	public override void PlayBulletEffect ()
	{
		
	}
	
	public override void Cancel()
	{
		base.Cancel();
		skillManager.RemoveTimer(_timer);
		_caster.characterView.ShowModel(true);
		if(_timer != null)
		{		
			_timer.OnSteinTimerEvent -= HandleOnSteinTimerEvent;
			_timer.StopTimer();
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
