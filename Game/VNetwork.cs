/*
 * Virtual server side of the plain offline loopback, the mirror of OfflineNetwork. SendMessage
 * rewinds an OfflineMessage and hands the same object to OfflineNetwork's received list, while
 * OfflineNetwork delivers requests here through PushMessage.
 */
using System;
using UnityEngine;

/// <inheritdoc />
/// <summary>
/// Virtual server engine
/// </summary>
public class VNetwork : AbstractNetwork
{
	private VNetwork() : base()
	{
	}

	private static volatile VNetwork _instance = null;
	private static readonly object _lockHelper = new object();
	public static VNetwork GetInstance()
	{
		if (_instance == null)
		{
			lock(_lockHelper)
			{
				if (_instance == null)
				{
					_instance = new VNetwork();
				}
			}
		}
		return _instance;
	}

	public void PushMessage(MessageBase message)
	{
		Debug.Log("VNetwork PushMessage["+message.commandId+"]");

		//Network should push message to dispatch stream .replace by add for unity Behaviour should run in main thread;
		_receivedMessages.Add(message);

	}

	public override void SendMessage(MessageBase message)
	{
		// message must be an OfflineMessage, or the null result of the cast throws on the next
		// line.
		OfflineMessage offlineMsg = message as OfflineMessage;
		// 重置读取缓存
		offlineMsg.ResetBufferIndex();
		OfflineNetwork.GetInstance().PushMessage(offlineMsg);
	}
	public override void HandleMsgProcessException (Exception e)
	{
		Debug.LogError (string.Format("[Network Exception Info]{0}", e.ToString()));
	}
	public override void RecycleMessage (MessageBase message)
	{
		// Returned to the offline pool that both sides of the loopback share.
		OfflineMessageFactory.GetInstance().PutToPool(message as OfflineMessage);
	}
	protected override bool CanProcessCheck ()
	{
		return true;
	}

}
