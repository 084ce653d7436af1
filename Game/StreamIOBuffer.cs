/*
 * Pooled byte buffer that builds and reads message payloads over a MemoryStream. Writes append
 * primitive values and count the bytes in _bufferIndex; reads start from the stream's current
 * position and leave that count alone. Numbers go through BitConverter and so use the platform
 * byte order, and a string is a ushort byte count followed by its UTF-8 bytes. InitAsSendMessage
 * or SetData must create the stream before use, and returning the object to its pool disposes the
 * stream.
 */
using System;
using System.IO;
using System.Text;

/// <summary>
/// 网络IO缓冲类，提供各种数据类型的黏合方法
/// </summary>
public class StreamIOBuffer : AbstractPoolObject,IDisposable 
{
#region Const
	public const byte MESSAGE_TRUE = 1;
	public const byte MESSAGE_FALSE = 0;
#endregion
	
#region Private Members
	protected Stream streamBuffer;
	/// <summary>
	/// Bytes written since the stream was created or reset; reads do not change it.
	/// </summary>
	protected int _bufferIndex;
	protected IEncrypter _encrypter;
	
	protected byte[] _byteBuffer = new byte[1];
	protected byte[] _int16Buffer = new byte[2];
	protected byte[] _int32Buffer = new byte[4];
	protected byte[] _int64Buffer = new byte[8];
	protected byte[] _tmpBuffer = new byte[16];
	
#endregion
	
#region Constructors	
	public StreamIOBuffer()
	{			
		_bufferIndex = 0;
	}
	
	public Stream InternalStream{
		get{
			return streamBuffer;
		}
	}
	
	public int bufferIndex{
		get{
			return _bufferIndex;
		}
	}
			
	public virtual void InitAsSendMessage()
	{		
		// Does not reset _bufferIndex; the constructor, SetData and Dispose do that.
		streamBuffer = new MemoryStream();
	}

    public void SetData(byte[] data)
    {
        // Copies the data into a fresh stream and rewinds it, so reading starts at the first byte
        // and the write count starts at zero.
        streamBuffer = new MemoryStream();
        streamBuffer.Write(data, 0, data.Length);
        streamBuffer.Position = 0;
        _bufferIndex = 0;
    }

    public void SetData(Stream dataStream)
    {
        streamBuffer = new MemoryStream();
        SteinFileUtils.CopyStream(dataStream, streamBuffer);
        streamBuffer.Position = 0;
        _bufferIndex = 0;
    }
	
	public byte[] ToArray()
	{
		byte[] bytes = new byte[streamBuffer.Length] ;
        // Rewinds first, so the whole stream is returned no matter what was read before; the
        // position is left at the end of the stream.
        streamBuffer.Position = 0;
		streamBuffer.Read(bytes, 0, bytes.Length);
		return bytes;
	}
#endregion
		
#region Public Methods

    /// <summary>
    /// Disposes the stream, so a reused instance needs InitAsSendMessage or SetData before any read
    /// or write.
    /// </summary>
    public override void POReset()
    {
        base.POReset();
        Dispose();
    }

    private static sbyte byteToSByte(byte n)
    {
        return (sbyte)n;
    }

	public static byte sbyteToByte(sbyte n)
	{
		return (byte)n;
	}
	
	public void ReadBuffer(byte[] outArray)
	{
		streamBuffer.Read(outArray, 0, outArray.Length);
	}
	
	public byte ReadBuffer()
	{
        streamBuffer.Read(_byteBuffer, 0, 1);
        return _byteBuffer[0];
	}
	
	public void WriteBuffer(byte toWrite)
	{
        _byteBuffer[0] = toWrite;
        streamBuffer.Write(_byteBuffer, 0, 1);
        _bufferIndex += 1;
	}
	
	//写入字节流
    public void WriteBuffer(byte[] toWrite)
	{
		streamBuffer.Write(toWrite, 0, toWrite.Length);
        _bufferIndex += toWrite.Length;
	}
	
	public byte readByte()
	{
		return ReadBuffer();
	}
	
	public bool ReadByteBool()
	{
		// Only the byte 1 reads as true; every other value is false.
		return readByte() == MESSAGE_TRUE ? true : false;
	}

	public short readShort()
    {
        ReadBuffer(_int16Buffer);
        return BitConverter.ToInt16(_int16Buffer, 0);
    }
    public ushort readUnsingedShort()
    {
        ReadBuffer(_int16Buffer);
        return BitConverter.ToUInt16(_int16Buffer, 0);
    }
    public int readInt()
    {
        ReadBuffer(_int32Buffer);
        return BitConverter.ToInt32(_int32Buffer, 0);
    }
    public long readLong()
    {
        ReadBuffer(_int64Buffer);
        return BitConverter.ToInt64(_int64Buffer, 0);
    }
    public float readFloat()
    {
        ReadBuffer(_int32Buffer);
        return BitConverter.ToSingle(_int32Buffer, 0);
    }

    public string readUTF()
    {
        ushort c = readUnsingedShort();

        // A length of zero returns an empty string without reading further; an exception while
        // reading is logged, and an empty string is returned.
        if (c > 0)
        {
            string s = string.Empty;
            try
            {
                byte[] b = new byte[c];
                ReadBuffer(b);
                s = Encoding.UTF8.GetString(b, 0, c);
                

            }
            catch (Exception e)
            {
                Log.PrintError(string.Format("[MsgIOException]{0}",e.ToString()), Log.LogSource.None);
            }
            return s;
        }
        return string.Empty;
    }

    public void writeByte(byte b)
    {
        WriteBuffer(b);
    }

	public void writeShort(short i)
    {
        // GetBytes returns a new array, which replaces the scratch buffer.
        _int16Buffer = BitConverter.GetBytes(i);
        WriteBuffer(_int16Buffer);
    }
    public void writeUShort(ushort i)
    {
        _int16Buffer = BitConverter.GetBytes(i);
        WriteBuffer(_int16Buffer);
    }

    public void writeBoolean(bool i)
    {
        if (i)
        {
            writeByte(MESSAGE_TRUE);
        }
        else
        {
            writeByte(MESSAGE_FALSE);
        }

    }
    public void writeInt(int i)
    {
        _int32Buffer = BitConverter.GetBytes(i);
		WriteBuffer(_int32Buffer);
    }
    public void writeLong(long i)
    {
        _int64Buffer = BitConverter.GetBytes(i);
        WriteBuffer(_int64Buffer);
    }
    public void writeFloat(float i)
    {
        _int32Buffer = BitConverter.GetBytes(i);
		WriteBuffer(_int32Buffer);
    }

    public void writeUTF(string s)
    {
        // Null is written as an empty string, that is, a zero length prefix alone; "ab" writes
        // length 2 and then the bytes 0x61 0x62.
        if (s == null)
            s = string.Empty;
		
        byte[] array = System.Text.Encoding.UTF8.GetBytes(s);
        ushort c = (ushort)array.Length;
        writeUShort(c);
        if (c > 0)
        {
            WriteBuffer(array);
        }
    }

    public void Dispose()
    {
		
		_bufferIndex = 0;
        if (streamBuffer != null)
        {
			streamBuffer.Dispose();
            streamBuffer.Close();
            streamBuffer = null;
        }
		
    }
#endregion
}
