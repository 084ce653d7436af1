/*
 * Frames one packet of the client TCP protocol. For sending, setHead writes a 6-byte header (fixed
 * tag, total length, command id) and may encrypt the body in place, then encode writes header plus
 * body to a socket or to an array. For receiving, decode blocks until an 8-byte header and then
 * the whole body have arrived, stores the body through setData and runs the encrypter over it. The
 * two headers differ in size and in the width of the length field, so the two directions are not
 * symmetric.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// tcp协议基本实现
/// </summary>
public class TcpMessage : MessageBase
{
	/// <summary>
	/// Tag (2 bytes), then total length (2), then command id (2).
	/// </summary>
	public const byte SendHeadLength = 6;
	/// <summary>
	/// 消息包头长度
	/// </summary>
	public const byte ReceiveHeadLength = 8;

	public const byte CommandIdOffset = 0;

	/// <summary>
	/// Written big-endian as the first two bytes of the send header.
	/// </summary>
	public const short FixTcpMessageHead = 0x2425;

	protected int _receiveMessageLength;
	/// <summary>
	/// 消息包体长度
	/// </summary>
	/// <value>The length of the recive message.</value>
	protected int ReceiveMessageLength {
		set{
			_receiveMessageLength = value;
		}
	}
	
	/// <summary>会话ID</summary>
	protected short _sessionId;
	public short SessionId {
		get{
			return _sessionId;
		}
	}
	
	/// <summary>The server identifier.</summary>
	private byte 		_serverId;
	
	//[Note] 本协议定义，SendTotalLength为消息的总长度（包括消息体和消息包头）；SendDataLength为消息体的长度
	private int 		_totalLength;
	
	private int			_dataLength;
	
	/// <summary>The head of the send package.</summary>
	protected byte[] 	_sendHead = new byte[SendHeadLength];
	
	/// <summary>The head of the recive package.</summary>
	protected byte[] 	_reciveHead = new byte[ReceiveHeadLength];
	
	/// <summary>The buffer of the packet.</summary>
	protected byte[] 	_bodyBuffer = new byte[NetworkConfig.MessageBodySize];
	
	public TcpMessage () : base()
	{
	}

	/// <summary>
	/// Falls back to NoneEncrypter when none was assigned, so Encrypt can always be called.
	/// </summary>
	protected IEncrypter Encrypter{
		get{
			if (_encrypter == null)
				_encrypter = new NoneEncrypter ();
			return _encrypter;
		}
	}
	
	protected virtual short SendMessageLength {
		get {
			// Example: 10 body bytes give 16. Totals above the short range wrap when cast.
			return (short)(bufferIndex + TcpMessage.SendHeadLength);
		}
	}
	
	protected virtual short ReceiveBodyLength {
		get {
			// The header bytes are subtracted because the received length includes them.
			return (short)(_receiveMessageLength - TcpMessage.ReceiveHeadLength);
		}
	}

	public override void Init (short cmdId)
	{
		base.Init (cmdId);

		// The id is captured at init time, so a message built before the session id changes keeps
		// the old one.
		_sessionId = NetworkConfig.SessionId;
	}

#region Encode / Decode
	/// <summary>
	/// 设置消息包头
	/// </summary>
	/// <param name='sessionId'>
	/// Session id.
	/// </param>
	protected void setHead(short sessionId)
	{
		_sendHead[0] = (byte) (FixTcpMessageHead >> 8);
		_sendHead[1] = unchecked((byte) (FixTcpMessageHead));
		// The length is big-endian, high byte first: a SendMessageLength of 16 writes 0x00 then
		// 0x10.
		_sendHead[2] = (byte)((0xff00 & SendMessageLength) >> 8);
		_sendHead[3] = (byte) (0x00ff & SendMessageLength);
		_sendHead[4] = (byte)((0xff00 & commandId) >> 8);
		_sendHead[5] = (byte) (0x00ff & commandId);

		// The length is taken before this step, and encryption transforms the body in place, so
		// every setHead call transforms it again.
		if (!NetworkConfig.IgnoreEcryptionMessages.Contains(_commandId))
			Encrypter.Encrypt(buffer, 0, bufferIndex);
	}

	public virtual void encode(Socket output)
	{
		try {
			setHead(_sessionId);
			List<byte> data = new List<byte>();
			data.AddRange(_sendHead);
			data.AddRange(buffer);
			// Only the header plus bufferIndex bytes are sent, so spare buffer capacity is
			// skipped. Exceptions are logged and swallowed here and never reach the caller.
			output.Send(data.ToArray(), 0, TcpMessage.SendHeadLength + bufferIndex, SocketFlags.None);
		} catch (System.Exception e) {
			UnityEngine.Debug.LogError (e.ToString());
		}
	}
	
	/// <summary>
	/// ConnectorServer使用写到byte[]
	/// </summary>
	public virtual byte[] encode()
	{
		try {
			setHead(_sessionId);
			// The array is sized to the sent length, so buffer must hold exactly bufferIndex bytes
			// for the copy below to fit. Otherwise CopyTo throws and null is returned.
			byte[] output = new byte[TcpMessage.SendHeadLength + bufferIndex];
			// 写head
			_sendHead.CopyTo(output, 0);
			//写二进制数据
			buffer.CopyTo(output, TcpMessage.SendHeadLength);
			
			return output;
		} catch (System.Exception e) {
			UnityEngine.Debug.LogError (e.ToString());
			return null;
		}
	}

	public virtual bool decode (Socket input)
	{
		try {
			int count = 0;
			do {
				// Receive may return fewer bytes than asked, so the loop accumulates until all 8
				// header bytes arrive. A return of 0 means the peer closed the connection.
				int read = input.Receive (_reciveHead, count, _reciveHead.Length - count, SocketFlags.None);
				if (read == 0)
					return false;
				count += read;
			} while (count < _reciveHead.Length);
			
			short constTag = (short) (_reciveHead [0] << 8 | _reciveHead [1]);
			// The received length is 32-bit big-endian and counts the header: a value of 20 leaves
			// a 12-byte body after the subtraction below.
			int sendBodyLength = (_reciveHead [2] << 24 | _reciveHead [3] << 16 | _reciveHead [4] << 8 | _reciveHead [5]);

			//Get the message length except self.
			sendBodyLength -= 8;

			_commandId = (short) (_reciveHead [6] << 8 | _reciveHead [7]);
			
			// May return a larger, reused array; only the first sendBodyLength bytes get filled
			// and the rest stay zero.
			byte[] receiveData = getBodyBuffer(sendBodyLength);
			count = 0;
			do {
				int read = input.Receive (receiveData, count, sendBodyLength - count, SocketFlags.None);
				// A zero-length body reads nothing, and that must not be taken for a closed
				// socket.
				if (read == 0 && sendBodyLength > 0)
					return false;
				count += read;
			} while (count < sendBodyLength);

			//Set Header.
			setData (receiveData);

			// Runs over the whole buffer after setData, not just over the received length.
			Encrypter.Encrypt (buffer, 0, buffer.Length);

			return true;
		} catch (System.Exception e) {
			Debug.LogError (e.ToString());
		}
		
		return false;
	}
#endregion
	/// <summary>
	/// 获取用于存放消息包体的buffer
	/// </summary>
	/// <returns>
	/// The size of the buffer.
	/// </returns>
	/// <param name='size'>
	/// Size.
	/// </param>
	protected byte[] getBodyBuffer( int size)
	{
		// The array grows only when too small and is otherwise reused, so successive decodes of
		// this message share it.
		if (_bodyBuffer.Length < size)
			_bodyBuffer = new byte[size];

		Array.Clear(_bodyBuffer, 0, _bodyBuffer.Length);
		return _bodyBuffer;
	}
}
