/// <summary>
/// The message packet factory of the offline mode
/// </summary>
public class OfflineMessageFactory : MessageFactoryBase<OfflineMessage>
{
    /// <summary>
    /// The singleton of the message packet factory of the offline mode .
    /// </summary>
    private static OfflineMessageFactory _instance;

    /// <summary>
    /// Default constructor
    /// </summary>
    public OfflineMessageFactory ()
    {
    }

    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <returns>
    /// The instance.
    /// </returns>
    public static OfflineMessageFactory GetInstance ()
    {
        // Created lazily on first call and shared by all four offline and virtual-server engines.
        // They draw send messages from it and return recycled messages to it.
        if (_instance == null) {
            if (_instance == null) {
                _instance = new OfflineMessageFactory ();
            }
        }
        return _instance;
    }
}
