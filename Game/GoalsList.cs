/*
 * Stores goals in a dictionary keyed by Goals.Id and tracks how many are finished, which drives
 * the reward red dots. Add, Update and Remove raise OnGoalsUpdate for the item and then recount
 * the finished goals. The recount always sets HaveCanReward, which raises HaveCanRewardStateChange
 * with a null goal. Init and Clear do not raise that event.
 */
using System.Collections.Generic;

/// <summary>
/// 目标列表
/// </summary>
public class GoalsList
{
    /// <summary>
    /// One entry per Id; adding a goal whose Id is already present replaces the old object.
    /// </summary>
    private Dictionary<int, Goals> _goalsList = new Dictionary<int, Goals>();

    private int _numOfCanReward;
    private bool _haveCanReward;
    public event UpdateGoalsDele OnGoalsUpdate;

    protected void InvokeUpdateEvent(GoalsEvt evt, Goals goals)
    {
        if (OnGoalsUpdate != null)
            OnGoalsUpdate(evt, goals);
    }


    public int Count
    {
        get { return _goalsList.Count; }
    }

    public bool Contains(int id)
    {
        return _goalsList.ContainsKey(id);
    }

    public Goals Find(int id)
    {
        if (!Contains(id))
            return null;
        return _goalsList[id];
    }

    public List<Goals> GetAll()
    {
        // Returns a new list on each call, in dictionary enumeration order, which is not
        // guaranteed.
        List<Goals> retList = new List<Goals>();
        foreach (Goals goal in _goalsList.Values)
        {
            retList.Add(goal);
        }
        return retList;
    }

    /// <summary>
    /// 初始化目标列表
    /// </summary>
    /// <param name="items"></param>
    public void Init(Goals[] items)
    {
        _goalsList.Clear();
        for (int i = 0, len = items.Length; i < len; i++)
            _goalsList.Add(items[i].Id, items[i]);
        InvokeUpdateEvent(GoalsEvt.Init, null);

        // Sets the counters directly, so no HaveCanRewardStateChange is raised for the first
        // count.
        InitCanRewardNum();
    }

    /// <summary>
    /// 清除
    /// </summary>
    public void Clear(bool throwEvt = true)
    {
        // Leaves the finished count as it is; the count changes on the next Add, Update, Remove or
        // Init.
        _goalsList.Clear();
        if (throwEvt)
            InvokeUpdateEvent(GoalsEvt.Clear, null);
    }

    /// <summary>
    /// 添加目标
    /// </summary>
    /// <param name="item"></param>
    public void Add(Goals item)
    {
        if (item == null)
            return;
        // Unlike Update, Add stores the goal in any state, Lock included.
        if (_goalsList.ContainsKey(item.Id))
            _goalsList[item.Id] = item;
        else
            _goalsList.Add(item.Id, item);
        InvokeUpdateEvent(GoalsEvt.Add, item);

        RefreshCanRewardNum();
    }

    public void Add(Goals[] items)
    {
        for (int i = 0, len = items.Length; i < len; i++)
        {
            // Each item goes through Update, so Locked goals are skipped and each call already
            // refreshes the count; the final refresh repeats it.
            Update(items[i]);
        }
       
        RefreshCanRewardNum();
    }

    public bool Remove(Goals item)
    {
        if (item == null || !_goalsList.ContainsKey(item.Id))
            return false;

        _goalsList.Remove(item.Id);
        InvokeUpdateEvent(GoalsEvt.Remove, item);

        RefreshCanRewardNum();
        return true;
    }

    /// <summary>
    /// 删除任务(重载方法)
    /// </summary>
    /// <param name="id">目标ID</param>
    /// <returns></returns>
    public bool Remove(int id)
    {
        Goals temp = Find(id);
        return Remove(temp);
    }

    public Goals Update(Goals item)
    {
        if (item == null)
            return item;

        if (_goalsList.ContainsKey(item.Id))
        {
            // Lock means removal: a listed goal that turns Locked is removed, and an unlisted
            // Locked goal is ignored. In either case the count is refreshed.
            if (item.State == GoalsState.Lock)
                Remove(item);
            else
            {
                _goalsList[item.Id] = item;
                InvokeUpdateEvent(GoalsEvt.Update, item);
            }
        }
        else
            if (item.State != GoalsState.Lock)
            {
                _goalsList.Add(item.Id, item);
                InvokeUpdateEvent(GoalsEvt.Add, item);
            }
        RefreshCanRewardNum();
        return item;
    }

    public Goals UpdateByLogicType(Goals item)
    {

        return null;
    }

    //***************************************
    //***************************************
    //将和红点相关的部分合并

    public int NumOfCanReward
    {
        get { return _numOfCanReward; }
        protected set
        {
            _numOfCanReward = value;
            // Goes through the HaveCanReward setter, so the change event fires on every refresh
            // even when the flag stays the same.
            this.HaveCanReward = _numOfCanReward > 0;
        }
    }

    private void InitCanRewardNum()
    {
        int num = 0;
        foreach (Goals goals in _goalsList.Values)
        {
            if (goals.IsFinish)
                num++;
        }

        _numOfCanReward = num;
        _haveCanReward = _numOfCanReward>0;
    }

    private void RefreshCanRewardNum()
    {
        int num = 0;
        foreach (Goals goals in _goalsList.Values)
        {
            if (goals.IsFinish)
                num++;
        }
        NumOfCanReward = num;
    }

    public bool HaveCanReward
    {
        get { return _haveCanReward; }
        set
        {
            _haveCanReward = value;
            InvokeUpdateEvent(GoalsEvt.HaveCanRewardStateChange, null);
        }
    }
    public void ThrowGuideEvent_HaveCanReward()
    {
        // Re-raises the event only while some goal is finished, so a listener can catch up on the
        // current state.
        if (HaveCanReward)
        {
            InvokeUpdateEvent(GoalsEvt.HaveCanRewardStateChange, null);
        }
    }

}
