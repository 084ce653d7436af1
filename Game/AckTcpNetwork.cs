/*
 * Adds delivery tracking to TcpNetwork: each sent message is cached by session id until a received
 * message with the same session id and command id arrives. Every frame, the age of the oldest
 * outstanding message drives a small state machine. Past 0.2 s it raises BeginWaiting. Past 5 s it
 * moves all outstanding messages to a resend list, disconnects and raises MissConnection. After a
 * reconnect, OnConnected resets the state and ResendCachedMessages sends the saved messages again;
 * Startup must run first, because it creates the collections these steps use.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// 带回复确认及重试机制的TCP网络类
/// </summary>
public class AckTcpNetwork : TcpNetwork
{
	#region Const
	/// <summary>
	/// Both values are seconds, compared with Time.time minus the send time; a message sent at 10.0
	/// moves the state to Waiting after 10.2 and to TimeOut after 15.0.
	/// </summary>
	protected const float ECHO_SHOW_ALERT_TIME = 0.2f;
	protected const float ECHO_TIME_OUT = 5f;
	#endregion
	
	#region Enum Const
	protected enum AckState
	{
		Normal,
		Waiting,
		TimeOut
	}
	#endregion
	
	#region Protected Members
	/// <summary>
	/// Outstanding messages keyed by session id; an entry is removed on a matching reply, and the
	/// whole cache is emptied on disconnect.
	/// </summary>
	protected Dictionary<short, AckTcpMessage> _sentMessageDic;
    protected AckTcpMessage oldestSentMessage;
	protected List<AckTcpMessage> resendMessageList;
	/// <summary>
	/// prevState trails curState until UpdateEcho has raised the events for a change; each event
	/// block then copies curState into prevState, so every transition fires only once.
	/// </summary>
	protected AckState curState;
	protected AckState prevState;
	#endregion
		
	#region Constructors
	public AckTcpNetwork()
	{
		
	}

	private static volatile AckTcpNetwork _instance = null;
	private static readonly object _lockHelper = new object();
	public static AckTcpNetwork GetInstance()
	{
		if(_instance == null)
		{
			lock(_lockHelper)
			{
				if(_instance == null)
				{
					_instance = new AckTcpNetwork();   
				}
			}
		}
		return _instance;
	}
	#endregion
	
	#region Public Methods
	public override void Startup(object param)
	{
		base.Startup(param);
		_sentMessageDic = new Dictionary<short, AckTcpMessage>();
        resendMessageList= new List<AckTcpMessage>();
	}
	#endregion
	
	#region Protected Methods
	protected void ChangeNetworkState(AckState newState)
	{
		// Setting the same state again keeps prevState, so a transition is never reported twice.
		if(curState == newState)
		{
			return ;
		}
		prevState = curState;
		curState = newState;
	}
	
	protected void UpdateEcho()
	{
		// Makes at most one step per call; TimeOut has no case here, so it stays until a reply or
		// OnConnected resets it.
		switch(curState)
		{
			case AckState.Normal :
				if(this.oldestSentMessage != null)
				{
					if(Time.time-this.oldestSentMessage.SentTime > ECHO_SHOW_ALERT_TIME)
					{
						ChangeNetworkState(AckState.Waiting);
                        Debug.Log("ChangeNetworkState Waiting [" + this.oldestSentMessage.commandId + "][" + Time.time + "][" + this.oldestSentMessage.SentTime + "][" + (Time.time - this.oldestSentMessage.SentTime) + "]");
					}
				}
			break;
			
			case AckState.Waiting :
				if(this.oldestSentMessage != null)
				{
					if(Time.time-this.oldestSentMessage.SentTime > ECHO_TIME_OUT)
					{
						ChangeNetworkState(AckState.TimeOut);	
					}
				}
			break;
		}
		
		// begin waiting
		if( curState == AckState.Waiting && prevState == AckState.Normal)
		{
			prevState = curState;
			InvokeOnNetworkEvent(NetworkEventType.BeginWaiting);
            Debug.LogWarning("Echo Message waiting[" + this.oldestSentMessage.commandId + "][" + this.oldestSentMessage.SessionId + "][" + (Time.time - this.oldestSentMessage.SentTime) + "]");
            InvokeOnNetworkEvent(NetworkEventType.ShowTextAlert, "Echo Message waiting[" + this.oldestSentMessage.commandId + "][" + (Time.time - this.oldestSentMessage.SentTime) + "]");
		}
		
		// end waiting
		if(curState == AckState.Normal && prevState == AckState.Waiting)
		{
			prevState = curState;
			InvokeOnNetworkEvent(NetworkEventType.EndWaiting);	
		}
		
		// time out
		if(curState == AckState.TimeOut && prevState == AckState.Waiting)
		{
			prevState = curState;
            Debug.LogWarning("Echo Message TimeOut[" + this.oldestSentMessage.commandId + "][" + this.oldestSentMessage.SessionId + "][" + (Time.time - this.oldestSentMessage.SentTime) + "]");
            InvokeOnNetworkEvent(NetworkEventType.ShowTextAlert, "Echo Message TimeOut[" + this.oldestSentMessage.commandId + "][" + (Time.time - this.oldestSentMessage.SentTime) + "]");
			// Outstanding messages are copied for resending before Disconnect, because Disconnect
			// empties the cache.
			resendMessageList.Clear();
			resendMessageList.AddRange(_sentMessageDic.Values);
			_sentMessageDic.Clear();
            this.oldestSentMessage = null;
			Disconnect();
			InvokeOnNetworkEvent(NetworkEventType.EndWaiting);
			InvokeOnNetworkEvent(NetworkEventType.MissConnection);
		}
		
		// back to normal
		if(curState == AckState.Normal && prevState == AckState.TimeOut)
		{
			prevState = curState;		
			InvokeOnNetworkEvent(NetworkEventType.EndWaiting);	
		}		
	}
	
	protected  void CacheSendMessage(AckTcpMessage message)
	{
        Debug.Log("CacheSendMessage [" + message.commandId + "][" + message.SessionId + "]");

        // The first message cached while none is outstanding becomes the oldest; later sends leave
        // it in place.
        if (this.oldestSentMessage == null)
        {
            Debug.Log("set oldest meesge");
            this.oldestSentMessage = message;
        }
		
		// 存入备份
		try
		{
			// Dictionary.Add throws on a repeated session id; the error is logged and the message
			// cached first stays.
			_sentMessageDic.Add(message.SessionId, message);	
		}
		catch(Exception e)
		{
			Debug.LogError(e.ToString());
		}
	}
	
	protected void TryPopSentMessage(AckTcpMessage receiveMessage)
	{
        if (receiveMessage.SessionId < 0)
        {
            return;
        }
		if(this._sentMessageDic.ContainsKey(receiveMessage.SessionId))
		{
			AckTcpMessage sentMessage = this._sentMessageDic[receiveMessage.SessionId];
			// A reply with the right session id but a different command id leaves the sent message
			// cached, so it still counts toward the timeout.
			if(sentMessage.commandId == receiveMessage.commandId)
			{
				this._sentMessageDic.Remove(receiveMessage.SessionId);	
				UpdateOldest(sentMessage);
				// Acknowledged messages are returned to the factory pool.
				AckTcpMessageFactory.GetInstance().PutToPool(sentMessage);
				if(this.curState != AckState.Normal)
				{
					// Any reply that clears a message returns the state to Normal, and the next
					// UpdateEcho then raises EndWaiting.
					ChangeNetworkState(AckState.Normal);
				}
			}
			else
			{
			}
		}
		else
		{
            Debug.LogWarning("Received Message [" + receiveMessage.commandId + "][" + receiveMessage.SessionId + "]DID NOT Sent");
		}
	}

    protected void UpdateOldest(AckTcpMessage sentMessage)
    {
        // Rescans only when the removed message was the oldest; it picks the smallest SentTime
        // among the remaining messages, or null when none remain.
        if (sentMessage == this.oldestSentMessage)
        {
            this.oldestSentMessage = null;
            foreach (AckTcpMessage message in this._sentMessageDic.Values)
            {
                if (this.oldestSentMessage == null)
                {
                    this.oldestSentMessage = message;
                }
                else
                {
                    if (this.oldestSentMessage.SentTime > message.SentTime)
                    {
                        this.oldestSentMessage = message;
                    }
                }
            }
            if (oldestSentMessage != null)
            {
                Debug.Log("UpdateOldest  [" + this.oldestSentMessage.commandId + "][" + this.oldestSentMessage.GetHashCode() + "]");
            }
            else 
            {
                Debug.Log("UpdateOldest[NULL]");
            }
        }
    }
	#endregion
	
	#region Event Methods
	
	protected override void OnConnected ()
	{
		base.OnConnected ();
		// Both states are set directly, so a reconnect raises no EndWaiting.
		curState = AckState.Normal;
		prevState = AckState.Normal;
        this.oldestSentMessage = null;
	}
	
	public override void Disconnect ()
	{
		base.Disconnect();
		_sentMessageDic.Clear();
	}
	
	public void ResendCachedMessages()
	{
        Debug.Log("ResendCachedMessages [" + this._connected + "][" + resendMessageList.Count + "]");
		// When not connected the list is kept, so a later call can still resend it.
		if(this._connected)
		{
            string msg = string.Empty;
			foreach(AckTcpMessage message in resendMessageList)
			{
                // Messages with command id 1 or 71 are left out of the resend.
                if (message.commandId == 1 || message.commandId == 71)
                {
                    continue;
                }
                Debug.Log("SendMessage [" + message.commandId + "]");
                msg += message.commandId;
                msg += ",";
				// SendMessage caches each message again, so resent messages are tracked for
				// acknowledgement just like new ones.
				SendMessage(message);
            }
            InvokeOnNetworkEvent(NetworkEventType.ShowTextAlert, "ResendCachedMessages [" + this._connected + "][" + resendMessageList.Count + "][" + msg + "]");
			resendMessageList.Clear();
		}
	}
	#endregion
	
	#region Override Methods
	public override void FrameUpdate(float deltaTime)
	{		
		// Received messages, and the acknowledgements they carry, are handled before the timeout
		// check, so a reply arriving in this frame prevents a timeout.
		base.FrameUpdate(deltaTime);
		if(this._connected)
		{
			try
			{
				UpdateEcho();	
			}
			catch (Exception)
			{
				// Any exception from the state machine is treated as a lost connection.
				this._receiveThreadError = NetworkEventType.MissConnection;
				this._receiveThreadRunning = false;
				Disconnect();
					
			}
		}
	}
	
	public override void SendMessage(MessageBase message)
	{
		AckTcpMessage tcpMessage = message as AckTcpMessage;
		if(tcpMessage == null)
		{		
            Debug.LogWarning("Try Send invalid message [" + message + "]");
			return ;
		}
        try
        {
            if (this._connected)
            {
                tcpMessage.encode(_socket);
                tcpMessage.OnSent();
            }
            else
            {
                Debug.LogError("TCP is NOT Connected!!");
                InvokeOnNetworkEvent(NetworkEventType.MissConnection);
            }
            // The message is cached even when not connected, so it counts as outstanding and can
            // be resent.
            CacheSendMessage(tcpMessage);
            return;
        }
        catch (Exception e)
        {
            // Socket failures report SendError first; every failure then reports MissConnection,
            // and the message is still cached.
            if (e is SocketException)
            {
                DispatchErrorEvent(NetworkEventType.SendError, e, true);
                Debug.LogError(e.ToString());
            }
            else
            {
                Debug.LogError(e.ToString());
            }
            DispatchErrorEvent(NetworkEventType.MissConnection, null, true);
            CacheSendMessage(tcpMessage);
            return; 
        }
        finally
        {
        }		
		
	}
	
	protected override List<MessageBase> CopyMessages()
	{
		List<MessageBase> copiedList = new List<MessageBase>(_receivedMessages);
		foreach(MessageBase msg in copiedList)
		{
			// Every received message is matched against the sent cache before the listeners see
			// it.
			TryPopSentMessage(msg as AckTcpMessage);	
		}
		
		_receivedMessages.Clear();
		return copiedList;
	}
	
	#region Overrided Factory Methods
	
    protected override MessageBase GetReciveMessage()
    {
        return AckTcpMessageFactory.GetInstance().getReciveMessage();
    }

	#endregion
	#endregion
	
	
}
