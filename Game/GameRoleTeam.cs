/// <summary>
/// A team the player has set up for one use (see TeamType). Every change raises
/// RoleTeamChangeEvent, so the team manager can save the teams.
/// </summary>
public class GameRoleTeam : GameCombatTeam
{
    public event SteinSimpleDele RoleTeamChangeEvent;

    public override void Add(GameHero hero)
    {
        base.Add(hero);
        InvokeRoleTeamChangeEvent();
    }

    public override void Remove(GameHero hero)
    {
        base.Remove(hero);
        InvokeRoleTeamChangeEvent();
    }

    public void Clear()
    {
        _heroList.Clear();
        InvokeRoleTeamChangeEvent();
    }

    protected void InvokeRoleTeamChangeEvent()
    {
        if (RoleTeamChangeEvent != null)
        {
            RoleTeamChangeEvent();
        }
    }
}
