/*
 * Fires a bullet effect from the caster toward its AI target. When the bullet ends, the skill is
 * applied to the unit that the bullet's view reports as its target, but only if that unit belongs
 * to another camp.
 */
using UnityEngine;

public class WaveSkill : ASkillBase {
	public WaveSkill ()
	{
	}

	public override void Update (float deltaTime)
	{
		base.Update (deltaTime);
	}
	
	public BulletSkillActionData actionData
    {
        get 
		{ 
			BulletSkillActionData data = skillData.actionData as BulletSkillActionData;
			return data; 
		} 
    }

	public override void PlayCastGameEffect ()
	{
		GameEffectBase data = GameEffectManager.GetInstance().StartEffect(GameEffectType.Common ,skillData.castEffect,true ,_caster.characterView._mainCreatureView ,null,null,null);
 
	}

	public override void PlayBulletEffect ()
	{
		// The bullet view receives speed, start offset and live distance as strings, in that
		// order.
		string[] parm = new string []{actionData.bulletSpeed.ToString(),actionData.startOffset.ToString(),actionData.liveDistance.ToString()};
		GameEffectBase effectView = GameEffectManager.GetInstance().StartEffect(GameEffectType.Common ,skillData.BulletEffect,true, _caster.characterView._mainCreatureView ,_caster.charAI.target,parm,null);

		// When StartEffect returns null, no handler is attached, so the bullet deals no damage.
		if(effectView != null)
		{
			effectView.EffectViewEvent += HandleEffectViewEvent;
		}
	}
	
	void HandleEffectViewEvent (EffectViewEventType eventType, GameEffectBase effect)
	{
		
		// Events from effects other than this skill's bullet are ignored.
		if(effect.ViewId != this.skillData.BulletEffect)
		{
			return ;
		}

		switch(eventType)
		{
		case EffectViewEventType.EndEvent:
			// The unit hit is taken from the effect's Target, not from the AI target at the moment
			// of firing.
			ASteinCharacterBase target = effect.Target as ASteinCharacterBase;
			// The bullet damages only units outside the caster's camp; a null Target would throw
			// here.
			if(_caster.campType != target.campType)
			{
				TriggerEffect(target);
			}
			break;
		}
	}
	
	public override void PlayAttackGameEffect ()
	{	
		GameEffectBase attacEffect = GameEffectManager.GetInstance().StartEffect(GameEffectType.Common ,skillData.attackEffect,true, _caster.characterView._mainCreatureView ,null,null,null);
	}
}
