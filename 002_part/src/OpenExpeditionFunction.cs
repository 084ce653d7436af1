/// <summary>
/// The expedition building: asks the server for the expedition data; the screen opens when it arrives.
/// It is locked until its function id is unlocked.
/// </summary>
public class OpenExpeditionFunction : GameFunction
{
    protected short _messageId;

    public OpenExpeditionFunction(int functionId, int messageId, GameFunctionState state)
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
