/*
 * Holds an activity's text, cost, cooldown, join limit and plot id list, keyed by its logicType
 * widened to int.
 */
using UnityEngine;

public class ActivityData : IClientData
{
    public sbyte logicType;
    public string Name;
    public string Des;
    public string RewardStr;
    public int cdtime;
    public int consumption;
    public sbyte plottype;
    public int maxJoinTimes;
    public int[] plotIdList;

    public int key
    {
        get
        {
            return logicType;
        }
    }
}
