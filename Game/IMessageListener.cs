/// <summary>
/// Contract for objects that handle a MessageBase and answer with a bool.
/// </summary>
public interface IMessageListener
{
    bool OnMessage(MessageBase message);
}
