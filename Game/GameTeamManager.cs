/*
 * Keeps one GameRoleTeam per team type byte and mirrors them all to PlayerPrefs under a single
 * key. Saved data is parsed in the constructor, so the owning player's heroManager must already
 * exist. A change event from any registered team writes every team back through GetTeamData.
 */
using System;
using System.Collections.Generic;

public partial class GameTeamManager
{
    public const int MaxTeamerNum = 5;
    private const string TeamDataKey = "RoleTeamData";
    protected GameRolePlayer _role;
    protected Dictionary<byte, GameRoleTeam> _TeamMap = new Dictionary<byte, GameRoleTeam>();
    public byte currentTeamType;


    public GameTeamManager(GameRolePlayer player)
    {
        _role = player;
        MessageBase message = new MessageBase();
        string data = PlayerPrefsHelper.ReadRaw(TeamDataKey);
        if (!string.IsNullOrEmpty(data))
        {
            ParseTeamData(data);
        }
    }
    public void AddTeam(byte teamType, GameRoleTeam teamData)
    {
        // Subscribed on every add, so each team placed in the map saves all teams whenever it
        // changes.
        teamData.RoleTeamChangeEvent += HandleRoleTeamChangeEvent;
        if (_TeamMap.ContainsKey(teamType))
        {
            _TeamMap[teamType] = teamData;
        }
        else
        {
            _TeamMap.Add(teamType, teamData);
        }
    }
    public GameRoleTeam GetTeam(byte teamType)
    {
        GameRoleTeam team = null;
        // Never returns null: a missing type gets a new empty team, which is registered and so is
        // saved on its next change.
        if (_TeamMap.TryGetValue(teamType, out team))
        {
            return team;
        }
        else
        {
            team = new GameRoleTeam();
            AddTeam(teamType, team);
        }
        return team;
    }
    /// <summary>
    /// 解析队伍数据
    /// </summary>
    /// <param name="message"></param>
    public void ParseTeamData(string message)
    {
        // Example: "0.1;2;101,102&3;1;105" gives team 1 with heroes 101 and 102 and team 3 with
        // hero 105. The digit before '.' is parsed but not used.
        int dotIndex = message.IndexOf('.');
        int teamType = int.Parse(message.Substring(0, 1));
        string teamData = message.Substring(dotIndex + 1);
        string[] teams = teamData.Split('&');
        foreach (string teamInfo in teams)
        {
            string[] TeamData = teamInfo.Split(';');
            byte roleTeamType = byte.Parse(TeamData[0]);
            GameRoleTeam roleTeam = new GameRoleTeam();
            int teamCount = int.Parse(TeamData[1]);
            string TeamRoleId = TeamData[2];
            string[] teamDataString = TeamRoleId.Split(',');
            // The count field drives this loop, so it must not exceed the number of ids given. Ids
            // not in the hero map come back from GetHero as null.
            for (int i = 0; i < teamCount; i++)
            {
                int TeamRoleIds = int.Parse(teamDataString[i]);
                roleTeam.Add(_role.heroManager.GetHero(TeamRoleIds));
            }
            AddTeam(roleTeamType, roleTeam);
        }
    }
    private void HandleRoleTeamChangeEvent()
    {
        // The whole saved string is rewritten on every change.
        PlayerPrefsHelper.SaveRaw(TeamDataKey, GetTeamData());
    }

    /// <summary>
    /// Writes the teams in the form ParseTeamData reads: "0." then type;count;id,id,... joined by
    /// '&amp;'; empty when there is no team.
    /// </summary>
    private string GetTeamData()
    {
        List<string> teams = new List<string>();
        foreach (KeyValuePair<byte, GameRoleTeam> pair in _TeamMap)
        {
            List<string> ids = new List<string>();
            foreach (GameHero hero in pair.Value.ToArray())
            {
                // Null entries are skipped, so the count written always matches the ids written.
                if (hero != null)
                {
                    ids.Add(hero.heroId.ToString());
                }
            }
            teams.Add(pair.Key + ";" + ids.Count + ";" + string.Join(",", ids.ToArray()));
        }
        return teams.Count == 0 ? string.Empty : "0." + string.Join("&", teams.ToArray());
    }

    public void Clear()
    {
        _TeamMap.Clear();
    }


}
