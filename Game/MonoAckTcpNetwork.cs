/*
 * Sends acknowledged TCP messages one at a time and waits for the server to echo each one by
 * session id before sending the next. SendMessage queues ordinary messages in requestList and
 * sends ignore-listed ones at once. FrameUpdate sends the head of the queue only when curMessage
 * is empty, and CopyMessages releases curMessage when a received message carries the same session
 * id. UpdateEcho turns the wait into a small state machine: after 0.2 s it raises BeginWaiting;
 * after 10 s it disconnects, keeps the unanswered message in cachedMessage for
 * ResendCachedMessages, and raises MissConnection.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

using UnityEngine;



/// <summary>
/// TCP发送方式（带回收确认 && SessionId）
/// </summary>
public class MonoAckTcpNetwork : TcpNetwork
{
    protected const float ECHO_SHOW_ALERT_TIME = .2f;
    protected const float ECHO_TIME_OUT = 10.0f;
    protected const int MAX_REQUEST_COUNT = int.MaxValue;

    protected enum AckState
    {
        Normal,
        Waiting,
        TimeOut
    }

    /// <summary>
    /// Created by Startup; SendMessage and Disconnect both use it, so Startup must run before
    /// either.
    /// </summary>
    protected Queue<MonoAckTcpMessage> requestList;

    //发送缓冲区
    protected MonoAckTcpMessage curMessage = null;

    /// <summary>
    /// The message to resend after reconnecting. It is set on an echo timeout, on a socket send
    /// failure, or when a message is sent while disconnected.
    /// </summary>
    protected MonoAckTcpMessage cachedMessage = null;

    protected AckState curState = AckState.Normal;
    /// <summary>
    /// UpdateEcho compares prevState with curState to fire each transition's events once, then
    /// copies curState over prevState.
    /// </summary>
    protected AckState prevState = AckState.Normal;

    /// <summary>
    /// Command ids that are sent without queueing and without waiting for an echo.
    /// </summary>
    protected List<int> _ignoreEchoMessage = new List<int>();
    protected List<MessageBase> _copyedMessages = new List<MessageBase>();

    private static volatile MonoAckTcpNetwork _instance = null;
    private static readonly object _lockHelper = new object();

    public MonoAckTcpNetwork()
    {

    }

    public static MonoAckTcpNetwork GetInstance()
    {
        if (_instance == null)
        {
            lock (_lockHelper)
            {
                if (_instance == null)
                {
                    _instance = new MonoAckTcpNetwork();
                }
            }
        }
        return _instance;
    }

    protected void ChangeNetworkState(AckState newState)
    {
        // Skipping repeats keeps prevState pointing at the state before the last real change.
        if (curState == newState) return;
        prevState = curState;
        curState = newState;
    }

    protected void UpdateEcho()
    {
        switch (curState)
        {
            case AckState.Normal:
                // Time.time minus SentTime is the number of seconds since OnSent. Example: a
                // message sent at 5.0 has waited 0.3 s at 5.3, which exceeds 0.2, so the state
                // becomes Waiting.
                if (curMessage != null && (Time.time - curMessage.SentTime > ECHO_SHOW_ALERT_TIME))
                {
                    ChangeNetworkState(AckState.Waiting);
                    Debug.Log("ChangeNetworkState Waiting [" + curMessage.commandId + "]["+Time.time+"]["+curMessage.SentTime+"]["+(Time.time - curMessage.SentTime)+"]");
                }
                break;
            case AckState.Waiting:
                if (curMessage != null && (Time.time - curMessage.SentTime > ECHO_TIME_OUT))
                {
                    ChangeNetworkState(AckState.TimeOut);
                }
                break;
        }

        if (curState == AckState.Waiting && prevState == AckState.Normal)
        {
            prevState = curState;
            InvokeOnNetworkEvent(NetworkEventType.BeginWaiting, null);
            Debug.LogWarning("Echo Message waiting[" + curMessage.commandId + "][" + curMessage.SessionId + "]["+(Time.time - curMessage.SentTime)+"]");
            InvokeOnNetworkEvent(NetworkEventType.ShowTextAlert, "Echo Message waiting[" + curMessage.commandId + "][" + (Time.time - curMessage.SentTime) + "]");
        }

        if (curState == AckState.Normal && prevState == AckState.Waiting)
        {
            prevState = curState;
            InvokeOnNetworkEvent(NetworkEventType.EndWaiting, null);
        }

        if (curState == AckState.TimeOut && prevState == AckState.Waiting)
        {
            prevState = curState;
            Debug.LogWarning("Echo Message TimeOut[" + curMessage.commandId + "][" + curMessage.SessionId + "][" + (Time.time - curMessage.SentTime) + "]");

            InvokeOnNetworkEvent(NetworkEventType.ShowTextAlert, "Echo Message TimeOut[" + curMessage.commandId + "][" + (Time.time - curMessage.SentTime) + "]");

            // Messages with these two command ids are not kept for resending.
            if (curMessage.commandId != 1 && curMessage.commandId != 71)
            {
                cachedMessage = curMessage;
            }
            // Disconnect clears curMessage and the queue, so cachedMessage is the only reference
            // left to the unanswered request.
            Disconnect();

            InvokeOnNetworkEvent(NetworkEventType.EndWaiting, null);
            InvokeOnNetworkEvent(NetworkEventType.MissConnection, null);
        }

        if (curState == AckState.Normal && prevState == AckState.TimeOut)
        {
            prevState = curState;
            InvokeOnNetworkEvent(NetworkEventType.EndWaiting, null);
        }

    }

    /// <summary>
    /// 缓存消息
    /// </summary>
    /// <param name="message"></param>
    protected void CacheSendMessage(MonoAckTcpMessage message)
    {
        // Ignore-listed messages are never tracked, so no echo is awaited for them.
        if (_ignoreEchoMessage.Contains(message.commandId))
        {
            return;
        }
        //防止多次发送
        if (curMessage == null)
        {
            curMessage = message;
        }
        else
        {
            // InternalSend still transmits the message in this case; only the tracking is skipped.
            Debug.LogWarning("Cur Message is Not finished,ignore send");
        }
    }

    /// <summary>
    /// 发送出消息
    /// </summary>
    /// <param name="receiveMessage"></param>
    protected void TryPopSentMessage(MonoAckTcpMessage receiveMessage)
    {
        if (receiveMessage == null || curMessage == null)
        {
            return;
        }

        // A negative session id never releases the pending request.
        if (receiveMessage.SessionId < 0)
        {
            return;
        }

        if (curMessage.SessionId != receiveMessage.SessionId)
        {
            Debug.LogWarning("Received Message [" + receiveMessage.commandId + "][" + receiveMessage.SessionId + "]DID NOT Sent");
            return;
        }

        // The echoed request goes back to the pool here, while the received message itself is
        // returned from CopyMessages for processing.
        MonoAckTcpMessageFactory.GetInstance().PutToPool(curMessage);
        curMessage = null;

        if (curState != AckState.Normal)
        {
            // Going back to Normal lets UpdateEcho raise EndWaiting on its next run.
            ChangeNetworkState(AckState.Normal);
        }
    }

    protected override void OnConnected()
    {
        base.OnConnected();

        curState = AckState.Normal;
        prevState = AckState.Normal;
    }

    /// <summary>
    /// 断开连接，同时会清除所有缓冲
    /// 
    /// </summary>
    public override void Disconnect()
    {
        // Clears the pending request and the queue but not cachedMessage, so ResendCachedMessages
        // can still send it after reconnecting.
        curMessage = null;
        requestList.Clear();
        base.Disconnect();
    }

    /// <summary>
    /// 开启网络
    /// </summary>
    /// <param name="param">1</param>
    public override void Startup(object param)
    {
        base.Startup(param);

        requestList = new Queue<MonoAckTcpMessage>();
    }

    //不需要Echo跟断开的
    public void SetIgnoreEcheMessages(int[] ignoreArray)
    {
        foreach (int code in ignoreArray)
        {
            if (!_ignoreEchoMessage.Contains(code))
            {
                _ignoreEchoMessage.Add(code);
            }
        }
    }

    public void ResendCachedMessages()
    {
        if (_connected)
        {
            // The message goes through SendMessage, which returns at once when cachedMessage is
            // null.
            SendMessage(cachedMessage);
            cachedMessage = null;
        }
    }

    public override void FrameUpdate(float deltaTime)
    {
        base.FrameUpdate(deltaTime);

        if (_connected)
        {
            if (requestList.Count > 0 &&
            curMessage == null)
            {
                // Only one request is in flight at a time: the next one is dequeued only after an
                // echo clears curMessage.
                InternalSend(requestList.Dequeue());
            }

            try
            {
                UpdateEcho();
            }
            catch (Exception)
            {
                // An exception in UpdateEcho is handled as a lost connection: the receive flag is
                // cleared and the socket is disconnected.
                _receiveThreadError = NetworkEventType.MissConnection;
                _receiveThreadRunning = false;
                Disconnect();
            }
        }
    }

    /// <summary>
    /// 发送消息
    /// </summary>
    /// <param name="message"></param>
    public override void SendMessage(MessageBase message)
    {
        if (message == null)
        {
            return;
        }

        MonoAckTcpMessage ackMsg = message as MonoAckTcpMessage;
        if (ackMsg == null)
        {
            Debug.LogWarning("Try Send invalid message [" + message + "]");
            return;
        }

        if (_ignoreEchoMessage.Contains(message.commandId))
        {
            DirectSend(message);
        }
        else
        {
            // MAX_REQUEST_COUNT is int.MaxValue, so this limit is practically never reached.
            if (requestList.Count < MAX_REQUEST_COUNT)
            {
                requestList.Enqueue(ackMsg);
            }
            else
            {
                Debug.LogWarning("Exceed MAX_REQUEST_COUNT,ignore message [" + message.commandId + "]");
            }
        }

        // While disconnected, a non-ignored message is queued and also stored in cachedMessage.
        // Disconnect then clears the queue, so the message survives only as cachedMessage, ready
        // for ResendCachedMessages after the ReConnect event.
        if (!_connected && !_ignoreEchoMessage.Contains(message.commandId))
        {
            cachedMessage = message as MonoAckTcpMessage;
            Disconnect();
            InvokeOnNetworkEvent(NetworkEventType.ReConnect, null);
        }
    }

    /// <summary>
    /// Errors are only logged; ignore-listed messages are never cached for resending.
    /// </summary>
    protected void DirectSend(MessageBase message)
    {
        MonoAckTcpMessage ackMsg = message as MonoAckTcpMessage;
        try
        {
            if (_connected)
            {
                ackMsg.encode(_socket);
                ackMsg.OnSent();
            }
            else
            {
                Debug.LogError("TCP is NOT Connected!!");
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }

    protected void InternalSend(MessageBase message)
    {
        MonoAckTcpMessage ackMsg = message as MonoAckTcpMessage;
        if (ackMsg == null)
        {
            Debug.LogWarning("Try Send invalid message [" + message + "]");
            return;
        }

        try
        {
            // The message is tracked before it is transmitted, so a socket failure below still
            // finds it in curMessage to cache for resending.
            CacheSendMessage(ackMsg);

            if (_connected)
            {
                ackMsg.encode(_socket);
                // Stamps the time from which UpdateEcho measures the wait.
                ackMsg.OnSent();
            }
            else
            {
                Debug.LogError("TCP is NOT Connected!!");
                InvokeOnNetworkEvent(NetworkEventType.MissConnection, null);
            }

        }
        catch (Exception e)
        {
            if (e is SocketException)
            {
                cachedMessage = curMessage;
                if (curMessage != null)
                {
                    DispatchErrorEvent(NetworkEventType.SendError, e, true);
                }
                Debug.LogError(e.ToString());
            }
            else
            {
                Debug.LogError(e.ToString());
            }

            if (cachedMessage != null)
            {
                InvokeOnNetworkEvent(NetworkEventType.ReConnect, null);
            }
        }
        finally
        {

        }
    }

    /// <summary>
    /// Snapshots _receivedMessages into _copyedMessages, empties the original, and releases any
    /// request that a message echoes. The returned list is reused and refilled on the next call.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    protected override List<MessageBase> CopyMessages()
    {
        try
        {
            lock (_lockHelper)
            {
                _copyedMessages.Clear();
                _copyedMessages.AddRange(_receivedMessages);
            }
        }
        catch (Exception r)
        {
            ExceptionCollector.CollectException(new Exception("[CopyMessages]" + r.ToString()));
        }
        _receivedMessages.Clear();
        foreach (MessageBase message in _copyedMessages)
        {
            TryPopSentMessage(message as MonoAckTcpMessage);
        }

        return _copyedMessages;
    }

    protected override MessageBase GetReciveMessage()
    {
        return MonoAckTcpMessageFactory.GetInstance().getReciveMessage();
    }
}
