/*
 * A buff instance built from SkillBuffData. The constructor turns each effect entry into an effect
 * object, a timer drives interval and time-up events, and the owner's death arrives as an event.
 * Each event goes through EffectsOnBuffEvent. Removal and time-up also revoke every effect, stop
 * the view effect and detach from the owner. Time-up is passed on to the manager through
 * BuffEvent.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillBuffData : IClientData
{
    public int key
    {
        get;
        set;
    }

    public int id;

    public BuffType buffType;
    public float duration;
    public float interval;
    public float delay;

    public BuffOverlayType overlayType;

    public BuffViewData viewData;

    /// <summary>
    /// Returns -1 with a warning when no view data is set. OnBuffAdd and the removal paths check
    /// view data first, so they never reach that branch.
    /// </summary>
    public int BuffViewEffectId
    {
        get
        {
            if (viewData != null)
            {
                return viewData.viewEffectId;
            }
            else
            {
                Debug.LogWarning("Buff[" + id + "] has NO ViewData!");
                return -1;
            }
        }
    }

    public List<ABuffEffectData> effectList = new List<ABuffEffectData>();

    public void SetBuffEffectLog()
    {
        foreach (ABuffEffectData effect in effectList)
        {
            BattleLogBuilder.GetInstance().BuildLog(LogEntryType.BuffEffect, effect);
        }
    }

    /// <summary>
    /// Only the first effect counts, and an empty list or a null first entry gives 0.
    /// </summary>
    public float SkillEffectValue
    {
        get
        {
            if (effectList.Count < 1 || effectList[0] == null)
            {
                return 0;
            }
            return effectList[0].SkillEffectValue;
        }
    }
}

public class SkillBuff
{
    /// <summary>
    /// Set by Setup, and effects are invoked with this hero as their target.
    /// </summary>
    public GameHero _owner;

    protected SkillBuffData _data;

    protected CharacterSkill _sourceSkill;
    protected ASkillEffectBase _skillEffect;

    protected List<ABuffEffectBase> buffEffectList = new List<ABuffEffectBase>();

    public event BuffEventDele BuffEvent;

    /// <summary>
    /// Runs for the buff's duration with ticks every interval, and its events arrive in
    /// HandleOnSteinTimerEvent.
    /// </summary>
    protected SteinTimer timer = new SteinTimer();

    /// <summary>
    /// Effects keep the order of the data list. A type the factory does not handle leaves a null
    /// entry.
    /// </summary>
    public SkillBuff(SkillBuffData data, CharacterSkill sourceSkill, ASkillEffectBase effect)
    {
        _data = data;
        _sourceSkill = sourceSkill;
        _skillEffect = effect;

        buffEffectList = new List<ABuffEffectBase>();
        foreach (ABuffEffectData buffEffectData in _data.effectList)
        {
            buffEffectList.Add(ABuffEffectBase.GetEffect(buffEffectData, this));
        }
    }

    public int Id
    {
        get
        {
            return _data.id;
        }
    }

    protected int InternalLevel
    {
        get
        {
            return _sourceSkill.InternalLevel;
        }
    }

    public CharacterSkill SourceSkill
    {
        get
        {
            return _sourceSkill;
        }
    }

    public ASkillEffectBase skillEffect
    {
        get
        {
            return _skillEffect;
        }
    }

    public void Setup(GameHero owner)
    {
        _owner = owner;
        _owner.OnSteinCharacterModelEvent += HandleOnSteinCharacterModelEvent;
    }

    void HandleOnSteinCharacterModelEvent(SteinCharacterModelEventType eventType, GameHero model, object param)
    {
        switch (eventType)
        {
            case SteinCharacterModelEventType.Death:
                OnOwnerPreDeath();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The handler is attached before StartTimer so that events raised from the timer reach this
    /// buff.
    /// </summary>
    public void Start()
    {
        timer.OnSteinTimerEvent += HandleOnSteinTimerEvent;
        timer.StartTimer(_data.duration, _data.interval);
    }

    /// <summary>
    /// Detaches from the owner's events and drops the data and the effect list.
    /// </summary>
    public void Release()
    {
        if (_owner != null)
        {
            _owner.OnSteinCharacterModelEvent -= HandleOnSteinCharacterModelEvent;
        }
        _data = null;
        buffEffectList.Clear();
    }

    /// <summary>
    /// Both guards keep TogglePause from flipping the state the wrong way when Pause or Resume is
    /// called twice.
    /// </summary>
    public void Pause()
    {
        if (!timer.IsPaused)
        {
            timer.TogglePause();
        }
    }

    /// <summary>
    /// Toggles the timer only while paused, so the toggle is the resume step.
    /// </summary>
    public void Resume()
    {
        if (timer.IsPaused)
        {
            timer.TogglePause();
        }
    }

    void HandleOnSteinTimerEvent(SteinTimerEvent eventType, float[] paramArray)
    {
        switch (eventType)
        {
            case SteinTimerEvent.TimeStart:
                break;
            case SteinTimerEvent.TimeInterval:
                OnBuffInterval();
                break;
            // Time-up revokes the effects first, then tells the manager, which queues the buff for
            // removal.
            case SteinTimerEvent.TimeUp:
                OnBuffTimeUp();
                InvokeEvent(SteinBuffEventType.TimeUp);
                break;
            default:
                break;
        }
    }

    public void FrameUpdate(float deltaTime)
    {
    }

    /// <summary>
    /// Three passes run in order: all invokes, then all revokes, then OnBuffEvent for each effect.
    /// An effect whose invoke and revoke events match therefore runs both within one event, which
    /// is how interval ticks repeat.
    /// </summary>
    protected void EffectsOnBuffEvent(SteinBuffEventType buffEvent)
    {

        foreach (ABuffEffectBase effect in buffEffectList)
        {
            if (effect.InvokeEvent == buffEvent)
            {
                // The target is always the buff's owner.
                effect.Invocate(_owner);
            }

        }

        foreach (ABuffEffectBase effect in buffEffectList)
        {
            if (effect.RevokeEvent == buffEvent)
            {
                effect.RevocateEffect();
            }
        }

        foreach (ABuffEffectBase effect in buffEffectList)
        {
            effect.OnBuffEvent(buffEvent);
        }
    }

    /// <summary>
    /// Runs the add event, which invokes effects such as state changes and shields, then plays the
    /// view effect.
    /// </summary>
    public void OnBuffAdd()
    {
        EffectsOnBuffEvent(SteinBuffEventType.BuffAdd);

        if (_data.viewData != null)
        {
            _owner.PlayViewEffect(_data.BuffViewEffectId);
        }
    }

    protected void OnBuffInterval()
    {
        EffectsOnBuffEvent(SteinBuffEventType.IntervalUpdate);
    }

    /// <summary>
    /// Every effect is revoked after the event, and effects that already ended are skipped by their
    /// state guard. The timer and the owner's death event stay unsubscribed afterwards.
    /// </summary>
    public void OnBuffRemove()
    {
        EffectsOnBuffEvent(SteinBuffEventType.BuffRemove);

        foreach (ABuffEffectBase effect in buffEffectList)
        {
            effect.RevocateEffect();
        }

        if (_data.viewData != null)
        {
            _owner.StopViewEffect(_data.BuffViewEffectId);
        }


        if (timer != null)
        {
            timer.OnSteinTimerEvent -= HandleOnSteinTimerEvent;
        }
        _owner.OnSteinCharacterModelEvent -= HandleOnSteinCharacterModelEvent;
    }

    /// <summary>
    /// Works like OnBuffRemove but keeps the timer handler attached.
    /// </summary>
    protected void OnBuffTimeUp()
    {
        EffectsOnBuffEvent(SteinBuffEventType.TimeUp);

        foreach (ABuffEffectBase effect in buffEffectList)
        {
            effect.RevocateEffect();
        }

        if (_data.viewData != null)
        {
            _owner.StopViewEffect(_data.BuffViewEffectId);
        }
        _owner.OnSteinCharacterModelEvent -= HandleOnSteinCharacterModelEvent;
    }

    /// <summary>
    /// Each of these forwards one owner event to the effects.
    /// </summary>
    protected void OnOwnerIsHit()
    {
        EffectsOnBuffEvent(SteinBuffEventType.OwnerIsHit);
    }

    protected void OnOwnerIsAttack()
    {
        EffectsOnBuffEvent(SteinBuffEventType.OwnerIsAttack);
    }

    protected void OnOwnerPreDeath()
    {
        EffectsOnBuffEvent(SteinBuffEventType.OwnerDeath);
    }

    protected void OnOwnerRessurection()
    {
        EffectsOnBuffEvent(SteinBuffEventType.OwnerResurrection);
    }

    /// <summary>
    /// Nothing happens when no handler is attached.
    /// </summary>
    protected void InvokeEvent(SteinBuffEventType eventType)
    {
        if (BuffEvent != null)
        {
            BuffEvent(eventType, this);
        }
    }
}
