/// <summary>
/// 带回复确认的TCP Message工厂类
/// </summary>
public class AckTcpMessageFactory : MessageFactoryBase<AckTcpMessage>
{
	
    #region Singleton pattern
    private static AckTcpMessageFactory _instance;

    public AckTcpMessageFactory()
        : base()
    {
    }

    /// <summary>
    /// Creates the single shared factory on the first call; AckTcpNetwork uses it to obtain receive
    /// messages and to return acknowledged sent messages to the pool.
    /// </summary>
    public static AckTcpMessageFactory GetInstance()
    {
        if (_instance == null)
        {
            if (_instance == null)
            {
                _instance = new AckTcpMessageFactory();
            }
        }
        return _instance;
    }
    #endregion
}
