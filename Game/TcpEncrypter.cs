/// <summary>
/// TCP加密类
/// </summary>
public class TcpEncrypter : IEncrypter
{
    #region Private Member
    private static TcpEncrypter _instance;
    private int _safeKey;
    #endregion

    #region Initialisation
    public TcpEncrypter()
        : base()
    {

    }

    public static TcpEncrypter getInstance()
    {
        if (_instance == null)
        {
            if (_instance == null)
            {
                _instance = new TcpEncrypter();
            }
        }
        return _instance;
    }
    #endregion

    public void setSafeKey(string key)
    {
        // Uses only the first character, so the key must not be empty; its character code mod 8,
        // plus 1, gives a value from 1 to 8, so 'A' (65) gives 2.
        this._safeKey = (int)key.ToCharArray()[0];
        this._safeKey = (this._safeKey % 8) + 1;
    }
    public void Encrypt(byte[] buffer, int start, int end)
    {
        // XOR with the same key is its own inverse, so one call both encodes and decodes; end is
        // exclusive.
        for (int i = start; i < end; i++)
        {
            buffer[i] = (byte)(buffer[i] ^ _safeKey);
        }
    }
}
