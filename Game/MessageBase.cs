/*
 * Adds a command id and a send time to the pooled byte buffer that every message builds on. OnSent
 * stamps Unity's Time.time; the acknowledged TCP network measures echo delays from this value.
 */
using UnityEngine;

/// <summary>
/// 消息
/// </summary>
public class MessageBase : MessageIoBuffer
{
    protected short _commandId;
    protected float _sentTime;

    public MessageBase()
    {
    }

    public float SentTime
    {
        get {return _sentTime;}
    }

    public virtual short commandId
    {
        get { return _commandId; }
        set { _commandId = value; }
    }

    public virtual void Init(short cmdId)
    {
        _commandId = cmdId;
    }

    /// <summary>
    /// 消息已发送
    /// </summary>
    public virtual void OnSent()
    {
        _sentTime = Time.time;
    }
}
