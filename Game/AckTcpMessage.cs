/*
 * Frames a TCP message that carries a two-byte session id after its head, so that a reply can be
 * matched to its request. A send writes a 6-byte head, the big-endian session id and the body back
 * to back. A receive reads an 8-byte head with the total length and command id, then the session
 * id, then the body. Each read is looped because a socket may return fewer bytes than asked for.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// 带回复确认的TCP消息类
/// </summary>
public class AckTcpMessage : TcpMessage
{
#region Const
    protected const short SESSION_ID_LENGTH = 2;
    protected const int SHIFT_8BIT = 8;
    protected const int SHIFT_16BIT_L = 16;
    protected const int SHIFT_24BIT_L = 24;
    protected const int MASK_HIGH8Bit = 0xFF00;
    protected const int MASK_LOW8Bit = 0x00FF;
#endregion

#region Private Members
    private byte[] _sendSession = new byte[SESSION_ID_LENGTH];
    
#endregion

#region Initialization
    public AckTcpMessage()
        : base()
    {
    }
    #endregion

#region Protected Methods
		
    protected override short SendMessageLength
    {
        get
        {
            // Outgoing size is the body bytes written plus 6 head bytes plus 2 session bytes; for
            // example, a 12-byte body gives 20.
            return (short)(this.bufferIndex + 6 + _sendSession.Length);
        }
    }	
    
    protected override short ReceiveBodyLength
    {
        get
        {
            // The length field counts the whole frame, so the 8-byte receive head and the 2-byte
            // session id are subtracted; for example, 30 leaves a 20-byte body.
            return (short)((this._receiveMessageLength) - 8 - SESSION_ID_LENGTH);

        }
    }
#endregion
    #region Encode
    protected void EncodeSessionId(short sessionId)
    {
        // Big-endian: session id 0x0102 becomes the byte 0x01 followed by 0x02.
        _sendSession[0] = (byte)((MASK_HIGH8Bit & sessionId) >> SHIFT_8BIT);
        _sendSession[1] = (byte)(MASK_LOW8Bit & sessionId);
    }

    public override byte[] encode()
    {
        try
        {
            setHead(this._sessionId);
            EncodeSessionId(this._sessionId);
            byte[] sendBuffer = new byte[SendMessageLength];
            _sendHead.CopyTo(sendBuffer, 0);
            _sendSession.CopyTo(sendBuffer, 6);
            this.buffer.CopyTo(sendBuffer, 6 + SESSION_ID_LENGTH);
            return sendBuffer;
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            return null;
        }
    }
    #endregion

    #region  Decode
    public override void encode(Socket output)
    {
        try
        {
            setHead(this._sessionId);
            EncodeSessionId(this._sessionId);
            List<byte> byteList = new List<byte>();
            byteList.AddRange(_sendHead);
            byteList.AddRange(_sendSession);
            byteList.AddRange(this.buffer);
			output.Send(byteList.ToArray(), 0, this.SendMessageLength, SocketFlags.None);
            return;
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            throw e;
        }
    }

    public override bool decode(Socket input)
    {
        try
        {
            int recived = 0;
            do {
                int n = input.Receive(_reciveHead, recived, _reciveHead.Length - recived, SocketFlags.None);
                // Zero bytes means the peer closed the connection before a full head arrived.
                if (n == 0) return false;
                recived += n;
            } while(recived < _reciveHead.Length);
            
            short msgHead = (short)((_reciveHead[0] << SHIFT_8BIT) | _reciveHead[1]);
            // Total length is a big-endian 32-bit value in head bytes 2 to 5, and the command id
            // is big-endian in bytes 6 and 7.
            this.ReceiveMessageLength = (int)(_reciveHead[2] << SHIFT_24BIT_L) | (int)(_reciveHead[3] << SHIFT_16BIT_L) | (int)(_reciveHead[4] << SHIFT_8BIT) | (int)(_reciveHead[5]);
            this._commandId = (short)((short)(_reciveHead[6] << SHIFT_8BIT) | (short)(_reciveHead[7]));
            DecodeSessionId(input);
           
            byte[] bodyBuffer = this.getBodyBuffer(this.ReceiveBodyLength);
            recived = 0;
            do {
                int n = input.Receive(bodyBuffer, recived, this.ReceiveBodyLength - recived, SocketFlags.None);
                // A zero-length body still runs the loop once with a zero-size read and then
                // exits, because this check fails only when body bytes are expected.
                if (n == 0 && this.ReceiveBodyLength > 0) return false;
                recived += n;
            } while(recived < this.ReceiveBodyLength);
            this.setData(bodyBuffer);
            // The stored body goes through Encrypter; with a self-inverse scheme such as
            // TcpEncrypter's XOR, the same transform reverses one applied before sending.
            this.Encrypter.Encrypt(this.buffer, 0, this.buffer.Length);
            
            return true;
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            return false;
        }
    }
    
    private void DecodeSessionId(Socket input)
    {
        int recived = 0;
        do {
            // _sendHead is reused as scratch space for the two incoming session bytes; a closed
            // connection raises a SocketException, which decode turns into false.
            int n = input.Receive(_sendHead, recived, SESSION_ID_LENGTH - recived, SocketFlags.None);
            if (n == 0) throw new SocketException((int)SocketError.ConnectionReset);
            recived += n;
        } while(recived < SESSION_ID_LENGTH);
        this._sessionId = (short)((short)(_sendHead[0] << SHIFT_8BIT) | (short)(_sendHead[1]));
    }

    #endregion
}
