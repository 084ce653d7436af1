/// <summary>
/// The arena building: asks the server for the arena data; the screen opens when it arrives.
/// It is locked until its function id is unlocked.
/// </summary>
public class OpenArenaFunction : GameFunction
{
    protected short _messageId;

    public OpenArenaFunction(int functionId, int messageId, GameFunctionState state)
        : base(functionId, state)
    {
        _messageId = (short)messageId;
        UpdateFromFunctionState();
    }

    public override void Exectute()
    {
        MessageBase message = NetworkManager.GetInstance().GetMessage(_messageId);
        NetworkManager.GetInstance().SendMessage(message);
    }
}
