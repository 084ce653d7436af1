/*
 * Sends one message as an HTTP POST and collects the reply on thread-pool callbacks, while the
 * game thread polls Done and Error. Send opens the request stream asynchronously.
 * GetRequestStreamCallback then writes a two-byte big-endian command id followed by the first
 * bufferIndex bytes of the buffer, and starts the response read. ResponseCallback copies the whole
 * reply into the buffer through setData, so it can be parsed from index zero. Each asynchronous
 * step has a registered wait that aborts the request if the step is not complete in time: 15000 ms
 * for the stream and 5000 ms for the response. The fields _done and _httpEx are written on pool
 * threads and read on the main thread.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Threading;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Http发送信息
/// </summary>
public class HttpMessage : MessageBase
{
    private HttpWebRequest hwreq;
    private HttpWebResponse hwresp;
    private Exception _httpEx;
    private string _wwwUrl;
    private bool _done;

    public HttpMessage()
    {
    }

    /// <summary>
    /// Clears the completion and error flags so a pooled object starts fresh; the URL and request
    /// fields are kept.
    /// </summary>
    public override void POReset()
    {
        base.POReset();
        _done = false;
        _httpEx = null;
    }

    public bool Done
    {
        get { return _done; }
    }

    public bool Error
    {
        get
        {
            return _httpEx != null;
        }
    }

    public string ErrorInfo
    {
        get
        {
            if (_httpEx != null)
                return _httpEx.ToString();
            else
                return null;
        }
    }
    public override void InitAsSendMessage()
    {
        // The URL is read when the buffer is initialised, so changing the configured server
        // affects only messages initialised afterwards.
        _wwwUrl = NetworkConfig.HttpAddress;
        base.InitAsSendMessage();
    }

    /// <summary>
    /// Errors raised while creating or starting the request are logged and rethrown;
    /// HttpNetwork.SendMessage catches them and moves the message to its error list.
    /// </summary>
    public void Send()
    {
        _httpEx = null;
        _done = false;
        try
        {
            hwreq = WebRequest.Create(_wwwUrl) as HttpWebRequest;
            hwreq.Method = "POST";
            hwreq.ContentType = "application/octet-stream";
            IAsyncResult hReq = hwreq.BeginGetRequestStream(new AsyncCallback(GetRequestStreamCallback), hwreq);
            // The wait runs once, because executeOnlyOnce is true. It fires when the stream
            // becomes ready or after 15000 ms, and only the timed-out case aborts the request.
            ThreadPool.RegisterWaitForSingleObject(hReq.AsyncWaitHandle, new WaitOrTimerCallback(TimeoutCallback), hwreq, 15000, true);
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            throw e;
        }
    }

    void GetRequestStreamCallback(IAsyncResult asynchronousResult)
    {
        try
        {
        HttpWebRequest bwreq = (HttpWebRequest)asynchronousResult.AsyncState;
        Stream newStream = bwreq.EndGetRequestStream(asynchronousResult);

        List<byte> sendBytes = new List<byte>();
        byte[] msgBody = new byte[bufferIndex];
        Array.ConstrainedCopy(buffer, 0, msgBody, 0, bufferIndex);

        // Example: commandId 0x0102 puts the bytes 0x01 and 0x02 ahead of the body.
        sendBytes.Add((byte)((0xff00 & commandId) >> 8));
        sendBytes.Add((byte)(0xff & commandId));
        sendBytes.AddRange(msgBody);

        newStream.Write(sendBytes.ToArray(), 0, sendBytes.Count);
        newStream.Close();

        // The response read starts only after the body is written and the stream closed.
        IAsyncResult hResp = hwreq.BeginGetResponse(new AsyncCallback(ResponseCallback), hwreq);
        ThreadPool.RegisterWaitForSingleObject(hResp.AsyncWaitHandle, new WaitOrTimerCallback(TimeoutCallback), hwreq, 5000, true);
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            _httpEx = e;
            _done = true;
        }
    }

    void ResponseCallback(IAsyncResult ar)
    {
        Debug.LogWarning("Http Message ResponseCallback");
        try
        {
            HttpWebRequest wreq = (HttpWebRequest)ar.AsyncState;
            HttpWebResponse wresp = wreq.EndGetResponse(ar) as HttpWebResponse;
            Stream resStream = wresp.GetResponseStream();
            MemoryStream responseStream = new MemoryStream();
            byte[] readBuf = new byte[4096];
            int readCount;
            while ((readCount = resStream.Read(readBuf, 0, readBuf.Length)) > 0)
                responseStream.Write(readBuf, 0, readCount);

            byte[] tempByte = responseStream.ToArray();
            setData(tempByte);

            wresp.Close();
            resStream.Close();
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            _httpEx = e;
        }

        // _done is set after both success and failure, so callers must check Error as well as
        // Done.
        _done = true;
    }

    void TimeoutCallback(object state, bool timedOut)
    {
        Debug.Log("TimeoutCallback[" + timedOut + "]");
        if (timedOut)
        {
            HttpWebRequest request = state as HttpWebRequest;
            if (request != null)
            {
                request.Abort();
            }
            // A timeout records an error but does not set _done. The abort makes the pending End
            // call throw, so that callback's catch branch also runs.
            _httpEx = new WebException("Http Time Out");
        }
    }

    /// <summary>
    /// Drops the references to the exception, response and request so a pooled object holds none of
    /// them; nothing is closed here.
    /// </summary>
    public void Dispose()
    {
        if (_httpEx != null)
        {
            _httpEx = null;
        }

        if (hwresp != null)
        {
            hwresp = null;
        }

        if (hwreq != null)
        {
            hwreq = null;
        }
    }
}
