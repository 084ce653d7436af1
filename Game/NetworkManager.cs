/*
 * Routes every network call in the game to one of several transport singletons chosen by
 * NetworkConfig.MessageType, and falls back to the acknowledged TCP transport when no type is
 * given. GetNetwork maps a type to its engine and GetMessage maps the same type to the matching
 * message factory, so a message built for one type must be sent with that same type. Startup and
 * Terminate bring the WWW and acknowledged TCP engines up and down together, while the other
 * engines are reached only through explicit type arguments. The manager holds no connection state
 * of its own.
 */
using System;
using UnityEngine;

public class NetworkManager
{
	private NetworkManager ()
	{
  	}
  	/// <summary>
  	/// volatile pairs with the double-checked lock in GetInstance: the outer check skips locking
  	/// once the instance exists, and the inner check stops two threads that both saw null from each
  	/// building one.
  	/// </summary>
  	private static volatile NetworkManager _instance = null;
    private static readonly object _lockHelper = new object();
    public static NetworkManager GetInstance()
    {
        if (_instance == null)
        {
            lock(_lockHelper)
            {
                if (_instance == null)
                {
                    _instance = new NetworkManager();
                }
            }
        }
        return _instance;
    }
	
	/// <summary>
	/// Resolves through GetNetwork on every read rather than caching, and gives the same engine as
	/// CommonNetwork.
	/// </summary>
	protected AbstractNetwork CurNetwork{
		get{
			return GetNetwork(NetworkConfig.MessageType.AckTcpMessage);
		}
	}
#region SteinSDK Framework
	
    /// <summary>
    /// WWW starts before acknowledged TCP. param is ignored and each engine receives null.
    /// </summary>
    public void Startup(object param = null)
    {
        StartupNetwork(NetworkConfig.MessageType.WWWMessage);
        StartupNetwork(NetworkConfig.MessageType.AckTcpMessage);
    }

    /// <summary>
    /// When GetNetwork returns null for an unmapped type, it has already logged the error and this
    /// call does nothing more.
    /// </summary>
    protected void StartupNetwork(NetworkConfig.MessageType messageType)
    {
        var network = GetNetwork(messageType);
        if (network != null)
            network.Startup(null);
    }
	
	protected void TerminateNetwork(NetworkConfig.MessageType messageType)
    {
        var network = GetNetwork(messageType);
        if (network != null)
            network.Terminate(null);
    }

    /// <summary>
    /// Shuts the engines down in the same order Startup used.
    /// </summary>
    public void Terminate(object param = null)
    {
        TerminateNetwork(NetworkConfig.MessageType.WWWMessage);
        TerminateNetwork(NetworkConfig.MessageType.AckTcpMessage);
    }
#endregion
	public void EstablishNetConnection()
	{
	}
#region Message
	/// <summary>Get a message with the specified message id.</summary>
	/// <param name="messageId">Message identifier.</param>
	/// <returns>The message.</returns>
	public MessageBase GetMessage(short messageId)
	{
		// Uses the acknowledged TCP factory, so the result matches SendMessage(msg) called without
		// a type.
		return GetMessage(NetworkConfig.MessageType.AckTcpMessage, messageId);
	}

	/// <summary>Get a message of specified type with the specified message id.</summary>
	/// <param name="type">Message type</param>
	/// <param name="messageId">Message identifier.</param>
	/// <returns>The message.</returns>
	public MessageBase GetMessage(NetworkConfig.MessageType type,short messageId)
	{
		MessageBase ret = null;
		// Each case pulls a pooled send message from the factory for that transport. Offline and
		// virtual-server types share OfflineMessageFactory, so both sides of a loopback pair get
		// an OfflineMessage, which is the class those engines' SendMessage expects.
		switch(type)
		{
		case NetworkConfig.MessageType.TcpMessage:
			ret = TcpMessageFactory.getInstance().getSendMessage();
			break;
		case NetworkConfig.MessageType.OfflineMessage:
		case NetworkConfig.MessageType.OfflineAuthMessage:
			ret = OfflineMessageFactory.GetInstance().getSendMessage();
			break;
		case NetworkConfig.MessageType.VirtualServerMessage:
		case NetworkConfig.MessageType.VirtualServerAuthMessage:
			ret = OfflineMessageFactory.GetInstance().getSendMessage();
			break;
		case NetworkConfig.MessageType.WWWMessage:
			ret = WWWMsgFactory.GetInstance().getSendMessage();
			break;
		case NetworkConfig.MessageType.HttpMessage:
			ret = HttpMsgFactory.GetInstance().getSendMessage();
			break;
		case NetworkConfig.MessageType.AckTcpMessage:
			ret = MonoAckTcpMessageFactory.GetInstance().getSendMessage();
			break;
		default:
			UnityEngine.Debug.LogError("Unknown Message type["+NetworkConfig.MessageType.AckTcpMessage+"]");
			// Callers must handle null here, because Init is never reached for an unknown type.
			return null;
		}

		// Init is what binds messageId to the message; for a TcpMessage it also copies the current
		// NetworkConfig.SessionId.
		ret.Init(messageId);
		return ret;
	}
#endregion
#region Network transmission interfaces
	/// <summary>pushMessage</summary>
	/// <param name="msg">Message.</param>
	public void SendMessage(MessageBase msg)
	{
		SendMessage(NetworkConfig.MessageType.AckTcpMessage, msg);
	}

	/// <summary>pushMessage</summary>
	/// <param name="msg">Message.</param>
	/// <param name="type">Message type</param>
	public void SendMessage(NetworkConfig.MessageType networkType, MessageBase msg)
	{
		// If the engine is null, the message is neither sent nor returned to its pool.
		var network = GetNetwork(networkType);
		if (network != null)
			network.SendMessage(msg);
	}
	
	/// <summary>Get the specified type of engine instance.</summary>
	public AbstractNetwork GetNetwork(NetworkConfig.MessageType networkType)
	{
		// Every engine is a process-wide singleton, so repeated calls return the same object.
		// Listeners and events added through it persist until removed.
		switch(networkType)
		{
		case NetworkConfig.MessageType.TcpMessage:
			return TcpNetwork.GetInstance();
		case NetworkConfig.MessageType.OfflineMessage:
			return OfflineNetwork.GetInstance();
		case NetworkConfig.MessageType.OfflineAuthMessage:
			return OfflineAuthNetwork.GetInstance();
		case NetworkConfig.MessageType.VirtualServerMessage:
			return VNetwork.GetInstance();
		case NetworkConfig.MessageType.VirtualServerAuthMessage:
			return VAuthNetwork.GetInstance();
		case NetworkConfig.MessageType.WWWMessage:
			return WWWNetwork.GetInstance();
		case NetworkConfig.MessageType.HttpMessage:
			return HttpNetwork.GetInstance();
		case NetworkConfig.MessageType.AckTcpMessage:
			return MonoAckTcpNetwork.GetInstance();
		default:
			UnityEngine.Debug.LogError("Unknown Message type["+NetworkConfig.MessageType.AckTcpMessage+"]");
			return null;
		}
	}
#endregion
#region Network event
	/// <summary>Adds the message listener.</summary>
	/// <param name="listener">Listener.</param>
	public void AddMessageListener(IMessageListener listener)
	{
		AddMessageListener(NetworkConfig.MessageType.AckTcpMessage, listener);
	}

	/// <summary>Adds the message listener.</summary>
	/// <param name="type">Type.</param>
	/// <param name="listener">Listener.</param>
	public void AddMessageListener(NetworkConfig.MessageType networkType, IMessageListener listener)
	{
		// Listeners attach to that engine singleton alone, so a listener added for one type does
		// not hear messages of another type.
		var network = GetNetwork(networkType);
		if (network != null)
			network.AddMessageListener(listener);
	}


	/// <summary>Removes the message listener.</summary>
	/// <param name="listener">Listener.</param>
	public void RemoveMessageListener(IMessageListener listener)
	{
		RemoveMessageListener(NetworkConfig.MessageType.AckTcpMessage, listener);
	}

	/// <summary>Removes the message listener.</summary>
	/// <param name="type">Type.</param>
	/// <param name="listener">Listener.</param>
	public void RemoveMessageListener(NetworkConfig.MessageType networkType, IMessageListener listener)
	{
		var network = GetNetwork(networkType);
		if (network != null)
			network.RemoveMessageListener(listener);
	}

	/// <summary>Add a delegate callback network event.</summary>
	public void AddNetworkEventDele(NetworkConfig.MessageType networkType, NetworkEventDele dele)
	{
		// networkType must be a type GetNetwork maps, because the result is dereferenced directly.
		// Adding the same delegate twice makes it fire twice, as with any C# event.
		GetNetwork(networkType).OnNetworkEvent += dele;
	}

	/// <summary>Add a delegate callback network event.</summary>
	public void AddNetworkEventDele(NetworkEventDele dele)
	{
		GetNetwork(NetworkConfig.MessageType.AckTcpMessage).OnNetworkEvent += dele;
	}

	/// <summary>Remove a delegate callback network event.</summary>
	public void RemoveNetworkEventDele(NetworkConfig.MessageType networkType, NetworkEventDele dele)
	{
		// Removing a delegate that was never added leaves the event unchanged.
		GetNetwork(networkType).OnNetworkEvent -= dele;
	}

	/// <summary>Remove a delegate callback network event.</summary>
	public void RemoveNetworkEventDele(NetworkEventDele dele)
	{
		GetNetwork(NetworkConfig.MessageType.AckTcpMessage).OnNetworkEvent -= dele;
	}
#endregion

	
	/// <summary>Get the common network</summary>
	public AbstractNetwork CommonNetwork {
		get {
			return GetNetwork(NetworkConfig.MessageType.AckTcpMessage);
		}
	}
}
