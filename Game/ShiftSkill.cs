/*
 * Plays cast and attack effects on the caster and passes animation events to a shift executor when
 * it holds one. The executor is chosen by shift type: FlakCannon maps to NormalShiftExecutor, and
 * Flash, Jump and Transfer to their own executors. Other types leave the executor as it was.
 */
using UnityEngine;
public class ShiftSkill : ASkillBase {
	public ShiftSkill ()
	{
	}

	/// <summary>
	/// Null until GetShiftSkillExecutor assigns it; HandleOnCasterAction ignores events while it is
	/// null.
	/// </summary>
	protected AShiftExecutor _executor;
	
	protected override void SetupFsm()
	{
		base.SetupFsm ();
	}
	
	private void HandleOnShiftEvent(ShiftSkillEventType eventType)
	{
		switch(eventType)
		{
		case ShiftSkillEventType.PrePlayShift:
			break;
		case ShiftSkillEventType.PlayShift:
			break;
		case ShiftSkillEventType.ShiftComplete:
			break;
		}
	}
	
	public override void PlayCastGameEffect ()
	{
		GameEffectManager.GetInstance().StartEffect(GameEffectType.Common ,skillData.castEffect,true ,_caster ,null,null,null);
	}
	
	public override void PlayAttackGameEffect ()
	{
		GameEffectManager.GetInstance().StartEffect(GameEffectType.Common ,skillData.attackEffect,true ,_caster ,null,null,null);

	}
 
	public override void PlayBulletEffect ()
	{
	}
	
	private void HandleOnCasterAction(SteinAnimEventType eventType)
	{
		if(_executor != null)
		{
			_executor.CasterActionHandle(eventType);
		}
	}
	
	private void GetShiftSkillExecutor(ShiftType type)
	{
		switch(type)
		{
			case ShiftType.FlakCannon:
			_executor = new NormalShiftExecutor();
			break;
		case ShiftType.Flash:
			_executor = new FlashShiftExecutor();
			break;
		case ShiftType.Jump:
			_executor = new JumpShiftExecutor();
			break;
		case ShiftType.Transfer:
			_executor = new TransferShiftExecutor();
			break;
		}
	}
}
