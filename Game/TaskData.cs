/*
 * Holds a task record keyed by its id, with text, reward and navigation strings.
 */
using UnityEngine;
public class TaskData : IClientData
{
    public int Id;
    public string Name;
    public string Des;
    public string RewardStr;
    public string nivigateStr;
    public int key
    {
        get
        {
            return Id;
        }
    }
}
