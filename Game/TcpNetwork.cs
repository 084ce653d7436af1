using System;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// TCP network engine
/// </summary>
public class TcpNetwork : AbstractNetwork
{
	protected volatile Socket _socket;
	protected volatile bool 	__connected;
	protected IAsyncResult connectAr;
	
	/// <summary>
	/// The receive loop thread.
	/// </summary>
	private Thread _receiveThread;
	
	protected bool _receiveThreadRunning = false;
	
	public event  SteinSimpleDele  OnConnectedEvent;

	protected volatile NetworkEventType _receiveThreadError;
	
	public TcpNetwork () : base()
	{
	}
	
	private static volatile TcpNetwork _instance = null;
	private static readonly object _lockHelper = new object();
	public static TcpNetwork GetInstance()
	{
		if (_instance == null)
		{
			lock(_lockHelper)
			{
				if (_instance == null)
				{
					_instance = new TcpNetwork();
				}
			}
		}
		
		return _instance;
	}
	
	protected bool _connected {
		get{
			return __connected;
		}
		set{
			__connected = value;
			Debug.Log ("_connected ["+__connected+"]");
		}
	}

	/// <inheritdoc />
	public override void Terminate(object param = null)
	{
		base.Terminate(null);
		//stop loop thread
		if (_connected)
		{
			Disconnect();
		}
	}
	
	/// <summary> Connect to the server.</summary>
	/// <param name="ip">IP.</param>
	/// <param name="port">Port.</param>
	public void Connect (string ip, int port)
	{
		Debug.Log ("Connect ["+ip+"]["+port+"]["+_connected+"]");
		if (_connected)
			return;

		try {
			IPAddress address;
			if (IPAddress.TryParse(ip, out address) == false)
			{
				DispatchErrorEvent(NetworkEventType.TcpInitError,null,true);
				return;
			}

			IPEndPoint hostEp = new IPEndPoint(address, port);
			EndConnect();
			_socket = new Socket(AddressFamily.InterNetwork,SocketType.Stream,ProtocolType.Tcp);
			InvokeOnNetworkEvent(NetworkEventType.ShowTextAlert, "Begin ASYNC_CONNECT");
			connectAr = _socket.BeginConnect(hostEp,ConnectCallBack,_socket);
		} catch (System.Exception e) {
			Debug.LogError(" IP ["+ip+"] port ["+port+"]"+e.ToString());
			
			InvokeOnNetworkEvent(NetworkEventType.TcpInitError,null);
			DispatchErrorEvent(NetworkEventType.TcpInitError,e);
		}
	}
	
	private void ConnectCallBack (System.IAsyncResult ar)
	{
		if (_socket.Connected)
		{
			OnConnected();
		}
		else
		{
			Debug.LogError("ASYNC connect failed");
			//cancel that connection.
			Disconnect();
		}
	}
	
	/// <summary>when connection is successful.</summary>
	protected virtual void OnConnected()
	{
		// Create ReceiveThread to processing messages can take
		_receiveThread = new Thread(ReceiveThread);
		_receiveThread.Name = "TCP Receive Thread";
		_receiveThread.IsBackground = true;
		_receiveThreadRunning = true;
		_receiveThread.Start();
		
		_connected = true;
		
		if (OnConnectedEvent!=null)
			OnConnectedEvent();
	}
	
	public void EndConnect()
	{
		if(_socket!=null && connectAr!=null)
			_socket.Disconnect(false);
	}
	public virtual void Disconnect()
	{
		// 停止线程
		if (_receiveThreadRunning)
		{
			_receiveThreadRunning = false;
		}

		
		// 关闭Socket
		CloseSocket();

		_connected = false;
	}
	
	protected override bool CanProcessCheck ()
	{
		if (_receiveThreadError != NetworkEventType.None)
		{
			var tempErrType = _receiveThreadError;
			_receiveThreadError = NetworkEventType.None;
			DispatchErrorEvent(tempErrType);
			return false;
		}
		
		if (_connected && _receiveThreadRunning)
		{
			if (CheckConnection())
				return true;
			else
			{
				DispatchErrorEvent(NetworkEventType.MissConnection);
				return false;
			}
		}
		return false;
	}

	/// <summary>Send message. Send messages in the message body to the available stream as buffer</summary>
	/// <param name="message">Message.</param>
	public override void SendMessage(MessageBase message)
	{
		TcpMessage m = message as TcpMessage;
		
		if (m == null)
		{
			Debug.LogWarning("Try Send invalid message ["+message+"]");
			return;
		}
		try 
		{
			if (_connected)
				m.encode(_socket);
			else
				UnityEngine.Debug.LogError ("TCP is NOT Connected!!");
		}
		catch(System.Exception e)
		{
			if (e is SocketException)
			{
				DispatchErrorEvent(NetworkEventType.SendError,e);
				UnityEngine.Debug.LogError (e.ToString());
			}
		}
		finally 
		{
			TcpMessageFactory.getInstance().PutToPool(m);
		}
	}

	public void DispatchErrorEvent(NetworkEventType errorType, System.Exception e = null, bool disconnect = true)
	{
		if (disconnect)
		{
			Disconnect();
		}

		switch (errorType)
		{
		case NetworkEventType.SecurityError:
			break;
		case NetworkEventType.MissConnection:
			break;
		case NetworkEventType.TcpInitError:
		case NetworkEventType.ReceiveError:
		case NetworkEventType.SendError:
			break;
		default:
			break;
		}
	}

	/// <summary>Check the link status</summary>
	private bool CheckConnection()
	{
		// Detecting connection with the server continues
		if (_socket == null || !_socket.Connected)
		{
			return false;
		}
		return true;
	}

	protected virtual void CollectMessage(TcpMessage msg)
	{
		// 把消息放到引擎里，并不进行广播
#if UNITY_WSA || UNITY_ANDROID|| UNITY_IOS ||UNITY_ANDROID
		// 故作保护性的代码，暂未找到正确做法，在iOS异步回调并添加后会接受不到其他任何消息
		lock(_receivedMessages)
		{
#endif
		_receivedMessages.Add(msg);
#if UNITY_WSA || UNITY_ANDROID|| UNITY_IOS||UNITY_ANDROID
		}
#endif
		
	}
	/// <summary> Close the Socket.</summary>
	private void CloseSocket()
	{
		_connected = false;
		
		if (_socket != null)
		{
			try
			{
				if (_socket.Connected)
					_socket.Shutdown(SocketShutdown.Both);
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogError ("CloseSocket Exception["+e.ToString()+"]");
			}
			finally
			{
				_socket.Close();
				_socket = null;
			}
		}
	}

	protected virtual MessageBase GetReciveMessage()
	{
		return TcpMessageFactory.getInstance().getReciveMessage();
	}
	
	/// <summary>Receiving data stream thread function</summary>
	private void ReceiveThread()
	{
		Debug.Log(string.Format("[Thread Start]{0}", AppDomain.GetCurrentThreadId()));
		while (_receiveThreadRunning)
		{
			try {
				if (_socket.Connected && _socket.Available > 0)
				{
					var m = GetReciveMessage() as TcpMessage;
					if (m.decode(_socket))
						CollectMessage(m);
				}		
			}
			catch (System.Exception e) {
				UnityEngine.Debug.LogError (e.ToString());
			}
		}
		Debug.Log("[Thread Stop]");
	}

	/// <inheritdoc />
	public override void HandleMsgProcessException (Exception e)
	{
		Debug.LogError (string.Format("[Network Exception Info][" + GetType () + "]{0}", e.ToString()));
		ExceptionCollector.CollectException(e);
	}

	/// <inheritdoc />
	public override void RecycleMessage (MessageBase message)
	{
		TcpMessageFactory.getInstance().PutToPool(message as TcpMessage);
	}
}
