/*
 * Runs one character's combat AI each frame: a state machine of idle, attack-to, attack-target and
 * dead states, plus a sight pass that keeps the owner's target list in step with nearby
 * characters. Setup must come first; it builds the target list, registers the states and allowed
 * transitions and enters idle. Each unpaused frame updates sight, then the list's distance cache,
 * then the current state, so states read a fresh list. The combat style picks the target filter,
 * and the target properties read and write the owner's own fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterAI : MonoBehaviour
{
    public enum CombatStyle
    {
        Passive,
        Normal,
        Agressive
    }

    public ASteinCharacterBase owner;
    public SStateMachine<CharacterAI> aiFSM;
    public List<ASteinCharacterBase> allSprites = new List<ASteinCharacterBase>();
    public CharacterTargetList targetList;

    #region states
    CharacterAIMoveTo aiMoveTo;
    CharacterAIIdle aiIdle;
    CharacterAIAttackTo aiAttackTo;
    CharacterAIAttackTarget aiAttackTarget;
    CharacterAIDead aiDead;
    #endregion

    protected CombatStyle _combatStyle = CombatStyle.Normal;

    public ASteinCharacterBase target
    {
        get { return owner.target; }
        set { owner.target = value; }
    }

    public ASteinCharacterBase prevTarget
    {
        get { return owner.preTarget; }
        set { owner.preTarget = value; }
    } 

    public void Setup(ASteinCharacterBase owner)
    {
        this.owner = owner;
        // InitSight has to precede entering idle, because the idle state sets AICombatStyle and
        // that setter writes to targetList.
        InitSight();

        aiFSM = new SStateMachine<CharacterAI>(owner.charAI);
        aiMoveTo = new CharacterAIMoveTo();
        aiIdle = new CharacterAIIdle();
        aiAttackTo = new CharacterAIAttackTo();
        aiAttackTarget = new CharacterAIAttackTarget();
        aiDead = new CharacterAIDead();

        aiFSM.RegistState(aiMoveTo);
        aiFSM.RegistState(aiIdle);
        aiFSM.RegistState(aiAttackTo);
        aiFSM.RegistState(aiAttackTarget);
        aiFSM.RegistState(aiDead);

        aiFSM.RegistTransition(aiIdle, aiAttackTo);
        aiFSM.RegistTransition(aiIdle, aiAttackTarget);
        aiFSM.RegistTransition(aiIdle, aiDead);

        aiFSM.RegistTransition(aiAttackTo, aiIdle);
        aiFSM.RegistTransition(aiAttackTo, aiDead);
        aiFSM.RegistTransition(aiAttackTo, aiAttackTarget);

        aiFSM.RegistTransition(aiAttackTarget, aiDead);
        aiFSM.RegistTransition(aiAttackTarget, aiIdle);  
        // This self transition lets the attack-to state be entered again from itself.
        aiFSM.RegistTransition(aiAttackTo, aiAttackTo);

        aiFSM.RegistTransition(aiDead, aiIdle);


        aiFSM.ChangeState(typeof(CharacterAIIdle), null);
    }

    public void Release()
    {
        owner.target = null;
        // Clear also drops the list's filter; InitSight or setting AICombatStyle installs a new
        // one.
        targetList.Clear();
        aiFSM.ResetState();
    }

    void Update()
    {
		// While paused, sight, distances and the AI state all stop updating.
		if (isPause)
		{
			return;
		}
        UpdateSight(Time.deltaTime);
        targetList.Update();
        aiFSM.FrameUpdate(Time.deltaTime);
    }

    public ACharacterAIState CurState
    {
        // Null when the current state is not an ACharacterAIState.
        get { return aiFSM.currentState as ACharacterAIState; }
    }

    public void AttackTo(Vector3 dest)
    {
        CurState.AttackTo(dest);
    }

    public void InitSight()
    {
        targetList = new CharacterTargetList();
        targetList.Setup(owner);
        targetList.SetTargetFilter(GetTargetFilter(AICombatStyle));
    }

    private ASteinTargetFilter GetTargetFilter(CombatStyle style)
    {
        ASteinTargetFilter filter = null;
        switch (style)
        {
            case CombatStyle.Agressive:
                filter = new AggressiveTargetFilter();
                 break;
            case CombatStyle.Normal:
                filter = new NormalTargetFilter();
                break;
            // Passive, like any other unlisted style, gets NoneTargetFilter, so GetEnemy returns
            // null.
            default:
                filter = new NoneTargetFilter();
                break;
        }
        filter.filterType = style;
        filter.Setup(owner, targetList);
        return filter;
    }

    public void UpdateSight(float deltaTime)
    {
        foreach (ASteinCharacterBase character in allSprites)
        {
            // Charmed owners look at their own camp, skipping themselves by spriteId; other owners
            // look only at other camps.
            if (owner.characterModel.isCharm)
            {
                if(character.campType == owner.campType && character.spriteId != owner.spriteId)
                {

                }
                else
                {
                    continue;
                }
            }
            else
            {
                if (character.campType == owner.campType)
                {
                    continue;
                }
            }

            // The range is strict: with sightRange 10, a character at distance 10 is removed.
            if (GameCombatUtils.DistanceZ(owner, character) < owner.characterModel.sightRange)
            {
                if(!character.characterModel.CanBeSelected)
                {
                    // An unselectable character is dropped unless it is the last living member of
                    // its side (Friendly checks the challenger team, Enemy the defender team);
                    // that last one falls through and stays targetable.
                    bool removeEnable = true;
                    if (character.campType == CharacterCampType.Friendly)
                    {
                        if (GameBattleManager.GetInstance().curCombat.challengerTeam.LivingCount == 1)
                        {
                            removeEnable = false;
                        }
                    }
                    else if (character.campType == CharacterCampType.Enemy)
                    {
                        if (GameBattleManager.GetInstance().curCombat.defenderTeam.LivingCount == 1)
                        {
                            removeEnable = false;
                        }
                    }
                    if(removeEnable)
                    {
                        targetList.Remove(character);
                        continue;
                    }
                }
                else
                {
                    // A selectable character in range is removed here and, unless dead, re-added
                    // below at weight 0, so its weight is reset every frame.
                    targetList.Remove(character);
                }
                if (targetList.Contains(character))
                    continue;
                if (character.characterModel.IsDead)
                    continue;
                targetList.Add(character, 0);
            }
            else
            {
                targetList.Remove(character);
            }
        }
    }

    public ASteinCharacterBase GetEnemy()
    {
        return targetList.GetBestTarget();
    }

    public CombatStyle AICombatStyle
    {
        get { return _combatStyle; }
        set
        {
            _combatStyle = value;
            // Every set builds a new filter, even when the style is unchanged.
            targetList.SetTargetFilter(GetTargetFilter(AICombatStyle));
        }
    }

	private bool isPause;
	public void Pause()
	{
		isPause = true;
	}
	public void Resume()
	{
		isPause = false;
	}
}
