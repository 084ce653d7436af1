/*
 * Holds the player's daily quests in one GoalsList, kept in step with the server's list, update
 * and delivery messages and reached through a lazily created singleton. List events are forwarded
 * as OnGoalsUpdate. HaveCanRewardStateChange also raises OnPendingStateChange with HavePending, so
 * the class can serve as a red-dot source. Claiming a reward is a request and response pair:
 * SendDailyQuestDeliverMessage, then ProcessDailyQuestDeliverMessage removes the quest and opens
 * the reward display.
 */
using System.Collections.Generic;

public class DailyQuest : IPending
{
    private static DailyQuest _instance;
    private GoalsList _list;

    public DailyQuest()
    {
        _list = new GoalsList();
        _list.OnGoalsUpdate += new UpdateGoalsDele(InvokeUpdateEvent);
    }

    public event UpdateGoalsDele OnGoalsUpdate;
    public event SteinBoolChangeDele OnPendingStateChange;
    public static DailyQuest GetInstance()
    {
        if (_instance == null)
            _instance = new DailyQuest();
        return _instance;
    }

    public List<Goals> GetAll()
    {
        return _list.GetAll();
    }

    public void Clear()
    {
        // Empties the list without raising a Clear event.
        _list.Clear(false);
    }

    /// <summary>
    /// 重写，加上检查状态变化，如果是状态变化，则要触发本组件上的可提交事件
    /// </summary>
    /// <param name="evt"></param>
    /// <param name="goals"></param>
    protected void InvokeUpdateEvent(GoalsEvt evt, Goals goals)
    {
        switch (evt)
        {
            //是否有可提交能力
            case GoalsEvt.HaveCanRewardStateChange:
                InvokePendingStateChangeEvent(HavePending);
                break;
        }

        //转发事件
        if (OnGoalsUpdate != null)
            OnGoalsUpdate(evt, goals);
    }

    /// <summary>
    /// 请求领取每日任务
    /// </summary>
    /// <param name="questId"></param>
    public void SendDailyQuestDeliverMessage(int questId)
    {
        MessageBase message = NetworkManager.GetInstance().GetMessage((short)16);
        message.writeInt(questId);
        NetworkManager.GetInstance().SendMessage(message);
    }

    /// <summary>
    /// 领取每日任务成功返回
    /// </summary>
    /// <param name="message"></param>
    public void ProcessDailyQuestDeliverMessage(MessageBase message)
    {
        // Only status 1 carries a quest id; with any other status nothing more is read.
        sbyte status = message.readSbyte();
        if (status == 1)
        {
            int questId = message.readInt();
            // The goal is fetched before removal so its name and rewards can still be shown.
            // Remove raises the Remove event and a refresh of the reward count.
            Goals goals = _list.Find(questId);
            _list.Remove(questId);
            if (goals != null)
            {
                GoalsRewardData grdata = new GoalsRewardData();
                grdata.rewardTitle = goals.Name;
                grdata.rewards = goals.rewards;
                SteinModuleManager.GetInstance().CallModule(
                        new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.DailyGoals, 1, grdata));
            }
        }
    }

    /// <summary>
    /// 推送每日任务更新
    /// </summary>
    /// <param name="message"></param>
    public void ProcessDailyQuestUpdateMessage(MessageBase message)
    {
        //*更新类型：1-新加或菜单数据改变，2-删除
        sbyte updateType = message.readSbyte();
        // All fields are read before branching, so a deletion still consumes the whole record.
        int id = message.readInt();
        short count = message.readShort();
        GoalsState state = QuestStateToGoalsState(message.readSbyte());
        if (updateType == 2)
            _list.Remove(id);
        else
        {
            DailyQuestGoals dqGoals = _list.Find(id) as DailyQuestGoals;
            if (dqGoals == null)
            {
                dqGoals = Goals.CreateDailyQuestGoals(id);
                dqGoals.State = state;
                dqGoals.Cur = count;
                // New quests go in through Add, which keeps them in any state. Existing quests go
                // through Update, which removes them if the new state is Lock.
                _list.Add(dqGoals);
            }
            else
            {
                dqGoals.State = state;
                dqGoals.Cur = count;
                _list.Update(dqGoals);
            }
        }
    }

    /// <summary>
    /// 收到每日任务列表返回
    /// </summary>
    /// <param name="message"></param>
    public void ProcessDailyQuestListMessage(MessageBase message)
    {
        // Rebuilds the list from scratch without a Clear event. Add(Goals[]) passes each goal
        // through Update, so quests that arrive Locked are not listed.
        _list.Clear(false);
        short count = message.readShort();
        Goals[] goalsArr = new Goals[count];
        for (int i = 0; i < count; i++)
        {
            int questId = message.readInt();
            GoalsState state = QuestStateToGoalsState(message.readSbyte());
            int curNum = message.readInt();

            DailyQuestGoals goals = Goals.CreateDailyQuestGoals(questId);
            goals.State = state;
            goals.Cur = curNum;
            goalsArr[i] = goals;
        }
        _list.Add(goalsArr);
    }

    private static GoalsState QuestStateToGoalsState(sbyte state)
    {
        // Server quest states are one higher than GoalsState values; for example, wire value 2
        // becomes (GoalsState)1.
        return (GoalsState)(state - 1);
    }

    public bool HavePending
    {
        get { return _list.HaveCanReward; }
    }

    protected void InvokePendingStateChangeEvent(bool newState)
    {
        if (OnPendingStateChange != null)
            OnPendingStateChange(newState);
    }

}
