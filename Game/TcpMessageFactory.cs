/// <summary>
/// The message factory for Tcp engine
/// </summary>
public class TcpMessageFactory : MessageFactoryBase<TcpMessage>
{
	/// <summary>
	/// The singleton of the message factory for Tcp engine and its instance.
	/// </summary>
	private static TcpMessageFactory _instance;
	
	/// <summary>
	/// Default constructor
	/// </summary>
	public TcpMessageFactory()
	{
	}
	
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <returns>
	/// The instance.
	/// </returns>
	/// 
	public static TcpMessageFactory getInstance()
	{
		// Created lazily on first call. TcpNetwork and NetworkManager's TcpMessage case both draw
		// from and return to this single pool.
		if (_instance == null)
		if (_instance == null)
		{
			_instance = new TcpMessageFactory();
		}
		return _instance;
	}
}
