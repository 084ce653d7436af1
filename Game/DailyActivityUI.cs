/*
 * Lists activity goals and daily quests together in one sorted list and sends reward claims for
 * them. The base class calls SetDataListner to hook or unhook both sources' update events and
 * InitAndSortGoalsList to build the list. A claim on a finished goal goes to ActivityGoals or
 * DailyQuest depending on IsActivity, after the reward cooldown check passes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DailyActivityUI : GoalsListUIBase
{
    public DailyActivityUI()
        : base()
    {

    }

    /// <summary>
    /// Both sources share one handler, so an update from either one refreshes the same list.
    /// </summary>
    protected override void SetDataListner(bool isAdd)
    {
        if (isAdd)
        {
            ActivityGoals.GetInstance().OnGoalsUpdate += OnGoalsUpdateHandler;
            DailyQuest.GetInstance().OnGoalsUpdate += OnGoalsUpdateHandler;
        }
        else
        {
            ActivityGoals.GetInstance().OnGoalsUpdate -= OnGoalsUpdateHandler;
            DailyQuest.GetInstance().OnGoalsUpdate -= OnGoalsUpdateHandler;
        }
    }


    protected override void OnPressedReceiveReward(Goals goals)
    {
        if (goals.IsFinish)
        {
            // A claim is dropped without any message while the reward cooldown has not passed.
            if (!IsGetRewardCDOK())
            {
                return;
            }
            if (goals.IsActivity)
            {
                //活动目标
                ActivityGoals.GetInstance().SendReceiveActivityReward(goals.Id);
            }
            else
            {
                //每日任务
                DailyQuest.GetInstance().SendDailyQuestDeliverMessage(goals.Id);
            }
        }
        else
        {
            // Unfinished goals only give feedback when accepted: alert text 3100 is shown for two
            // seconds; other states do nothing.
            if (goals.State == GoalsState.Accept)
            {
                AlertHelper.ShowTextAlert(ManualLangCommon.GetString(3100), 2.0f);
            }
        }
    }

    protected override List<Goals> InitAndSortGoalsList()
    {
        List<Goals> goalsList = new List<Goals>();
        goalsList.AddRange(ActivityGoals.GetInstance().GetActivityList());
        goalsList.AddRange(DailyQuest.GetInstance().GetAll());
        // 对任务列表进行排序
        goalsList.Sort(new DailyGoalsCompare());
        // Activity goals are added before daily quests, but the sort below fixes the final order.
        return goalsList;
    }
}

/// <summary>
/// 排序的比较器
/// </summary>
public class DailyGoalsCompare : IComparer<Goals>
{
    /// <summary>
    /// Orders by State descending, then Type ascending, then Id ascending. For example, if x has
    /// State 2 and y State 1, the result is 1 - 2 = -1, so x comes first; with equal State and
    /// Type, Ids 5 and 3 give 2, so y comes first.
    /// </summary>
    public int Compare(Goals xGoals, Goals yGoals)
    {
        int stateCompare = (int)yGoals.State - (int)xGoals.State;

        if (stateCompare == 0)
        {
            int typeCompare = (int)xGoals.Type - (int)yGoals.Type;

            if (typeCompare == 0)
            {
                return xGoals.Id - yGoals.Id;
            }
            else
            {
                return typeCompare;
            }
        }
        return stateCompare;
    }
}
