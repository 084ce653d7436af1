// Stand-in game server: the role's expedition (client module 24): its plots and the defenders' health.
using System.Collections.Generic;

public partial class Role
{
    // The plots of the expedition chapter (story.xml 20000) in order, made on first opening and on each reset;
    // expeditionResetTimes (RoleStore) is the number of resets left.
    public List<ExpeditionPlot> expeditionPlots = new List<ExpeditionPlot>();
}

// A plot of the expedition, defended by the heroes of an arena opponent (Role.arenaOpponents, in turn).
public class ExpeditionPlot
{
    public byte index;
    public bool pass;
    // Client ExpeditionPlotRewardState: 0 chest to take, 1 taken, 2 none (not passed).
    public byte rewardState = 2;
    public int opponentRoleId;
    // Health and energy left of each defending hero, in the order of the opponent's heroes (-1 = full health).
    public List<int> heroHp = new List<int>();
    public List<int> heroMp = new List<int>();
}
