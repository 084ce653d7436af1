/*
 * Keeps a buffer of received messages and, once per frame when the subclass allows it, hands each
 * message to the registered listeners and then recycles it. Subclasses supply the transport: they
 * fill _receivedMessages, implement SendMessage, decide through CanProcessCheck whether a frame
 * may dispatch, and say how messages are recycled and how listener exceptions are handled. Startup
 * registers the object with SDevidedUpdater, and Terminate removes it and drops all listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 抽象网络类，TCP/SocketIO 等网络类的基类
/// 全局的消息管道, 所有的网络消息在这里分发到对应类型的监听器
/// </summary>
public abstract class AbstractNetwork : IUpdateListener, IHFUpdateListener
{
#region Const
#endregion

#region Public Event
    public event NetworkEventDele OnNetworkEvent;
#endregion

#region Protected Members
    /// <summary>
    /// Inbound buffer; CopyMessages empties it as one batch on each dispatch pass.
    /// </summary>
    protected List<MessageBase> _receivedMessages = new List<MessageBase>();
    protected CachedLinkedList<IMessageListener> _messageListenerList = new CachedLinkedList<IMessageListener>();
#endregion

#region Constructors
    protected AbstractNetwork()
    {
    }
#endregion

#region Public Methods
    public void AddMessageListener(IMessageListener listener)
    {
        _messageListenerList.Add(listener);
    }

    public void RemoveMessageListener(IMessageListener listener)
    {
        _messageListenerList.Remove(listener);
    }

    public abstract void SendMessage(MessageBase message);


    /// <summary>
    /// Takes a snapshot and then empties the buffer, so messages appended while the batch is
    /// dispatched wait for the next pass and do not change the list being iterated.
    /// </summary>
    protected virtual List<MessageBase> CopyMessages()
    {
        List<MessageBase> copiedList = new List<MessageBase>(_receivedMessages);
        _receivedMessages.Clear();
        return copiedList;
    }

    /// <summary>
    /// 从消息缓冲队列中，轮询处理完所有消息，根据消息类型分发到各自的监听器
    /// </summary>
    protected void ProcessMessages()
    {
        this._messageListenerList.CacheApply();
        List<MessageBase> copiedList = CopyMessages();
        // Each message has its own try block, so a throwing listener affects only that message.
        // Every path ends in RecycleMessage, whether a listener accepted the message, none did, or
        // one threw.
        foreach (MessageBase msg in copiedList)
        {
            try
            {
                var processed = false;

                // Listeners are asked in list order; the first to return true consumes the
                // message, and later listeners never see it.
                foreach (var listener in this._messageListenerList)
                {
                    if (listener.OnMessage(msg))
                    {
                        processed = true;
                        RecycleMessage(msg);
                        break ;
                    }
                }

                if (!processed)
                {
                    Debug.LogWarning("Recycle Unporcessed Message ["+msg.GetType()+"]["+msg.commandId+"]");
                    RecycleMessage(msg);
                }

            }
            catch (Exception e)
            {
                HandleMsgProcessException(e);
                RecycleMessage(msg);
            }
        }
        return;
    }

    public virtual void Startup(object param = null)
    {
        SDevidedUpdater.AddUpdateListener(this);
    }

    public virtual void Terminate(object param = null)
    {
        _messageListenerList.Clear();
        SDevidedUpdater.RemoveUpdateListener(this);
    }

    public void ClearListeners()
    {
        _messageListenerList.Clear();
    }

    public virtual void ResendErrorMessage()
    {
        
    } 
#endregion
	
    public virtual void FrameUpdate(float deltaTime)
    {
        // When the check fails nothing is copied, so received messages stay buffered until a later
        // frame passes it.
        if (this.CanProcessCheck())
        {
            ProcessMessages();
        }
    }
	
#region Abstract Methods
	public abstract void HandleMsgProcessException (System.Exception e);

    public abstract void RecycleMessage(MessageBase message);

    protected abstract bool CanProcessCheck();
#endregion
	
#region Helper Methods
    protected void InvokeOnNetworkEvent(NetworkEventType eventType, string msg = null)
    {
        // Having no subscribers is allowed; the event is then skipped.
        if (this.OnNetworkEvent != null)
        {
            this.OnNetworkEvent(eventType, msg);
        }
    }
#endregion
}
