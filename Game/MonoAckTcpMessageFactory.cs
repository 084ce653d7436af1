/// <summary>
/// TCP消息工厂
/// </summary>
public class MonoAckTcpMessageFactory:MessageFactoryBase<MonoAckTcpMessage>
{ 
    private static MonoAckTcpMessageFactory _instance;

    public MonoAckTcpMessageFactory()
    {

    }

    /// <summary>
    /// Creates the shared factory once; the acknowledged network returns echoed requests to this
    /// factory's pool.
    /// </summary>
    public static MonoAckTcpMessageFactory GetInstance()
    {
        if (_instance == null)
        {
            _instance = new MonoAckTcpMessageFactory();
        }
        return _instance;
    }
}
