// Stand-in game server: the tutorial's first-time steps (UserFootprint.SendFootPrintUpdateMessage). The client sends them
// without waiting for an answer (NetworkConfig.TcpMsgId.ACardTakeOver) and keeps its own copy; the server keeps them in
// the role. The function menu of a role with one hero (SGameStateFuncMenu, after the guide battle) shows hero 191 got
// (GetHeroUI, num 0 = a new hero): when that screen reports it opened, the role gets the hero, so the next start finds
// more than one hero and neither fights the guide battle nor shows the hero again.
public partial class TcpServer
{
    public const short GAME_PLAYER_PROCESS = 79;

    // UserFootprintType.FirstOpenGetHeroUI and SGameStateFuncMenu.defaultSummonHero.
    private const short FOOTPRINT_FIRST_OPEN_GET_HERO_UI = 58;
    private const int FIRST_SUMMON_HERO = 191;

    // In: short UserFootprintType. Out: nothing (the client waits for no answer); with the hero, ADD_HERO (int hero id)
    // as a chest's new hero.
    private void PlayerProcess(Connection connection, MessageReader request)
    {
        Role role = RoleOf(connection);
        short footprint = request.ReadShort();
        if (!role.footprints.Contains(footprint))
        {
            role.footprints.Add(footprint);
        }
        bool addHero = footprint == FOOTPRINT_FIRST_OPEN_GET_HERO_UI && role.heroes.Count == 1
            && !role.heroes.Exists(h => h.id == FIRST_SUMMON_HERO);
        if (addHero)
        {
            role.heroes.Add(RoleStore.NewHero(FIRST_SUMMON_HERO));
        }
        _store.Save();
        if (addHero)
        {
            MessageWriter added = new MessageWriter();
            added.WriteInt(FIRST_SUMMON_HERO);
            Send(connection, ADD_HERO, PUSH_SESSION, added);
        }
        Program.Log("tcp", "footprint " + footprint + " [" + connection.uid + "]" + (addHero ? ": hero " + FIRST_SUMMON_HERO + " added" : ""));
    }
}
