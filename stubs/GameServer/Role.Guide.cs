// Stand-in game server: the first-time steps the client reports of its player (UserFootprintType, client message 79).
using System.Collections.Generic;

public partial class Role
{
    // UserFootprintType ids, in the order reported.
    public List<short> footprints = new List<short>();
}
