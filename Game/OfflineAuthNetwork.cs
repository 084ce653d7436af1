/*
 * Client end of the offline authentication loopback. Messages sent here skip any socket and go
 * straight into VAuthNetwork's received list, while VAuthNetwork pushes its replies back in
 * through PushMessage. Message objects are drawn from OfflineMessageFactory's pool and returned to
 * it.
 */
using System;
using UnityEngine;

/// <summary>
/// The offline virtual server engine
/// </summary>
public class OfflineAuthNetwork : AbstractNetwork
{
	private OfflineAuthNetwork() : base()
	{
  	}
	
	private static volatile OfflineAuthNetwork _instance = null;
	private static readonly object _lockHelper = new object();
	public static OfflineAuthNetwork GetInstance()
	{
		if (_instance == null)
		{
			lock(_lockHelper)
			{
				if (_instance == null)
				{
					_instance = new OfflineAuthNetwork();
				}
			}
		}
		return _instance;
	}
	
	public void PushMessage(MessageBase message)
	{
		// message must be non-null, because its commandId is read for the log before it is queued.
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
		// Anything other than an OfflineMessage is dropped without a log and is not recycled.
		OfflineMessage offlineMsg = message as OfflineMessage;
		if (offlineMsg == null){
			return;
		}
		// 重置读取缓存
		offlineMsg.ResetBufferIndex();
		// The same object is handed to VAuthNetwork, not a copy.
		VAuthNetwork.GetInstance().PushMessage(offlineMsg);
	}

	/// <summary>
	/// 处理消息中出现的异常
	/// </summary>
	/// <param name='e'>
	/// E.
	/// </param>
	public override void HandleMsgProcessException (Exception e)
	{
		Debug.LogError (string.Format("[Network Exception Info]{0}", e.ToString()));
	}

	/// <summary>
	/// 回收消息
	/// </summary>
	/// <param name='message'>
	/// Message.
	/// </param>
	public override void RecycleMessage (MessageBase message)
	{
		OfflineMessageFactory.GetInstance().PutToPool(message as OfflineMessage);
	}

	protected override bool CanProcessCheck ()
	{
		// There is no connection to lose, so processing is never held back.
		return true;
	}
	
	public override void Startup(object param)
    {
		Debug.Log(" OfflineAuthNetwork Startup");
        base.Startup(param);
    }
}
