/*
 * Singleton holding the player's quest goals in a GoalsList and applying the quest network
 * messages to it. These messages bring the full list, single additions, progress updates and
 * deliver results. List events are forwarded through OnGoalsUpdate. A change in whether any goal
 * can be rewarded is also raised as the IPending state event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class QuestList : IPending
{
    private static QuestList _instance;

    private GoalsList _list;

    public QuestList()
    {
        this._list = new GoalsList();
        // Forwarding is wired once here, so every GoalsList event reaches InvokeUpdateEvent.
        this._list.OnGoalsUpdate += new UpdateGoalsDele(this.InvokeUpdateEvent);
    }

    public event UpdateGoalsDele OnGoalsUpdate;

    public event SteinBoolChangeDele OnPendingStateChange;

    public static QuestList GetInstance()
    {
        if (_instance == null)
        {
            _instance = new QuestList();
        }
        return _instance;
    }

    public List<Goals> GetAll()
    {
        return this._list.GetAll();
    }

    public Goals[] ToSortedArray(IComparer<Goals> comparer)
    {
        List<Goals> list = this._list.GetAll();
        list.Sort(comparer);
        return list.ToArray();
    }

    public void Clear()
    {
        this._list.Clear(false);
    }

    protected void InvokeUpdateEvent(GoalsEvt evt, Goals goals)
    {
        switch (evt)
        {
            // The pending event is raised before the general forward and carries the current
            // HavePending value.
            case GoalsEvt.HaveCanRewardStateChange:
                this.InvokePendingStateChangeEvent(this.HavePending);
                break;
        }
        if (this.OnGoalsUpdate != null)
        {
            this.OnGoalsUpdate(evt, goals);
        }
    }

    public void SendQuestDeliverMessage(int groupId)
    {
        // Message id 21 carries only the group id.
        MessageBase message = NetworkManager.GetInstance().GetMessage((short)21);
        message.writeInt(groupId);
        NetworkManager.GetInstance().SendMessage(message);
    }

    public void ProcessQuestDeliverMessage(MessageBase message)
    {
        sbyte num = message.readSbyte();
        // Result 1 is followed by the group id; any other result is followed by a tip id shown as
        // an alert.
        if (num == 1)
        {
            int groupID = message.readInt();
            // Look up before Remove so the goal's name and rewards are still available for the
            // reward panel; for an unknown group Remove is still called and no panel opens.
            Goals goalsByGroupId = this._list.Find(groupID);
            this._list.Remove(groupID);
            if (goalsByGroupId != null)
            {
                GoalsRewardData data = new GoalsRewardData();
                data.rewardTitle = goalsByGroupId.Name;
                data.rewards = goalsByGroupId.rewards;
                SteinModuleManager.GetInstance().CallModule(new UIControlCommand(UIControlCommand.UICommand.Open, SteinModuleId.DailyGoals, 1, data, null));
            }
        }
        else
        {
            int tipsId = message.readInt();
            AlertHelper.ShowAlert(tipsId, null, null, null, null, null, null);
        }
    }

    public void ProcessAddQuestMessage(MessageBase message)
    {
        int num = message.readInt();
        short num2 = message.readShort();
        // Reuses the existing goal for the id or creates one, then sets its progress and adds it
        // to the list.
        QuestGoals data = this._list.Find(num) as QuestGoals;
        if (data == null)
        {
            data = Goals.CreateQuestGoals(num);
        }
        data.SetCurValue(num2);
        this._list.Add(data);
    }

    public void ProcessQuestUpdateMessage(MessageBase message)
    {
        int num = message.readInt();
        short num2 = message.readShort();
        this.UpdateQuestData(num, num2);
    }

    public void ProcessQuestListMessage(MessageBase message)
    {
        // The list is replaced: cleared, then filled with count entries of id (int) and current
        // value (short); a count of 0 leaves it empty.
        this._list.Clear(false);
        short num = message.readShort();
        Goals[] list = new Goals[num];
        for (int i = 0; i < num; i++)
        {
            int num3 = message.readInt();
            short num4 = message.readShort();
            QuestGoals item = Goals.CreateQuestGoals(num3);
            item.SetCurValue(num4);
            list[i] = item;
        }
        this._list.Add(list);
    }

    public void UpdateQuestData(int questId, short curValue)
    {
        // Ids not in the list, or not QuestGoals, are ignored.
        QuestGoals data = this._list.Find(questId) as QuestGoals;
        if (data != null)
        {
            data.SetCurValue(curValue);
            this._list.Update(data);
        }
    }

    public bool HavePending
    {
        get
        {
            return this._list.HaveCanReward;
        }
    }

    protected void InvokePendingStateChangeEvent(bool newState)
    {
        if (this.OnPendingStateChange != null)
        {
            this.OnPendingStateChange(newState);
        }
    }

    public void ThrowGuideEvent_HaveCanReward()
    {
        if (this._list != null)
        {
            this._list.ThrowGuideEvent_HaveCanReward();
        }
    }
}
