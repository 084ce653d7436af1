/// <summary>
/// The message factory for WWW network.
/// </summary>
public class WWWMsgFactory : MessageFactoryBase<WWWMessage>
{
	/// <summary>
	/// The singleton of the message factory for WWW network .
	/// </summary>
	private static WWWMsgFactory _instance;
	
	/// <summary>
	/// Default constructor
	/// </summary>
	public WWWMsgFactory()
	{
	}
	
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <returns>
	/// The instance.
	/// </returns>
	public static WWWMsgFactory GetInstance()
	{
		// Built lazily on first call. NetworkManager draws send messages from it, and
		// WWWNetwork.RecycleMessage returns disposed messages to it.
		if (_instance == null)
		if (_instance == null)
		{
			_instance = new WWWMsgFactory();
		}
		return _instance;
	}
}
