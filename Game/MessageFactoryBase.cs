/// <summary>
/// Hands out pooled messages of one type. Send messages get a fresh write buffer through
/// InitAsSendMessage, receive messages come exactly as taken from the pool, and PutToPool returns
/// either kind.
/// </summary>
public abstract class MessageFactoryBase <T>where T : MessageBase
{
    protected MessageFactoryBase()
    {
    }

    public virtual T getSendMessage()
    {
        T message = SteinObjectPoolManager.GetFromPool<T>();
        message.InitAsSendMessage();
        return message;
    }

    public virtual T getReciveMessage()
    {
        T message = SteinObjectPoolManager.GetFromPool<T>();
        return message;
    }

    public void PutToPool(T message)
    {
        SteinObjectPoolManager.PutToPool(message);
    }

}
