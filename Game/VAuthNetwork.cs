/*
 * Virtual authentication server side of the offline loopback. Messages sent here are rewound and
 * handed by reference to OfflineAuthNetwork's received list, and OfflineAuthNetwork sends requests
 * back in through PushMessage. No socket is involved and processing is never gated.
 */
using System;
using UnityEngine;

/// <inheritdoc />
/// <summary>
/// Offline mode is to verifying the server engines
/// </summary>
public class VAuthNetwork : AbstractNetwork
{
	private VAuthNetwork() : base()
	{
  	}
	
	private static volatile VAuthNetwork _instance = null;
	private static readonly object _lockHelper = new object();
	public static VAuthNetwork GetInstance()
	{
		if (_instance == null)
		{
			lock(_lockHelper)
			{
				if (_instance == null)
				{
					_instance = new VAuthNetwork();
				}
			}
		}
		return _instance;
	}

	public void PushMessage(MessageBase message)
	{
		Debug.Log("VAuthNetwork PushMessage["+message.commandId+"]");

		//Network should push message to dispatch stream .replace by add for unity Behaviour should run in main thread;
		_receivedMessages.Add(message);

	}

	public override void SendMessage(MessageBase message)
	{
		// message must be an OfflineMessage: otherwise the cast yields null and ResetBufferIndex
		// throws.
		OfflineMessage offlineMsg = message as OfflineMessage;
		// 重置读取缓存
		offlineMsg.ResetBufferIndex();
		OfflineAuthNetwork.GetInstance().PushMessage(offlineMsg);
	}
	public override void HandleMsgProcessException (Exception e)
	{
		Debug.LogError (string.Format("[Network Exception Info]{0}", e.ToString()));
	}
	public override void RecycleMessage (MessageBase message)
	{
		OfflineMessageFactory.GetInstance().PutToPool(message as OfflineMessage);
	}
	protected override bool CanProcessCheck ()
	{
		// There is no connection to check, so this always allows processing.
		return true;
	}
}
