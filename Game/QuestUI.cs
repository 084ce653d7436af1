/*
 * Quest list popup built on GoalsListUIBase. It lists all quests from the QuestList singleton
 * sorted by QuestCompare, rebuilds when that list raises OnGoalsUpdate, and sends a deliver
 * request when a finished quest row is pressed. After opening, it reports the first finished quest
 * row to the guide system.
 */
using System.Collections.Generic;

public class QuestUI : GoalsListUIBase
{
    public override void OnOpenComplete(object param)
    {
        base.OnOpenComplete(param);
        TryToThrowGetRewardEvent();
    }

    protected override void SetDataListner(bool isAdd)
    {
        if (isAdd)
        {
            QuestList.GetInstance().OnGoalsUpdate += OnGoalsUpdateHandler;
        }
        else
        {
            QuestList.GetInstance().OnGoalsUpdate -= OnGoalsUpdateHandler;
        }
    }

    protected override void OnPressedReceiveReward(Goals goals)
    {
        // Finished quests pass the half-second press check before the deliver message is sent with
        // the quest's groupId.
        if (goals.IsFinish)
        {
            if (!IsGetRewardCDOK())
            {
                return;
            }

            QuestGoals quest = goals as QuestGoals;
            if (quest != null)
            {
                QuestList.GetInstance().SendQuestDeliverMessage(quest.groupId);
                _getRewardCD = UnityEngine.Time.time;
            }
        }
        else if (goals.State == 0)
        {
            // An unfinished quest with State 0 shows alert string 3100 with argument 2; other
            // states do nothing.
            AlertHelper.ShowTextAlert(ManualLangCommon.GetString(3100), 2);
        }
    }

    protected override List<Goals> InitAndSortGoalsList()
    {
        List<Goals> list = QuestList.GetInstance().GetAll();
        list.Sort(new QuestCompare());
        return list;
    }

    private void TryToThrowGetRewardEvent()
    {
        ListItem_Goals item = null;
        int index = FindOKItem(0, ref item);
        // The guide event fires only when a finished row exists; otherwise item stays null.
        if (item != null)
        {
            GuideSystem.GetInstance().HandleGuideEvent(GuideEventType.OnUIOpenComplete, new UIGuideEventData(item, SteinModuleId.DailyGoals, 5));
        }
    }
}

public class QuestCompare : IComparer<Goals>
{
    /// <summary>
    /// Orders by State descending, then Id ascending: for states 2 and 1 the result is -1, so State
    /// 2 comes first, and at equal states Id 5 sorts before Id 8.
    /// </summary>
    public int Compare(Goals xGoals, Goals yGoals)
    {
        int compareVal = yGoals.State - xGoals.State;
        if (compareVal == 0)
        {
            return xGoals.Id - yGoals.Id;
        }

        return compareVal;
    }
}
