// Stand-in game server: the day the role's "today" buy counters (payCoinTimes, payEnergyTimes, paySkillPointTimes) count.
public partial class Role
{
    // yyyy-MM-dd (UTC) of the last purchase; null before the first.
    public string buyDate;
}
