/// <summary>
/// Saved team slots of GameTeamManager. The arena defence team is the slot the team screen edits
/// for AdjustArenaTeam.
/// </summary>
public class TeamType
{
    public const byte ArenaTeam = 8;
    public const byte arena = ArenaTeam;
}
