/// <summary>
/// PointManager 点数管理者的基类 控制点数变化及事件分发。同时维护一个计时器，用于控制点数的恢复。
/// </summary>
public class PointManager
{
    /// <summary>
    /// Chooses how SetPoint, AddPoint and SetMax bound the count: FullRestricted clamps to 0
    /// through the maximum, AllowSetOverflow leaves the value as set, so it may exceed the maximum.
    /// </summary>
    public enum PointType
    { 
        FullRestricted,
        AllowSetOverflow,
    }

	/// <summary>
	/// Codes passed to OnPointChange: Evt_Start when the regeneration timer is started, Evt_Full
	/// when the count reaches the maximum, Evt_UpdatePoint after a change that leaves it below the
	/// maximum.
	/// </summary>
	public const sbyte Evt_Start = 0;
	public const sbyte Evt_Full = 1;
	public const sbyte Evt_UpdatePoint = 2;

    public event PointUpdateDele OnPointChange;
    public event TimerEvent OnRecoverTimeEvent;

    /// <summary>
    /// Defaults to FullRestricted, the first enum member; set it before Init, since Init and every
    /// setter branch on it.
    /// </summary>
    public PointManager.PointType pointType;
    /// <summary>
    /// The initial value is overwritten by the constructor argument.
    /// </summary>
    protected int _defaultPointRegenerateInverval = 300000;

    protected int _maxPoint;
    /// <summary>
    /// Delay between regenerated points, in the same unit as Init's recoveryTime; it is divided by
    /// 1000 before being handed to the timer.
    /// </summary>
    protected int _pointRecoveryInterval;
    /// <summary>
    /// 计时器
    /// <para>用于计算恢复时间</para>
    /// </summary>
    protected SteinTimer _regenerateTimer;

    protected void InvokePointChangeEvent(sbyte evt, int point)
    {
        if (OnPointChange != null)
        {
            OnPointChange(evt, point);
        }
    }

    protected void InvokeTimerEvent(SteinTimerEvent eventType, params float[] paramArray)
    {
        if (OnRecoverTimeEvent != null)
        {
            OnRecoverTimeEvent(eventType, paramArray);
        }
    }
    /// <summary>
    /// Subscribes to the timer's events once here; the count starts at 0 until Init or SetPoint
    /// changes it.
    /// </summary>
    public PointManager(int inverval, int max)
    {
        _defaultPointRegenerateInverval = inverval;
        _maxPoint = max;
        _pointRecoveryInterval = _defaultPointRegenerateInverval;
        _regenerateTimer = new SteinTimer();
        _regenerateTimer.OnSteinTimerEvent += HandleOnSteinTimerEvent;
    }
    protected int __pointNum;
    /// <summary>
    /// 实际点数，为避免非法操作，设为受保护属性，只允许继承者访问。
    /// </summary>
    protected int _pointNum
    {        
        get { return __pointNum; }
        // A maximum of 0 or less is replaced by the first value written, e.g. constructed with max
        // 0, SetPoint(8) makes the maximum 8 and IsFull true.
        set 
        { 
            __pointNum = value; 
            if (_maxPoint <= 0)
            {
                _maxPoint = __pointNum;
            }
        }
    }
    /// <summary>
    /// 是否拥有最大点数
    /// </summary>
    public bool IsFull
    {
        // In AllowSetOverflow a count above the maximum still counts as full.
        get { return Count >= _maxPoint; }
    }
    /// <summary>
    /// 当前点数
    /// </summary>
    public int Count
    {
        get { return _pointNum; }
    }
    
    private bool _isInit = false;
    /// <summary>
    /// Holds the count from before the last SetPoint; AddPoint does not update it.
    /// </summary>
    private int _oldEnergy;

    public int oldEnergy
    {
        get
        {
            return _oldEnergy;
        }
        set { _oldEnergy = value; }
    }

    /// <summary>
    /// recoveryTime is the time elapsed since the last regeneration, in the interval's unit.
    /// FullRestricted credits whole intervals and schedules the remainder; AllowSetOverflow credits
    /// nothing but still schedules the remainder. FrameUpdate ignores frames until this has run.
    /// </summary>
    public void Init(long recoveryTime)
    {
        switch (pointType)
        {
            case PointType.FullRestricted:
                if (IsFull)
                {
                    SetPoint(_maxPoint);
                }
                else
                {
                    // Example: interval 300000 and recoveryTime 650000 give addNum 2 and time
                    // 300000 - 50000 = 250000, so the next point comes after 250000.
                    int addNum = (int)(recoveryTime / _pointRecoveryInterval);
                    float time = _pointRecoveryInterval - (int)recoveryTime % _pointRecoveryInterval;
                    SetPoint(Count + addNum, time);
                }
                break;
            case PointType.AllowSetOverflow:
                if (IsFull)
                {
                    // Re-applies the current count so that Evt_Full is raised.
                    SetPoint(Count);
                }
                else
                {
                    //计入推延计时
                    float time = _pointRecoveryInterval - (int)recoveryTime % _pointRecoveryInterval;
                    SetPoint(Count, time);
                }
                break;
        }
        _isInit = true;
    }

    /// <summary>
    /// 每帧更新，初始化前不做处理
    /// </summary>
    /// <param name="delta"></param>
    public void FrameUpdate(float delta)
    {
        if (!_isInit)
        {
            return;
        }
       
    }

    /// <summary>
    /// 硬性设定点数方法。
    /// <para>如果pointType == 0,设置点数将受到最大值限制。设置是否计时恢复操作。</para>
    /// <para>如果pointType == 1,设置的点数不受最大值限制。</para>
    /// </summary>
    /// <param name="point">强制设置点数</param>
    public void SetPoint(int point, float lastTime = 0)
    {
        // Captured before the write so oldEnergy holds the previous count.
        _oldEnergy = _pointNum;
        _pointNum = point;
        switch (pointType)
        {
            case PointType.FullRestricted:
                _pointNum = UnityEngine.Mathf.Clamp(_pointNum, 0, _maxPoint);
                break;
            case PointType.AllowSetOverflow:
                // Self-assignment keeps the value unclamped, e.g. with max 100, SetPoint(120)
                // keeps 120 and raises Evt_Full.
                _pointNum = Count;
                break;
        }
        //满了是否会出现有问题的情况:当硬性设置和自动恢复之间的时间差异大于自动恢复，会提前推送回满事件
        if (IsFull)
        {
            OnFull(_pointNum);
        }
        else
        {
            InvokePointChangeEvent(Evt_UpdatePoint, _pointNum);
            // The timer starts only if it is idle and lastTime is not negative; lastTime 0 means a
            // full interval, and the delay is divided by 1000, so 250000 becomes 250.
            if (!_regenerateTimer.IsCounting && lastTime >= 0)
            {
                InvokePointChangeEvent(Evt_Start, Count);
                float delay = lastTime > 0 ? lastTime : _pointRecoveryInterval;
                _regenerateTimer.StartTimer(delay / 1000f, 0);
            }
        }
    }

    /// <summary>
    /// Same bounding and event flow as SetPoint, but relative to the current count; the timer
    /// handler calls it to add a regenerated point.
    /// </summary>
    protected void AddPoint(int step, float lastTime = 0)
    {
        _pointNum += step;
        switch (pointType)
        {
            case PointType.FullRestricted:
                _pointNum = UnityEngine.Mathf.Clamp(_pointNum, 0, _maxPoint);
                break;
            case PointType.AllowSetOverflow:
                _pointNum = Count;
                break;
        }
        //满了是否会出现有问题的情况:当硬性设置和自动恢复之间的时间差异大于自动恢复，会提前推送回满事件
        if (IsFull)
        {
            OnFull(_pointNum);
        }
        else
        {
            InvokePointChangeEvent(Evt_UpdatePoint, _pointNum);
            if (!_regenerateTimer.IsCounting && lastTime >= 0)
            {
                InvokePointChangeEvent(Evt_Start, Count);
                float delay = lastTime > 0 ? lastTime : _pointRecoveryInterval;
                _regenerateTimer.StartTimer(delay / 1000f, 0);
            }
        }
    }

    /// <summary>
    /// 新增接口：设置最大的值
    /// </summary>
    /// <param name="maxValue"></param>
    public void SetMax(int maxValue)
    {
        // The count is re-bounded against the new maximum, e.g. FullRestricted with 70 points and
        // a new maximum of 50 drops to 50.
        _maxPoint = maxValue;
        switch (pointType)
        {
            case PointType.FullRestricted:
                _pointNum = UnityEngine.Mathf.Clamp(_pointNum, 0, _maxPoint);
                break;
            case PointType.AllowSetOverflow:
                _pointNum = Count;
                break;
        }
        // Becoming full while counting raises Evt_Full and ends the timer; becoming non-full while
        // idle starts a full interval. Other combinations raise no event.
        if (IsFull && _regenerateTimer.IsCounting)
        {
            OnFull(_pointNum);
        }
        else if (!IsFull && !_regenerateTimer.IsCounting)
        {
            InvokePointChangeEvent(Evt_Start, Count);
            _regenerateTimer.StartTimer(_pointRecoveryInterval / 1000f, 0);
        }
    }


    /// <summary>
    /// Raises Evt_Full, then calls OnTimeUp on a timer that is still counting.
    /// </summary>
    private void OnFull(int point)
    {
        InvokePointChangeEvent(Evt_Full, point);
        if (_regenerateTimer.IsCounting)
        {
            _regenerateTimer.OnTimeUp();
        }
    }


    /// <summary>
    /// 用于调整点数恢复时间，除第一次设置外将在计时器自动响应下次计时时更新
    /// </summary>
    /// <param name="newInterval">恢复计时时间</param>
    public void UpdateSkillPointRecoveryInterval(int newInterval)
    {
        // A timer already running keeps its delay; the new interval applies when the timer is next
        // started or Init next computes a remainder.
        _pointRecoveryInterval = newInterval;
    }

    /// <summary>
    /// 计时器事件响应方法
    /// </summary>
    /// <param name="eventType"></param>
    /// <param name="paramArray"></param>
    private void HandleOnSteinTimerEvent(SteinTimerEvent eventType, float[] paramArray)
    {

        // Each time-up adds one point, or zero when already full; AddPoint then restarts the timer
        // if the count is still below the maximum, which repeats regeneration until full. Every
        // timer event, time-up or not, is then forwarded to OnRecoverTimeEvent.
        if (eventType == SteinTimerEvent.TimeUp)
        {
            if (IsFull)
            {
                AddPoint(0);
            }
            else
            {
                AddPoint(1);
            }
        }
        InvokeTimerEvent(eventType, paramArray);
    }

    /// <summary>
    /// 查询点数是否充足
    /// <para>通过比较查询值和剩余点数来判断是否充足。</para>
    /// </summary>
    /// <param name="need">查询是否充足，需要点数的值</param>
    /// <returns>充足返回true</returns>
    public bool HaveEnoughPoint(int need)
    {
        return need <= Count;
    }

    /// <summary>
    /// 使用点数，如果判断充足，使用点数，同时返回true，如果不充足将返回false
    /// </summary>
    /// <param name="need">使用点数的值</param>
    /// <returns>充足返回true,并直接使用相应点数 不足返回false,不做处理</returns>
    public bool UsePoint(int need)
    {
        // Spending goes through SetPoint, so dropping below the maximum raises Evt_UpdatePoint and
        // starts regeneration if the timer is idle; e.g. 10 points and need 4 leaves 6.
        if (HaveEnoughPoint(need))
        {
            this.SetPoint(Count - need);
            return true;
        }
        return false;
    }
}
