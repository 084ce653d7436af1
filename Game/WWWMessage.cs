/*
 * HTTP request that doubles as its own response. Send posts the command id and body to
 * NetworkConfig.HttpAddress through Unity's WWW, the engine polls Done and Error each frame, and
 * ResetBufferIndex then loads the response bytes back into the same message.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// WWW socket
/// </summary>
public class WWWMessage : MessageBase
{
	/// <summary>
	/// WWW instance
	/// </summary>
	private WWW _www;
	/// <summary>
	/// The current WWW url;
	/// </summary>
	private string _wwwUrl;

	/// <summary>
	/// True means we have some errors
	/// </summary>
	private bool _error;

	/// <summary>
	/// Is this instance finished the job
	/// </summary>
	public bool Done {
		// Requires Send to have run first; _www is null before that and after Dispose.
		get{ return _www.isDone; }
	}

	public bool Error {
		get{ 
			// A missing WWW counts as an error, so a message that was never sent or was disposed
			// reads as failed.
			if (_www != null)
				return !string.IsNullOrEmpty (_www.error);
			else
				return true;
		}
	}

	public string ErrorInfo {
		get{ 
			if (_www != null)
				return _www.error;
			return "Missing WWW instance";
		}
	}

	public override void InitAsSendMessage ()
	{
		_wwwUrl = NetworkConfig.HttpAddress;
		base.InitAsSendMessage ();
	}

	public void Send ()
	{
		Debug.LogWarning("Send WWW Msg["+commandId+"]");
		var binaryBuffer = new List<byte>();

		// A two-byte big-endian command id prefix comes first, for example 0x0102 becomes 0x01
		// then 0x02, followed by the whole buffer.
		binaryBuffer.Add((byte)((0xff00 & commandId) >> 8));
		binaryBuffer.Add((byte)(commandId & 0x00ff));
		binaryBuffer.AddRange(buffer);
		
		// Passing data makes WWW issue a POST, and every call starts a new request.
		_www = new WWW(_wwwUrl, binaryBuffer.ToArray());
	}
	
	public void ResetBufferIndex()
	{
		// Replaces the sent payload with the response body, so the object can be queued as a
		// received message.
		setData(_www.bytes);
	}
	/// <summary>
	/// If you want to dispose the WWW instance
	/// </summary>
	public void Dispose()
	{
		if (_www != null)
		{
			_www.Dispose();
			_www = null;
		}
	}
}
