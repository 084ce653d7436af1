/// <summary>
/// WWW发送信息工厂
/// </summary>
public class HttpMsgFactory:MessageFactoryBase<HttpMessage>
{ 
    private static HttpMsgFactory _instance;

    public HttpMsgFactory()
    {
    }

    /// <summary>
    /// Creates the shared factory on the first call and returns that same instance on every later
    /// call.
    /// </summary>
    public static HttpMsgFactory GetInstance()
    {
        if (_instance == null)
        {
            _instance = new HttpMsgFactory();
        }
        return _instance;
    }
}
