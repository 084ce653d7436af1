/*
 * Tracks HTTP messages in flight and sorts them once per frame by the flags their callbacks set.
 * Finished messages go to _receivedMessages for the base class to process. Failed messages raise
 * one MissConnection event and wait in needResendList until ResendErrorMessage sends them again.
 * RecycleMessage is the exit path: it stops tracking a message, clears its references and returns
 * it to the factory's pool.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Http发送方式
/// </summary>
public class HttpNetwork : AbstractNetwork
{
    /// <summary>
    /// Messages that have been sent and are neither recycled nor failed; FrameUpdate scans this
    /// list every frame.
    /// </summary>
    protected List<HttpMessage> WWWRequest = new List<HttpMessage>();

    //发送及接受错误信息
    protected List<HttpMessage> errorMessageList = new List<HttpMessage>();

    /// <summary>
    /// Failed messages waiting for ResendErrorMessage; each is sent again with the buffer contents
    /// it already holds.
    /// </summary>
    protected List<HttpMessage> needResendList = new List<HttpMessage>();

    private HttpNetwork()
    {

    }

    static HttpNetwork _instance = null;

    public static HttpNetwork GetInstance()
    {
        if (_instance == null)
        {
            _instance = new HttpNetwork();
        }
        return _instance;
    }

    public override void SendMessage(MessageBase message)
    {
        HttpMessage hMessage = message as HttpMessage;
        try
        {
            // A message is tracked only if Send did not throw. A message whose send throws goes
            // straight to the error list and is handled on the next FrameUpdate.
            hMessage.Send();
            WWWRequest.Add(hMessage);
        }
        catch
        {
            errorMessageList.Add(hMessage);
        }
    }

    /// <summary>
    ///处理消息分发异常
    /// </summary>
    public override void HandleMsgProcessException(Exception e)
    {
        Debug.LogError(e.ToString());
    }

    /// <summary>
    /// 回收
    /// </summary>
    /// <param name="message"></param>
    public override void RecycleMessage(MessageBase message)
    {
        HttpMessage msg = message as HttpMessage;
        WWWRequest.Remove(msg);
        msg.Dispose();
        HttpMsgFactory.GetInstance().PutToPool(msg);
    }

    protected override bool CanProcessCheck()
    {
        return true;
    }

    public override void FrameUpdate(float deltaTime)
    {
        foreach (HttpMessage message in WWWRequest)
        {
            // Error is checked before Done because a failed response sets both flags.
            if (message.Error)
            {
                errorMessageList.Add(message);
            }
            else
                if (message.Done)
                {
                    _receivedMessages.Add(message);
                }
        }

        // Raises a single MissConnection event per frame, however many messages failed.
        if (errorMessageList.Count > 0)
        {
            InvokeOnNetworkEvent(NetworkEventType.MissConnection,null);
        }

        //处理错误
        foreach (HttpMessage message in errorMessageList)
        {
            Debug.LogError(message.ErrorInfo);
            // Removal happens in this second loop because WWWRequest cannot be changed while the
            // first foreach is enumerating it.
            WWWRequest.Remove(message);
            needResendList.Add(message);
        }

        errorMessageList.Clear();

        base.FrameUpdate(deltaTime);
    }

    public override void ResendErrorMessage()
    {
        Debug.Log("ResendErrorMessage");
        foreach (HttpMessage message in needResendList)
        {
            SendMessage(message);
        }

        // SendMessage never touches needResendList, so the loop enumerates it unchanged before it
        // is cleared here.
        needResendList.Clear();
    }

}
