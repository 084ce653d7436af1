/*
 * Holds a daily quest record keyed by its id, with its text, reward, icon, maximum times and
 * navigation link.
 */
using UnityEngine;

public class DailyQuestData : IClientData
{
    public int Id;
    public string Name;
    public string Des;
    public sbyte MaxTimes;
    public string RewardStr;
    public int IconId;
    public INavigation link;
    public int key
    {
        get
        {
            return Id;
        }
    }
}
