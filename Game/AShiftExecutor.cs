/*
 * Base of the per-type movers that ShiftManager drives. SetupData stores the source, target and
 * data and chooses which character actually moves, and Init cancels that character's normal
 * movement. StartShift records the start time and position, then FrameUpdate calls the subclass
 * UpdateShift each frame until it returns true. At that point EndShift clears the flags and raises
 * ShiftComplete. Animation events can also reach PreProcessShift and StartShift through
 * CasterActionHandle.
 */
using UnityEngine;

public abstract class AShiftExecutor 
{
    /// <summary>
    /// 作为某个技能位移的执行器
    /// 每一个执行器都需要有一个释放主体，开始位移的前置方法，开始位移方法
    /// 位移执行器拿到的是位移数据，通过位移类型和技能中表现对应的位移数据得出
    /// </summary>
    
    public ASteinCharacterBase _source;
    protected ASteinCharacterBase _Target;
    /// <summary>
    /// This is the character that moves: the target for UP, BACKWARD and PARABOLA, and the source
    /// for every other type.
    /// </summary>
    protected ASteinCharacterBase _caster;

    protected ShiftType shiftType;
    protected AShiftData _shiftData;

    //位移方向
    protected Vector3 _shiftDiection;
    //是否已经位移到目标位置
    private bool isShifting;
    //出生时间
    protected float borntime;
    /// <summary>
    /// Caster position captured in StartShift; subclasses measure distance and height from it or
    /// return to it.
    /// </summary>
    protected Vector3 initialPos;

    //是否暂停
    private bool pauseFlag;
    /// <summary>
    /// Holds the Time.time at which the pause began, which ResumeShift uses to push borntime
    /// forward.
    /// </summary>
    public float pauseTime;

    public event ShiftSkillDelegate OnShiftEvent;

    public virtual void SetupData(ASteinCharacterBase source, ASteinCharacterBase target, AShiftData data)
    {
        // Only logs, and only when the target's heroId is 1009; it does not affect the shift.
        if (target.characterModel.heroId == 1009)
        {
            Debug.Log("source is["+ source.characterModel.heroName + "]health[" + target.characterModel.Health + "]type[" + data.shiftType + "]");
        }
        _source = source;
        _Target = target;
        _shiftData = data;
        shiftType = data.shiftType;
        switch (shiftType)
        {
            //目前动作的法术是对手身上
            case ShiftType.UP:
            case ShiftType.BACKWARD:
            case ShiftType.PARABOLA:
                _caster = _Target;
                break;
            default:
                _caster = _source;
                break;
        }
    }

    /// <summary>
    /// 初始化方法
    /// </summary>
    public void Init()
    {
        // The test is on _source but the cancel is on _caster, so SetupData must run before this.
        if (_source != null)
        {
            _caster.CancelMove();
        }
    }

    public void CasterActionHandle(SteinAnimEventType eventType)
    {
        switch(eventType)
        {
            case SteinAnimEventType.TriggerEffect:
                PreProcessShift();
                break;
            case SteinAnimEventType.ShiftVector3Change:
                StartShift();
                break;
        }
    }

    public void FrameUpdate(float deltaTime)
    {
        if (pauseFlag)
        {
            return;
        }

        if (Update(deltaTime))
        {
            EndShift();
        }
    }

    /// <summary>
    /// 位移暂停方法，位移到一半需要暂停，如大招溅射一半需要叫回去，就是这两个之间的时间要减掉
    /// </summary>
    public void PauseShift()
    {
        pauseTime = Time.time;
        pauseFlag = true;
    }

    /// <summary>
    /// 继续位移，比如接着之前的暂停继续
    /// </summary>
    public void ResumeShift()
    {
        if (pauseFlag)
        {
            // Example: born at 10, paused at 11 and resumed at 13 gives borntime 12, so at 13 the
            // elapsed time is still 1. Executors that add up deltaTime need no adjustment, because
            // FrameUpdate skips them while paused.
            borntime += Time.time - pauseTime;
        }

        pauseFlag = false;
    }

    protected virtual void PreProcessShift()
    {
        DispatchShiftEvent(ShiftSkillEventType.PlayShift);
    }

    /// <summary>
    /// 开始位移
    /// </summary>
    public virtual void StartShift()
    {
        // borntime and initialPos are retaken on every call, so a second StartShift from an
        // animation event restarts any movement based on elapsed time.
        borntime = Time.time;
        //初始事件
        isShifting = true;
        _caster.inShifting = true;
        initialPos = _caster.GetTransform.position;
        if (_source != null)
        {
            DispatchShiftEvent(ShiftSkillEventType.PlayShift);
        }
    }

    public virtual void EndShift()
    {
        //结束事件
        isShifting = false;
        _caster.inShifting = false;
        // ShiftManager listens for this to queue the executor for removal. Overrides call this
        // first, so the event fires before their final position change.
        DispatchShiftEvent(ShiftSkillEventType.ShiftComplete);

    }

    private bool Update(float deltaTime)
    {
        if (isShifting)
        {
            return UpdateShift(deltaTime);
        }
        return false;
    }
    private void DispatchShiftEvent(ShiftSkillEventType type)
    {
        if (OnShiftEvent != null)
        {
            OnShiftEvent.Invoke(type, this);
        }
    }

    #region 辅助方法
    /// <summary>
    /// Shifts the z of the caster's current position by offset, adding it for an Enemy caster and
    /// subtracting it otherwise; an offset of 0 returns the current position.
    /// </summary>
    protected Vector3 GetDestPos(float offset)
    {
        Vector3 destPos = _caster.GetTransform.position;
        if (_caster.campType == CharacterCampType.Enemy)
        {
            destPos.z += offset;
        }
        else
        {
            destPos.z -= offset;
        }
        return destPos;
    }

    #endregion

    /// <summary>
    /// 存在不同的位移算法，对应到每一个不同的位移器去实现
    /// </summary>
    /// <returns></returns>
    protected abstract bool UpdateShift(float deltaTime);
}
