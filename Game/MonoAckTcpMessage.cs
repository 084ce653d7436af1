/*
 * Frames a TCP message with a session id so that the network layer can match a server reply to the
 * request it sent. On sending, the header from setHead goes at offset 0, the two session bytes at
 * offset 6 and the body at offset 8; SendMessageLength counts those 8 bytes plus bufferIndex. On
 * receiving, decode reads _reciveHead (total length in bytes 2 to 5, command id in bytes 6 and 7),
 * then the two session bytes, then the body. Every Receive is looped until its byte count is met.
 * The body then goes to setData and through Encrypter.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;

using UnityEngine;

/// <summary>
/// TCP发送方式（带回收确认 && SessionId）
/// 
/// 不保证为空
/// 
/// 确认号示意图
/// 
/// 数据包长度8byte
/// |2byte长度标识|4byte数据包长度|2byte协议号|
/// 
/// 
/// </summary>
public class MonoAckTcpMessage : TcpMessage
{
    protected const short SESSION_ID_LENGTH = 2;

    byte[] _sendSession = new byte[SESSION_ID_LENGTH];

    public MonoAckTcpMessage()
    {
    }

    protected override short SendMessageLength
    {
        get
        {
            // Example: a 10-byte body gives 10 + 6 + 2 = 18 bytes on the wire.
            return (short)(bufferIndex + 6 + SESSION_ID_LENGTH);
        }
    }

    protected override short ReceiveBodyLength
    {
        get
        {
            // The received length counts the header and session bytes too. Example: a length of 30
            // leaves 30 − 8 − 2 = 20 body bytes.
            return (short)(_receiveMessageLength - 8 - SESSION_ID_LENGTH);
        }

    }

    protected void EncodeSessionId()
    {
        _sendSession[0] = (byte)((0xff00 & _sessionId) >> 8);
        _sendSession[1] = (byte)(0xff & _sessionId);
    }

    /// <summary>
    /// Uses the first two bytes of _sendHead as scratch space. A zero-byte read means the peer
    /// closed the connection; the ConnectionReset thrown here becomes false in decode's catch.
    /// </summary>
    void DecodeSessionId(Socket input)
    {
        int receivedLength = 0;
        do
        {
            int read = input.Receive(_sendHead, receivedLength, SESSION_ID_LENGTH - receivedLength, SocketFlags.None);
            if (read == 0) throw new SocketException((int)SocketError.ConnectionReset);
            receivedLength += read;
        } while (receivedLength < SESSION_ID_LENGTH);

        // Example: the bytes 0x00 0x2A give session id 42.
        _sessionId = (short)((_sendHead[0]) << 8 | _sendHead[1]);
    }

    public override byte[] encode()
    {
        try
        {
            setHead( _sessionId);
            EncodeSessionId();

            byte[] bytes = new byte[SendMessageLength];
            _sendHead.CopyTo(bytes, 0);
            _sendSession.CopyTo(bytes, 6);
            buffer.CopyTo(bytes, 6 + SESSION_ID_LENGTH);

            return bytes;
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            return null;
        }

    }

    public override void encode(Socket output)
    {
        try
        {

            setHead(_sessionId);

            EncodeSessionId();

            List<byte> sendBytes = new List<byte>();
            sendBytes.AddRange(_sendHead);
            sendBytes.AddRange(_sendSession);
            // Appends the whole buffer array, but Send transmits only the first SendMessageLength
            // bytes, so the unused space in the buffer is not sent.
            sendBytes.AddRange(buffer);

            output.Send(sendBytes.ToArray(), 0, SendMessageLength, SocketFlags.None);
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            // Rethrown so that the network's send path can react to socket failures.
            throw e;
        }
    }

    public override bool decode(Socket input)
    {
        try
        {
            int receivedLength = 0;
            do
            {
                int read = input.Receive(_reciveHead, receivedLength, (_reciveHead.Length - receivedLength), SocketFlags.None);
                // A zero-byte read means the peer closed the connection, so decode reports false.
                if (read == 0) return false;
                receivedLength += read;
            } while (receivedLength < _reciveHead.Length);

            short authCode = (short)((_reciveHead[0] << 8) | _reciveHead[1]);

            ReceiveMessageLength = (_reciveHead[2] << 24) | (_reciveHead[3] << 16) | (_reciveHead[4] << 8) | _reciveHead[5];

            _commandId = (short)((_reciveHead[6] << 8) | _reciveHead[7]);

            DecodeSessionId(input);

            byte[] body = getBodyBuffer(ReceiveBodyLength);
            receivedLength = 0;
            // An empty body asks for no bytes: on .NET a zero-byte Receive waits until the next message arrives.
            while (receivedLength < ReceiveBodyLength)
            {
                int read = input.Receive(body, receivedLength, ReceiveBodyLength - receivedLength, SocketFlags.None);
                if (read == 0 && ReceiveBodyLength > 0) return false;
                receivedLength += read;
            }

            //Receive complete
            setData(body);

            // The body is transformed in place after setData, which has already put the cursor at
            // zero for parsing.
            Encrypter.Encrypt(buffer, 0, buffer.Length);
            //解密

            return true;
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            return false;
        }
    }

}
