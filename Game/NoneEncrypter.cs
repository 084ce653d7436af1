/// <summary>
/// 空加密类
/// </summary>
public class NoneEncrypter : IEncrypter
{
    #region Private Member
    private static NoneEncrypter _instance;
    #endregion

    #region Initialization
    public NoneEncrypter()
        : base()
    {

    }

    /// <summary>
    /// Creates one shared instance on the first call.
    /// </summary>
    public static NoneEncrypter getInstance()
    {
        if (_instance == null)
        {
            if (_instance == null)
            {
                _instance = new NoneEncrypter();
            }
        }
        return _instance;
    }
    #endregion

    /// <summary>
    /// Leaves the bytes unchanged, so payloads pass through as they are.
    /// </summary>
    public void Encrypt(byte[] buffer, int start, int end)
    {
        // do nothing
    }
}
