/// <summary>
/// The expedition building: as the arena's, asks the server for the expedition data; the screen opens when it arrives.
/// It is locked until its function id is unlocked.
/// </summary>
public class OpenExpeditionFunction : OpenArenaFunction
{
    public OpenExpeditionFunction(int functionId, int messageId, GameFunctionState state)
        : base(functionId, messageId, state)
    {
    }
}
