/*
 * Client end of the plain offline loopback, paired with VNetwork. SendMessage rewinds each
 * OfflineMessage and hands that object straight to VNetwork's received list, and VNetwork replies
 * through PushMessage. No socket or serialization is involved.
 */
using System;
using UnityEngine;

/// <inheritdoc />
/// <summary>
/// The offline virtual server engine
/// </summary>
public class OfflineNetwork : AbstractNetwork
{
	private OfflineNetwork() : base()
	{
  	}
	
	private static volatile OfflineNetwork _instance = null;
	private static readonly object _lockHelper = new object();
	public static OfflineNetwork GetInstance()
	{
		if (_instance == null)
		{
			lock(_lockHelper)
			{
				if (_instance == null)
				{
					_instance = new OfflineNetwork();
				}
			}
		}
		return _instance;
	}

	public void PushMessage(MessageBase message)
	{
		Debug.Log("OffLine Network PushMessage ["+message.commandId+"]");

		//Network should push message to dispatch stream .replace by add for unity Behaviour should run in main thread;
		_receivedMessages.Add(message);
	}

	/// <summary>
	/// 发送消息，对消息中buffer的bufferIndex进行重置
	/// </summary>
	/// <param name='message'>
	/// Message.
	/// </param>
	public override void SendMessage(MessageBase message)
	{
		OfflineMessage offlineMsg = message as OfflineMessage;
		// A message that is not an OfflineMessage returns here without being recycled.
		if (offlineMsg == null){
			return;
		}
		// 重置读取缓存
		offlineMsg.ResetBufferIndex();
		// The object itself is passed on, not a copy.
		VNetwork.GetInstance().PushMessage(offlineMsg);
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
		// Always ready, because there is no connection state to check.
		return true;
	}
	
	public override void Startup(object param)
    {
		Debug.Log("Offline Network Startup");
        base.Startup(param);
    }
}
