/*
 * Casts a list of combo skills one after another for the same caster. Setup resolves each combo id
 * to the caster's own skill, or builds a new one at this skill's internal level when the caster's
 * list lacks it. Begin casts the first skill. Each next-action or animation-complete callback
 * advances the index, and past the end the skill finishes and reports SequenceCastComplete. Energy
 * recovery runs at most once per instance.
 */
using UnityEngine;

public class SequenceSkill : ASkillBase 
{
	protected CharacterSkill[] comboSkill;
	protected int curSkillIndex;
	protected ASkillBase castingSkill;
	private bool recoveryFlag = false;
	public SequenceSkill()
	{
	}

	protected CharacterSkill curCharacterSkill
	{
		get
		{
			return comboSkill[curSkillIndex];
		}
	}

	protected SteinBattleSkillManager SkillManager
	{
		get{ return GameBattleManager.GetInstance().CurBattle.curCombat.SkillManager; }
	}

	public override void SetupSkill(CharacterSkill data, ASteinCharacterBase caster)
	{
		base.SetupSkill (data,caster);
		comboSkill = new CharacterSkill[data.SkillData.comboSkillList.Length];
		for(int i=0;i<comboSkill.Length;i++)
		{
			CharacterSkill targetData = caster.characterModel.skillList.GetSkill(data.SkillData.comboSkillList[i]);
			if(targetData == null)
			{
				// A skill the caster's list lacks is built fresh. One that is listed but rejected
				// by HaveSkill leaves a null slot, which CastSkill skips.
				SkillData skillDat = GameSkillDataForm.GetInstance().GetData(data.SkillData.comboSkillList[i]);	
				comboSkill[i] = new CharacterSkill(caster.characterModel, skillDat, data.InternalLevel);
			}else if(caster.characterModel.HaveSkill(data.SkillData.comboSkillList[i]))
			{
				comboSkill[i] = targetData;	
			}
		}

		curSkillIndex = 0;
	}
	
	public override void Begin()
	{
		_fsm.ChangeState(typeof(SkillPhaseBegin),null);	
		CastSkill();
	}
	
	protected void CastSkill()
	{
		if(curCharacterSkill!=null )
		{
			// Each child skill takes this skill's random value.
			curCharacterSkill.random = skillData.random;
			castingSkill = SkillManager.CreateSkill(curCharacterSkill,_caster);
			_caster.characterView._mainCreatureView.lagecyAnimator.Stop();
			SkillManager.CastSkill(castingSkill);
		}else
		{
			// A null slot is skipped by advancing at once, so a run of null entries recurses until
			// a valid skill or the end.
			CastNextSkill();
		}
	}
	
	protected void CastNextSkill()
	{
		curSkillIndex++;
		if(curSkillIndex >= comboSkill.Length)
		{
            _fsm.ChangeState(typeof(SkillPhaseFinish), null);
            _caster.HandleSkillEvent(SkillEvent.SequenceCastComplete);
        }
        else {
			CastSkill ();
		}

	}

	public override void OnTriggerNextAction ()
	{
		CastNextSkill();
	}

	public override void OnSkillAnimComplete ()
	{
		CastNextSkill();
	}

	public override void Cancel ()
	{
		// With the index at the end, any later callback goes straight to the finish branch.
		curSkillIndex = this.comboSkill.Length;
		if(castingSkill != null)
		{
			SkillManager.CancelSkill(castingSkill);
		}
		base.Cancel ();
		_caster.HandleSkillEvent(SkillEvent.SequenceCastComplete);


    }

	public override void PlayCastGameEffect()
	{
		
	}
	
	public override void PlayBulletEffect()
	{
		// The flag limits energy recovery to the first call.
		if(recoveryFlag)
		{
			return ;
		}
		
		this.recoveryFlag = true;
		RecoveryEnergy();
	}
	
	private void RecoveryEnergy()
	{
		if (!_caster.characterModel.HaveSkill(skillData.id))
        {
			return;
		}
		// Aura and resurrection skills, and heroes whose heroType is 5, get no log entry and no
		// energy.
		if(skillData.castType != SkillCastType.Aura && skillData.actionType != SkillActionType.Resurrection && _caster.characterModel.heroType != 5)
		{
			BattleLogBuilder.GetInstance().BuildLog(new object[]{ LogEntryType.CastSkill, _caster.characterModel,this.skillData});
			_caster.characterModel.RecoveryEnergy(EnergyRecoveryEvent.Attack, skillData.SkillData.energyRecovery);
		}
	}

	public override void PlayAttackGameEffect()
	{
		
	}
}
