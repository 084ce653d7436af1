/*
 * Single shared owner of all running shift executors. BeginShift creates an executor for the
 * data's shift type, hooks its events, sets it up and starts it, and registers the manager for
 * updates when the first executor arrives. Each frame every active executor updates. Executors
 * that raised ShiftComplete are queued in a second list and removed after the loop, and the
 * manager unregisters once none remain. Pause, resume and end act on all active executors or on
 * those matching a source sprite id.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShiftManager : IUpdateListener, IHFUpdateListener
{
    /// <summary>
    /// Created lazily by the first call to GetInstance.
    /// </summary>
    protected static ShiftManager _instance;
    //是否存在位移
    bool shiftFlag = false;

    //所有活跃的位移执行器
    private List<AShiftExecutor> shiftList = new List<AShiftExecutor>();
    //需要移动到休眠的位移执行器
    private List<AShiftExecutor> toMoveList = new List<AShiftExecutor>();

    private ShiftManager() { }

    public static ShiftManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ShiftManager();
        }
        return _instance;
    }

    public void FrameUpdate(float deltaTime)
    {
        //执行
        foreach (AShiftExecutor executor in shiftList)
        {
            executor.FrameUpdate(deltaTime);
        }

        //把已经结束的位移从活跃列表移除
        foreach (AShiftExecutor executor in toMoveList)
        {
            // Removal waits until here because executors finish inside the loop above, and
            // changing shiftList during its foreach would throw.
            shiftList.Remove(executor);
        }
        toMoveList.Clear();

        // Unregisters when the list is empty; BeginShift registers again when a new executor
        // arrives.
        if (shiftList.Count == 0)
        {
            Terminate();
        }
    }



    #region 位移全局逻辑
    public void Start()
    {
        SDevidedUpdater.AddUpdateListener(this);
    }

    public void Terminate()
    {
        SDevidedUpdater.RemoveUpdateListener(this);
    }

    public void Pause()
    {
        foreach (AShiftExecutor shift in shiftList)
        {
            shift.PauseShift();
        }
    }

    /// <summary>
    /// Pauses every executor whose source has this sprite id, not just the first match.
    /// </summary>
    public void PauseBySpriteId(int spriteId)
    {
        foreach (AShiftExecutor shift in shiftList)
        {
            if (shift._source.spriteId == spriteId)
            {
                shift.PauseShift();
            }
        }
    }

    public void ResumeBySpriteId(int spriteId)
    {
        foreach (AShiftExecutor shift in shiftList)
        {
            if (shift._source.spriteId == spriteId)
            {
                shift.ResumeShift();
            }
        }
    }

    public void Resume()
    {
        foreach (AShiftExecutor shift in shiftList)
        {
            shift.ResumeShift();
        }
    }

    public AShiftExecutor BeginShift(ASteinCharacterBase source, ASteinCharacterBase target, AShiftData shiftData)
    {
        // The order matters: the handler is attached before StartShift, which raises PlayShift.
        // SetupData also runs before Init, because Init cancels movement on the caster that
        // SetupData chose.
        shiftFlag = true;
        var type = shiftData.shiftType;
        AShiftExecutor shift = GetShiftSkillExecutor(type);
        shift.OnShiftEvent += new ShiftSkillDelegate(HandleOnShiftEvent);
        shift.SetupData(source, target, shiftData);
        shift.Init();


        int count = shiftList.Count;
        shiftList.Add(shift);
        // Registers only on the change from empty to one executor, so the listener is added once
        // per run.
        if (shiftList.Count > 0 && count == 0)
        {
            Start();
        }

		// The shift starts at once, and animation events may restart it later through
		// CasterActionHandle.
		shift.StartShift();

        return shift;
    }

    public void EndShift(AShiftExecutor executor)
    {
        // Only executors in the active list are queued, and the actual removal happens in the next
        // FrameUpdate.
        if (shiftList.Contains(executor))
        {
            toMoveList.Add(executor);
        }
    }

    /// <summary>
    /// Ends only the first executor found for this sprite id; its ShiftComplete then queues it for
    /// removal.
    /// </summary>
    public void EndShiftBySpriteId(int spriteId)
    {
        AShiftExecutor match = null;
        foreach (AShiftExecutor shift in shiftList)
        {
            if (shift._source.spriteId == spriteId)
            {
                match = shift;
                break;
            }
        }
        if (match != null)
        {
            match.EndShift();
        }
    }

    /// <summary>
    /// 停止位移管理器
    /// </summary>
    public void StopShift()
    {
        //标记在位移
        shiftFlag = false;
        // Each EndShift raises ShiftComplete, which adds to toMoveList rather than shiftList, so
        // this loop is safe to continue. The active list empties on the next FrameUpdate.
        foreach (AShiftExecutor shiftExecutor in shiftList)
        {
            shiftExecutor.EndShift();
        }
    }

    /// <summary>
    /// 位移执行器事件回调
    /// </summary>
    /// <param name="eventType">Event type.</param>
    /// <param name="executor">Executor.</param>
    private void HandleOnShiftEvent(ShiftSkillEventType eventType, AShiftExecutor executor)
    {
        switch (eventType)
        {
            case ShiftSkillEventType.PrePlayShift:
                break;
            case ShiftSkillEventType.PlayShift:
                break;
            case ShiftSkillEventType.ShiftComplete:
                EndShift(executor);
                break;
        }
    }

    /// <summary>
    /// 根据位移的类型产生位移控制器，通过位移控制器控制
    /// </summary>
    /// <returns>The shift skill executor.</returns>
    /// <param name="type">Type.</param>
    private AShiftExecutor GetShiftSkillExecutor(ShiftType type)
    {
        // Maps a shift type to a new executor, and returns null for a type with no case here.
        // FOREWARD and BACKWARD share the horizontal mover.
        AShiftExecutor retExecutor = null;
        switch (type)
        {
            case ShiftType.FlakCannon:
                retExecutor = new FlakCannonShiftExecutor();
                break;
                case ShiftType.FOREWARD:
                case ShiftType.BACKWARD:
                retExecutor = new HorizontalShiftExecutor();
                break;
                case ShiftType.Flash:
                retExecutor = new FlashShiftExecutor();
                break;
                case ShiftType.Jump:
                retExecutor = new JumpShiftExecutor();
                break;
                case ShiftType.Transfer:
                retExecutor = new TransferShiftExecutor();
                break;
                case ShiftType.UP:
                retExecutor = new VerticalShiftExecutor();
                break;
                case ShiftType.PARABOLA:
                retExecutor = new ParabolaShiftExecutor();
                break;
                case ShiftType.ScreamOfPain:
                retExecutor = new ScreamOfPainShiftExecutor();
                break;
                case ShiftType.RoundTrip:
                retExecutor = new RoundTripShiftExecutor();
                break;
                case ShiftType.Replace:
                retExecutor = new ReplaceShiftExecutor();
                break;
        }
        return retExecutor;
    }
    #endregion
}
