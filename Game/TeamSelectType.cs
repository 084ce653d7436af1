/// <summary>
/// What the team screen picks a team for; each has its own saved team (see GetTeamType in TeamUI).
/// </summary>
public enum TeamSelectType
{
    PVE = 0,
    AdjustArenaTeam = 1,
    SelectArenaTeam = 2,
    Trial_Femal = 3,
    Trial_Mo_Mian = 4,
    Trial_Wuli_Mian = 5,
    Expedition = 6,
}
