/*
 * Defines quest records and a completion condition whose target value is read from a data position
 * that depends on the condition type.
 */
using UnityEngine;

public class QuestData : IClientData
{
    public int Id;
    public int groupId;
    public string Name;
    public string Des;
    public string RewardStr;
    public int NextId;
    public int IconId;
    public FinishCondition condition;
    public INavigation link;
    public int key
    {
        get
        {
            return Id;
        }
    }
}

public class FinishCondition
{
    public ConditionType type;
    private int[] data;
    public FinishCondition(ConditionType type, int[] data)
    {
        this.type = type;
        this.data = data;
    }

    /// <summary>
    /// REACH_LEVEL takes data[2], and the other four listed types take data[1]; any other type
    /// yields 0. For example, REACH_LEVEL with {1,0,30} gives 30.
    /// </summary>
    public int GetMax()
    {
        int max = 0;
        switch (type)
        {
            case ConditionType.COMPLETE_PLOT:
                max = data[1];
                break;
            case ConditionType.QUALITY_UP_NUM:
                max = data[1];
                break;
            case ConditionType.REACH_LEVEL:
                max = data[2];
                break;
            case ConditionType.STAR_UP_NUM:
                max = data[1];
                break;
            case ConditionType.SUMMON_HERO_NUM:
                max = data[1];
                break;
        }
        return max;
    }
}
