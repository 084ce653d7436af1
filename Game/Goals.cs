/*
 * Models one trackable objective (activity, daily quest or quest) with its state, progress
 * counters, cooldown and reward data, plus subclasses that fill those fields from config tables.
 * The factory methods pick the subclass: cave and trial logic types get CaveOrTrialGoals, daily
 * quests get DailyQuestGoals, quests get QuestGoals, and other activities use the base class.
 * Setting State, calling ReadInfo and a changing QuestGoals.SetCurValue all raise
 * OnPendingStateChange, whose flag is true only in the Finished state.
 */
using System;
using UnityEngine;

public class GoalsRewardData
{
    public string rewardTitle;
    public IReward[] rewards;
}

/// <summary>
/// 目标
/// </summary>
public class Goals : IPending
{
    protected GoalsType _type;
    protected GoalsLogicType _logicType;
    protected int _id;

    protected GoalsState _state;    //状态

    public int Cur;
    public int Max;
    public int cdtime;//CD
    /// <summary>
    /// Absolute end time on Unity's realtimeSinceStartup clock, in seconds; IsCDOk compares the
    /// current time against it.
    /// </summary>
    public float EndTime;//记录CD的结束时间，id要从配表那边取
    public string Name;
    public string Des;
    public string DontJoinDes;
    public int IconId;
    public IReward[] rewards;
    public INavigation link;

    public Goals(GoalsType type, int id)
    {
        _type = type;
        _id = id;
        // Goals built with this overload have no logic type, so ReadInfo takes its non-cave path
        // for them.
        _logicType = GoalsLogicType.None;
    }

    public Goals(GoalsType type, GoalsLogicType logicType, int id)
    {
        _type = type;
        _logicType = logicType;
        _id = id;
    }

    public event SteinBoolChangeDele OnPendingStateChange;
    //对外接口
    public GoalsType Type
    {
        get { return _type; }
    }

    public bool IsActivity
    {
        get
        {
            return _type == GoalsType.Activity;
        }
    }

    public GoalsLogicType LogicType
    {
        get
        {
            return _logicType;
        }
    }

    public int Id
    {
        get { return _id; }
    }

    public GoalsState State
    {
        get { return _state; }
        set
        {
            _state = value;
            // Every assignment raises the pending event, even when the value does not change.
            InvokePendingChange();
        }
    }

    public bool IsFinish
    {
        // Relies on enum order: Finished and any state declared after it count as finished, and
        // that is what GoalsList counts toward rewards.
        get { return _state >= GoalsState.Finished; }
    }

    public virtual bool IsOpen
    {
        get { return _state == GoalsState.Accept || _state == GoalsState.Finished; }
    }

    public bool IsCDOk
    {
        get { return Time.realtimeSinceStartup > EndTime ? true : false; }
    }

    /// <summary>
    /// 剩余次数
    /// </summary>
    public int LastTimes
    {
        // For example, Max 3 and Cur 1 give 2 remaining attempts.
        get { return Max - Cur; }
    }

    public void StartCD(int lastCD)
    {
        // Converts milliseconds to seconds; for example, lastCD 5000 at realtime 100 gives EndTime
        // 105.
        EndTime = Time.realtimeSinceStartup + lastCD / 1000f;
    }

    /// <summary>
    /// 活动相关目标
    /// </summary>
    /// <param name="logicType"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    public static Goals CreateActivityGoals(GoalsLogicType logicType, int id)
    {
        Goals goals = null;
        switch (logicType)
        {
            case GoalsLogicType.CAVE_TIME_EXP:
            case GoalsLogicType.CAVE_TIME_COIN:
            case GoalsLogicType.TRIAL_MO_MIAN:
            case GoalsLogicType.TRIAL_WULI_MIAN:
            case GoalsLogicType.TRIAL_FEMAL:
                // For these types the CaveOrTrialGoals constructor replaces the id argument with
                // the logic type.
                goals = new CaveOrTrialGoals(GoalsType.Activity, logicType, id);
                break;
            default:
                goals = new Goals(GoalsType.Activity, logicType, id);
                break;
        }
        return goals;
    }

    /// <summary>
    /// 每日任务
    /// </summary>
    /// <param name="questId"></param>
    /// <returns></returns>
    public static DailyQuestGoals CreateDailyQuestGoals(int questId)
    {
        return new DailyQuestGoals(GoalsType.DailyQuest, questId);
    }

    /// <summary>
    /// 任务
    /// </summary>
    /// <param name="questId"></param>
    /// <returns></returns>
    public static QuestGoals CreateQuestGoals(int questId)
    {
        return new QuestGoals(GoalsType.Quest, questId);
    }

    /// <summary>
    /// 更新状态
    /// </summary>
    /// <param name="message"></param>
    public virtual void ReadInfo(MessageBase message)
    {
        // State is the first field for every kind of goal; the rest of the layout depends on
        // whether the logic type is a cave or trial.
        _state = (GoalsState)message.readSbyte();
        InvokePendingChange();
        if (!ActivityGoals.isCaveOrTrial(_logicType))
        {
            Name = message.readUTF();
            Des = message.readUTF();
            DontJoinDes = message.readUTF();
            IconId = message.readInt();
            rewards = Reward.GetInstance().RreadRewardList(message);
        }
        else
        {
            //副本或者试练
            Cur = message.readSbyte();
            //CD时间，是倒计时的值，需要本地扣除战斗时间+网络延迟
            int curCD = cdtime-message.readInt();
            curCD = curCD < 0 ? 0 : curCD;
            EndTime =  Time.realtimeSinceStartup + curCD / 1000f;//记录CD的结束时间，id要从配表那边取
        }
    }

    public bool HavePending
    {
        get { return _state == GoalsState.Finished; }
    }

    protected void InvokePendingChange()
    {
        if (OnPendingStateChange != null)
            OnPendingStateChange(HavePending);
    }

    /// <summary>
    /// 跳转至入口
    /// </summary>
    public void GoToLink()
    {
        if (link != null)
            link.DoNavigation();
        else
            AlertHelper.ShowAlert("linkData is null");
    }
}

public class CaveOrTrialGoals : Goals
{

    public int consumption;

    public sbyte plottype;

    public DifficultLevelGoalsData[] levelList;

    public CaveOrTrialGoals(GoalsType type, GoalsLogicType logicType, int id)
        : base(type, logicType, id)
    {
        // The id becomes the logic type value, which is how ActivityGoals finds caves and trials;
        // config is fetched by the same value.
        this._id = (sbyte)logicType;
        ActivityData aData = ActivityDataForm.GetInstance().GetData((sbyte)logicType);
        InitCaveOrTrialData(aData);
    }

    //类似QuestGoals的设计
    private void InitCaveOrTrialData(ActivityData aData)
    {
        // Without config data, Name, rewards, Max and levelList keep their defaults.
        if (aData == null)
            return;

        Name = aData.Name;
        Des = aData.Des;
        rewards = Reward.GetInstance().ParseRewardList(aData.RewardStr, ';', ',');

        cdtime = aData.cdtime;
        consumption = aData.consumption;
        plottype = aData.plottype;

        Max = aData.maxJoinTimes;

        InitPlotList(aData.plotIdList);
    }

    private void InitPlotList(int[] plotIdList)
    {
        if (plotIdList == null)
        {
            levelList = null;
            return;
        }

        // Builds one DifficultLevelGoalsData per plot id, each given its position in the array.
        levelList = new DifficultLevelGoalsData[plotIdList.Length];
        int len = plotIdList.Length;
        for (int i = 0; i < len; i++)
        {
            LoopPlotData loopPlotdata = GameChapterManager.GetInstance().GetLoopPlotData(plotIdList[i]);
            levelList[i] = new DifficultLevelGoalsData(i, this, loopPlotdata);
        }
    }

    public void OnFightSucessed(sbyte times)
    {
        // Cur takes the server's count, and a cooldown starts only while attempts remain; for
        // example, Max 3 and times 3 give LastTimes 0, so no cooldown starts.
        Cur = times;
        if (LastTimes > 0)
            StartCD(cdtime);
    }

}

public class DailyQuestGoals : Goals
{
    public DailyQuestGoals(GoalsType type, int id)
        : base(type, id)
    {
        DailyQuestData dqData = DailyQuestDataForm.GetInstance().GetData(id);
        InitDailyQuestData(dqData);
    }

    private void InitDailyQuestData(DailyQuestData dqData)
    {
        if (dqData == null)
            return;

        Name = dqData.Name;
        Des = dqData.Des;
        rewards = Reward.GetInstance().ParseRewardList(dqData.RewardStr, ';', ',');
        Max = dqData.MaxTimes;
        IconId = dqData.IconId;
        link = dqData.link;
    }
}

public class QuestGoals : Goals
{
    public int groupId;
    public FinishCondition condition;
    public QuestGoals(GoalsType type, int id)
        : base(type, id)
    {
        QuestData qData = QuestDataForm.GetInstance().GetData(id);
        InitQuestData(qData);
    }

    private void InitQuestData(QuestData qData)
    {
        if (qData == null)
            return;

        groupId = qData.groupId;
        Name = qData.Name;
        Des = qData.Des;
        rewards = Reward.GetInstance().ParseRewardList(qData.RewardStr, ';', ',');
        IconId = qData.IconId;
        link = qData.link;
        condition = qData.condition;
        // Max comes from the finish condition, not from a table column.
        Max = condition.GetMax();
    }

    public void SetCurValue(int curValue)
    {
        int preCur = Cur;
        Cur = curValue;
        // Unchanged progress raises nothing. Otherwise the state is set directly: Finished once
        // Cur reaches Max (for example Max 10, Cur 10), else Accept. The pending event is then
        // raised by hand.
        if (preCur == Cur)
            return;
        _state = Cur < Max ? GoalsState.Accept : GoalsState.Finished;
        InvokePendingChange();
    }
}
