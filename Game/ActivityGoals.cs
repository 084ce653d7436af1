/*
 * Keeps the client's view of timed activities in three GoalsList containers and fills them from
 * server messages: one list for general activities, one for the cave kinds and one for the trial
 * kinds. The constructor wires the list events. General-list changes are re-raised as
 * OnGoalsUpdate and also feed the nested ActivityPending red-dot tracker, while cave and trial
 * changes become OnStateChangeHandlerOfCaveOrTrial calls tagged with the goal's logic type.
 * ProcessActivityListMessage handles single updates, full resyncs and post-fight pushes.
 * ProcessShutDownMessage and ProcessReceiveActivityReward change the state of one goal. Lookups
 * and writes go through FindActivityGoal, GetList and UpdateGoalList, so each goal lands in the
 * list that matches its logic type.
 */
using UnityEngine;
using System.Collections.Generic;

//活动(活动列表)
public class ActivityGoals
{
    /// <summary>
    /// Created on the first GetInstance call and reused after that.
    /// </summary>
    private static ActivityGoals _instance;

    //活动列表相关
    private GoalsList _activityList;                    //逻辑(玩法)列表容器
    /// <summary>
    /// Reports whether the general activity list holds rewardable goals; only that list feeds it,
    /// not the cave or trial lists.
    /// </summary>
    private ActivityPending _activityPending;
    public event UpdateGoalsDele OnGoalsUpdate;

    //限时副本相关
    private GoalsList _caveList;                        //洞窟列表容器

    //限时试练相关
    private GoalsList _trailList;                       //试炼列表容器

    // 限时副本和试练 状态改变 事件
    public event UpdateStateOfCaveOrTrialDele OnStateChangeHandlerOfCaveOrTrial;

    public ActivityGoals()
    {
        _activityList = new GoalsList();
        _activityList.OnGoalsUpdate += new UpdateGoalsDele(InvokeUpdateEvent);
        _activityPending = new ActivityPending();
        _activityPending.Init(_activityList);

        _caveList = new GoalsList();
        // Cave and trial list events go to HandleOnGoalsUpdate, which drops events that carry no
        // goal, so list-wide events such as HaveCanRewardStateChange never reach cave or trial
        // listeners.
        _caveList.OnGoalsUpdate += new UpdateGoalsDele(HandleOnGoalsUpdate);
        _trailList = new GoalsList();
        _trailList.OnGoalsUpdate += new UpdateGoalsDele(HandleOnGoalsUpdate);
    }

    //*****************************************************************
    //  外部调用接口
    //*****************************************************************
    public static ActivityGoals GetInstance()
    {
        if (_instance == null)
            _instance = new ActivityGoals();
        return _instance;
    }

    public static bool isCave(GoalsLogicType logicType)
    {
        return logicType == GoalsLogicType.CAVE_TIME_EXP || logicType == GoalsLogicType.CAVE_TIME_COIN;
    }

    public static bool isTrial(GoalsLogicType logicType)
    {
        return logicType == GoalsLogicType.TRIAL_FEMAL || logicType == GoalsLogicType.TRIAL_MO_MIAN || logicType == GoalsLogicType.TRIAL_WULI_MIAN;
    }

    /// <summary>
    /// Used both to route a logic type to its list and to choose the key a goal is looked up by.
    /// </summary>
    public static bool isCaveOrTrial(GoalsLogicType logicType)
    {
        return isCave(logicType) || isTrial(logicType);
    }

    protected void InvokeUpdateEvent(GoalsEvt evt, Goals goals)
    {
        if (OnGoalsUpdate != null)
            OnGoalsUpdate.Invoke(evt, goals);
    }

    protected void HandleOnGoalsUpdate(GoalsEvt evt, Goals goals)
    {
        if (goals != null)
            InvokeUpdateStateOfCaveOrTrial(goals.LogicType, goals);
    }

    //改变 限时副本半试练 的 事件
    protected void InvokeUpdateStateOfCaveOrTrial(GoalsLogicType type, Goals data)
    {
        if (OnStateChangeHandlerOfCaveOrTrial != null)
            OnStateChangeHandlerOfCaveOrTrial(type, data);
    }

    //初始化活动列表(重置)
    private void InitActivityList()
    {
        _activityList.Clear(false);
    }

    //初始化副本列表(重置)
    private void InitCaveList()
    {
        // Rebuilds the cave list from every configured activity whose logic type is a cave kind,
        // each starting Locked. Add keeps Locked goals, unlike Update, so these placeholders stay
        // listed until a server update changes their state.
        _caveList.Clear(false);
        Dictionary<int, ActivityData> map = ActivityDataForm.GetInstance().GetAll();
        foreach (ActivityData data in map.Values)
        {
            GoalsLogicType logicType = (GoalsLogicType)data.logicType;
            if (!isCave(logicType))
                continue;
            Goals goal = Goals.CreateActivityGoals(logicType, data.key);
            goal.State = GoalsState.Lock;
            _caveList.Add(goal);
        }
    }

    //初始化限时试练列表(重置)
    private void InitTrailList()
    {
        // Same as InitCaveList, but for the trial logic types.
        _trailList.Clear(false);
        Dictionary<int, ActivityData> map = ActivityDataForm.GetInstance().GetAll();
        foreach (ActivityData data in map.Values)
        {
            GoalsLogicType logicType = (GoalsLogicType)data.logicType;
            if (!isTrial(logicType))
                continue;
            Goals goal = Goals.CreateActivityGoals(logicType, data.key);
            goal.State = GoalsState.Lock;
            _trailList.Add(goal);
        }
    }

    /// <summary>
    /// Any logic type that is neither cave nor trial falls back to the general activity list.
    /// </summary>
    private GoalsList GetList(GoalsLogicType logicType)
    {
        if (isCave(logicType))
            return _caveList;
        else if (isTrial(logicType))
            return _trailList;
        return _activityList;
    }

    private Goals FindActivityGoal(GoalsLogicType logicType, int activityId)
    {
        Goals goals = null;
        // Cave and trial goals are stored under their logic type value, because CaveOrTrialGoals
        // overwrites its id with it, so activityId is not used for them; other goals are keyed by
        // activityId.
        bool isCaveOrTrial = ActivityGoals.isCaveOrTrial(logicType);
        if (isCaveOrTrial)
        {
            goals = GetList(logicType).Find((byte)logicType);
        }
        else
        {
            goals = GetList(logicType).Find(activityId);
        }
        return goals;
    }


    private void UpdateGoalList(Goals goal)
    {
        if (goal == null)
            return;
        GoalsLogicType logicType = goal.LogicType;
        bool isCaveOrTrial = ActivityGoals.isCaveOrTrial(logicType);
        // A cave or trial goal in any state but Accept is forced to Lock, and GoalsList.Update
        // then removes it if it is listed or skips it if not. For example, a resync that reports a
        // cave as Finished drops its Locked placeholder from _caveList.
        if (isCaveOrTrial && goal.State != GoalsState.Accept)
            goal.State = GoalsState.Lock;
        GetList(logicType).Update(goal);
    }

    /// <summary>
    /// GetAll builds a new list, so callers cannot change the container through it.
    /// </summary>
    public List<Goals> CaveActivityList
    {
        get { return _caveList.GetAll(); }
    }

    public List<Goals> TrialActivityList
    {
        get { return _trailList.GetAll(); }
    }


    /// <summary>
    /// 获取
    /// </summary>
    /// <returns></returns>
    public List<Goals> GetActivityList()
    {
        return _activityList.GetAll();
    }

    public ActivityPending GetActivityPendingObj()
    {
        return _activityPending;
    }

    //*****************************************************************
    //  网络消息分发
    //*****************************************************************
    /// <summary>
    /// 请求活动列表
    /// </summary>
    /// <param name="message"></param>
    public void ProcessActivityListMessage(MessageBase message)
    {
        // The update type selects the layout of the rest of the message: 0 is one goal, 1 is a
        // full list, 2 is a post-fight count for a cave or trial; other values read nothing more.
        sbyte updateType = message.readSbyte();
        switch (updateType)
        {
            //活动更新
            case 0:
                int activityId = message.readInt();
                GoalsLogicType logicType = (GoalsLogicType)message.readSbyte();
                // Reuses the stored goal when present, so ReadInfo updates it in place; otherwise
                // it creates the subclass that matches the logic type.
                Goals temp = FindActivityGoal(logicType, activityId);
                if (temp == null)
                    temp = Goals.CreateActivityGoals(logicType, activityId);
                temp.ReadInfo(message);
                UpdateGoalList(temp);
                break;
            //全量
            case 1:
                //清空数据,开始接收全部数据
                InitActivityList();
                InitCaveList();
                InitTrailList();
                short itemNum = message.readShort();
                // Each entry is an id, a logic type, then the fields ReadInfo consumes; these
                // reads must stay in this order or every later entry is misread.
                for (int i = 0; i < itemNum; i++)
                {
                    int tempId = message.readInt();
                    GoalsLogicType tempLogicType = (GoalsLogicType)message.readSbyte();
                    Goals tempGoals = FindActivityGoal(tempLogicType, tempId);
                    if (tempGoals == null)
                        tempGoals = Goals.CreateActivityGoals(tempLogicType, tempId);
                    tempGoals.ReadInfo(message);
                    UpdateGoalList(tempGoals);
                }
                break;
            case 2:
                //副本数据更新推送   (战斗结束)
                int tempCaveOrtrialIid = message.readInt();

                // 限时副本 和 限时试练
                GoalsLogicType tempCaveOrtrialLogicType = (GoalsLogicType)message.readSbyte();
                // 挑战次数
                sbyte times = message.readSbyte();
                // Only CaveOrTrialGoals are changed here. The event is raised directly because the
                // goal is modified in place without passing through its list.
                Goals tempCaveOrtrialGoals = FindActivityGoal(tempCaveOrtrialLogicType, tempCaveOrtrialIid);
                if (tempCaveOrtrialGoals != null && tempCaveOrtrialGoals is CaveOrTrialGoals)
                {
                    CaveOrTrialGoals cot = tempCaveOrtrialGoals as CaveOrTrialGoals;
                    cot.OnFightSucessed(times);
                    InvokeUpdateStateOfCaveOrTrial(cot.LogicType, cot);
                }
                break;
        }
    }

    /// <summary>
    /// 请求活动推送
    /// </summary>
    /// <param name="message"></param>
    public void ProcessShutDownMessage(MessageBase message)
    {
        // Applies a state pushed by the server. Unknown goals are ignored, and a Lock state
        // removes the goal from its list through UpdateGoalList.
        int activityId = message.readInt();
        GoalsLogicType logicType = (GoalsLogicType)message.readSbyte();
        GoalsState state = (GoalsState)message.readSbyte();
        Goals goals = FindActivityGoal(logicType, activityId);
        if (goals != null)
        {
            goals.State = state;
            UpdateGoalList(goals);
        }
    }


    /// <summary>
    /// 请求领取奖励
    /// </summary>
    /// <param name="goalsId"></param>
    public void SendReceiveActivityReward(int goalsId)
    {
        // Sends the request without waiting; the result arrives later through
        // ProcessReceiveActivityReward.
        MessageBase message = NetworkManager.GetInstance().GetMessage((short)49);
        message.writeInt(goalsId);
        NetworkManager.GetInstance().SendMessage(message);
    }

    /// <summary>
    /// 领取奖励返回
    /// </summary>
    /// <param name="message"></param>
    public void ProcessReceiveActivityReward(MessageBase message)
    {
        // Status 1 carries the goal id and logic type; any other status carries an int reason
        // code, which is shown through AlertHelper.
        sbyte status = message.readSbyte();
        if (status == 1)
        {
            int goalsId = message.readInt();
            GoalsLogicType logicType = (GoalsLogicType)message.readSbyte();
            Goals goals = FindActivityGoal(logicType, goalsId);
            if (goals != null)
            {
                // For a cave or trial goal, UpdateGoalList turns Submit into Lock and removes the
                // goal, since only Accept stays listed there.
                goals.State = GoalsState.Submit;
                UpdateGoalList(goals);
                GoalsRewardData grdata = new GoalsRewardData();
                grdata.rewardTitle = goals.Name;
                grdata.rewards = goals.rewards;
                // Opens the DailyGoals module with the goal's name and rewards for display.
                SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.DailyGoals, 1, grdata));
            }
        }
        else
        {
            int reason = message.readInt();
            AlertHelper.ShowAlert(reason);
        }
    }

    //--------------------------------------
    //------------status:local--------------
    //--------------------------------------
    public class ActivityPending : IPending
    {
        /// <summary>
        /// Set only by Init, and HavePending dereferences it, so Init must run before HavePending
        /// is read.
        /// </summary>
        protected GoalsList _goalList;

        public event SteinBoolChangeDele OnPendingStateChange;

        public bool HavePending
        {
            get { return _goalList.HaveCanReward; }
        }

        public void Init(GoalsList goalList)
        {
            _goalList = goalList;
            _goalList.OnGoalsUpdate += new UpdateGoalsDele(InvokeUpdateEvent);
        }

        /// <summary>
        /// Only HaveCanRewardStateChange is relayed, as OnPendingStateChange with the list's
        /// current flag. GoalsList raises that event on every count refresh, so listeners may
        /// receive the same value repeatedly.
        /// </summary>
        protected void InvokeUpdateEvent(GoalsEvt evt, Goals goals)
        {
            switch (evt)
            {
                //是否有可提交能力
                case GoalsEvt.HaveCanRewardStateChange:
                    InvokePendingStateChangeEvent(HavePending);
                    break;
            }
        }

        protected void InvokePendingStateChangeEvent(bool newState)
        {
            if (OnPendingStateChange != null)
                OnPendingStateChange(newState);
        }
    }

}
