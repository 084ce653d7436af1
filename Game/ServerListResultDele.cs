/// <summary>
/// The server list arrived.
/// </summary>
public delegate void ServerListResultDele(ServerData[] servers);
