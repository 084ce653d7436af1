// Stand-in game server: the role's activities (client module 17): today's tries at the caves and trials and the goals
// claimed.
using System.Collections.Generic;

public partial class Role
{
    public List<ActivityState> activities = new List<ActivityState>();
}

// An activity of the client's activityClient.xml, by its logic type (the client's GoalsLogicType).
public class ActivityState
{
    public sbyte logicType;
    // The day ("yyyy-MM-dd") the counts below are of; another day starts them again.
    public string date;
    // Cave or trial: fights won today and the last one's time (milliseconds since 1970).
    public sbyte used;
    public long lastFight;
    // Goal: its reward taken today.
    public bool claimed;
}
