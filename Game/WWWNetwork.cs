/*
 * Drives HTTP request messages from the main loop. SendMessage starts a request and tracks it in
 * WWWRequest, with curMessage as the latest request whose age is watched. FrameUpdate polls every
 * request: finished ones become received messages, while failed or timed-out ones pass through
 * errorMessageList into needResendList and raise MissConnection. ResendErrorMessage sends the
 * failed ones again. UpdateEcho runs a Normal, Waiting, TimeOut state machine that raises
 * BeginWaiting and EndWaiting once per transition.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// WWW network.
/// 
/// </summary>
public class WWWNetwork : AbstractNetwork
{
	/// <summary>
	/// Echo State
	/// </summary>
	protected enum AckState
	{
		/// <summary>
		/// A request becomes Waiting once its age passes ECHO_SHOW_ALERT_TIME and TimeOut once it
		/// passes ECHO_TIME_OUT.
		/// </summary>
		Normal = 0,
		Waiting
		,TimeOut
	}

	/// <summary>
	/// Echo show alert time.
	/// </summary>
	protected const float ECHO_SHOW_ALERT_TIME = 0.2f;
	
	/// <summary>
	/// Echo time out.
	/// </summary>
	protected const float ECHO_TIME_OUT = 10.0f;

	/// <summary>
	/// The current WWW Message
	/// </summary>
	private WWWMessage curMessage;

	/// <summary>
	/// Current ack state
	/// </summary>
	protected AckState curState;
	
	/// <summary>
	/// Previous ack state
	/// </summary>
	protected AckState prevState;

	/// <summary>
	/// A collection of current WWW request.
	/// </summary>
	protected List<WWWMessage> WWWRequest = new List<WWWMessage>();

	/// <summary>
	/// A collection of erroneous message .
	/// </summary>
	protected List<WWWMessage> errorMessageList = new List<WWWMessage>();

	/// <summary>
	/// The need resend list.
	/// </summary>
	protected List<WWWMessage> needResendList = new List<WWWMessage>();
	
	private  WWWNetwork () : base()
	{
  	}
	
	private static WWWNetwork _instance = null;
	
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <returns>
	/// The instance.
	/// </returns>
	public static WWWNetwork GetInstance()
	{
		if (_instance == null)
		{
			_instance = new WWWNetwork();
		}
		return _instance;
	}

	/// <inheritdoc />
	public override void SendMessage(MessageBase message)
	{
		// 为了不报错到是否Waiting，所以不能直接初始化为Normal 
		prevState = AckState.Normal;
		// Both states start at Normal, so no stale transition fires for the new request.
		curState = AckState.Normal;
		WWWMessage m = message as WWWMessage;
		try
		{
			m.Send();
			// The message is tracked only if Send and OnSent both succeed. If either throws, it
			// goes to the error list and is reported on the next FrameUpdate.
			m.OnSent();
			WWWRequest.Add(m);
			// Only the most recent request's age drives the waiting alert.
			curMessage = m;
		}
		catch(Exception)
		{
			Debug.LogError("SendMessage ["+m.commandId+"]");
			errorMessageList.Add(m);
		}
	}

	/// <inheritdoc />
	public override void HandleMsgProcessException (Exception e)
	{
		Debug.LogError (e.ToString ());
	}

	/// <inheritdoc />
	public override void RecycleMessage (MessageBase message)
	{
		Debug.LogWarning ("RecycleMessage WWWMessage");
		WWWMessage m = message as WWWMessage;
		WWWRequest.Remove(m);
		m.Dispose();
		WWWMsgFactory.GetInstance().PutToPool(m);
	}

	/// <inheritdoc />
	protected override bool CanProcessCheck ()
	{
		return true;
	}

	/// <inheritdoc />
	public override void  FrameUpdate(float deltaTime)
	{
		// A completed request stays in WWWRequest until RecycleMessage removes it.
		foreach(var request in WWWRequest)
		{
			if( request.Error )
			{
				// Collected here rather than removed now, because removing from WWWRequest inside
				// this foreach would throw InvalidOperationException.
				errorMessageList.Add( request );
				curMessage = null;
			}
			else if( request.Done )
			{
				// Loads the response into the message before it is queued for processing.
				request.ResetBufferIndex ();
				_receivedMessages.Add( request );
				curMessage = null;
				// Returning to Normal lets UpdateEcho raise EndWaiting if the Waiting alert was
				// showing.
				ChangeNetworkState(AckState.Normal);
			}
		}
		UpdateEcho ();

		// A timeout found by UpdateEcho just above also lands in errorMessageList, so it is
		// reported here in the same frame.
		if( errorMessageList.Count > 0 )
		{
			// WWW messages return may fail and throw a disconnection notice. 
			InvokeOnNetworkEvent(NetworkEventType.MissConnection, null);
		}
		
		foreach( var request in errorMessageList )
		{
			Debug.LogError(request.ErrorInfo);
			// Failed requests leave the polling list and wait in needResendList until
			// ResendErrorMessage is called.
			WWWRequest.Remove( request );
			needResendList.Add( request );
		}
		errorMessageList.Clear();

		base.FrameUpdate (deltaTime);
	}
	
	public override void ResendErrorMessage()
	{
		Debug.Log("ResendErrorMessage");
		foreach(var m in needResendList)
		{
			// SendMessage builds a new WWW from the message's current buffer and puts it back into
			// WWWRequest. A second failure sends it down the error path again.
			SendMessage(m);
		}
		// SendMessage never adds to needResendList, so iterating and then clearing is consistent.
		needResendList.Clear();
	}
	
	/// <summary>
	/// Changes the state of the network.
	/// </summary>
	protected void ChangeNetworkState(AckState newState)
	{
		// Repeating the current state leaves prevState untouched, which keeps UpdateEcho's
		// transition checks from seeing a change that did not happen.
		if (curState == newState)
			return;
		
		prevState = curState;
		curState = newState;
	}
	
	/// <summary>
	/// Updates the ack show .
	/// Show the Ack pic when there's some time no response from server to client
	/// </summary>
	protected void UpdateEcho()
	{
		switch (curState)
		{
		case AckState.Normal:
			// Example: a request sent at 5.0s is 0.3s old at 5.3s, which exceeds 0.2, so the state
			// becomes Waiting.
			if (curMessage != null && (Time.time - curMessage.SentTime) > ECHO_SHOW_ALERT_TIME)
			{
				ChangeNetworkState(AckState.Waiting);
				Debug.Log("ChangeNetworkState Waiting ["+curMessage.commandId+"]["+Time.time+"]["+curMessage.SentTime+"]["+(Time.time - curMessage.SentTime)+"]");
			}
			break;
		case AckState.Waiting:
			// Continuing the example: after 15.0s the age exceeds 10, so the state becomes
			// TimeOut.
			if (curMessage != null && (Time.time - curMessage.SentTime) > ECHO_TIME_OUT)
			{
				ChangeNetworkState(AckState.TimeOut);
			}
			break;
		default:
			break;
		}
		
		// Each block fires its events once, then sets prevState to curState so the same transition
		// is not reported again next frame.
		if (curState == AckState.Waiting && prevState == AckState.Normal)
		{
			prevState = curState;
			InvokeOnNetworkEvent(NetworkEventType.BeginWaiting, null);
		}
		if (curState == AckState.Normal && prevState == AckState.Waiting)
		{
			prevState = curState;
			InvokeOnNetworkEvent(NetworkEventType.EndWaiting, null);
		}
		if (curState == AckState.TimeOut && prevState == AckState.Waiting)
		{
			prevState = curState;
			// The timed-out request joins the error list, so FrameUpdate moves it to
			// needResendList in the same frame.
			errorMessageList.Add(curMessage);
			curMessage = null;
			InvokeOnNetworkEvent(NetworkEventType.EndWaiting, null);
			InvokeOnNetworkEvent(NetworkEventType.MissConnection, null);
		}
		// Reached when any tracked request completes after a timeout was reported.
		if (curState == AckState.Normal && prevState == AckState.TimeOut)
		{
			prevState = curState;
			InvokeOnNetworkEvent(NetworkEventType.EndWaiting, null);
		}
	}
}
